using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class LocalizeTextUI for UI text objects
/// </summary>
public class LocalizeTextUI : MonoBehaviour 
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
			// A \n typed in the inspector arrives as a backslash and an n. It becomes a line break
			// here, and an unmatched LANG leaves the scene text unchanged.
			GetComponent<Text>().text = TitleENG.Replace("\\n", System.Environment.NewLine);
		}
		else if(Settings.LANG == "UA")
		{
			GetComponent<Text>().text = TitleUA.Replace("\\n", System.Environment.NewLine);
		}
		else if(Settings.LANG == "RU")
		{
			GetComponent<Text>().text = TitleRU.Replace("\\n", System.Environment.NewLine);
		}
	}
}
