using UnityEngine;

/// <summary>
/// Class LocalizeText for mesh text objects
/// </summary>
public class LocalizeText : MonoBehaviour 
{
	/// <summary>
	/// The title in english language
	/// </summary>
	public string TitleENG;
	/// <summary>
	/// The title in ukrainian language
	/// </summary>
	public string TitleUA;
	/// <summary>
	/// The title in russian language
	/// </summary>
	public string TitleRU;

	// Use this for initialization
	void Start () 
	{
		if(Settings.LANG == "ENG")
		{
			// Inspector strings keep a typed \n as two characters. This turns it into a real line
			// break, so "Best\nTime" shows on two lines.
			GetComponent<TextMesh>().text = TitleENG.Replace("\\n", System.Environment.NewLine);
		}
		else if(Settings.LANG == "UA")
		{
			GetComponent<TextMesh>().text = TitleUA.Replace("\\n", System.Environment.NewLine);
		}
		else if(Settings.LANG == "RU")
		{
			GetComponent<TextMesh>().text = TitleRU.Replace("\\n", System.Environment.NewLine);
		}
	}
}
