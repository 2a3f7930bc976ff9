using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localize image object UI
/// </summary>
public class LocalizeImageUI : MonoBehaviour 
{
	/// <summary>
	/// The sprite with text in english language
	/// </summary>
	public Sprite SpriteENG;
	/// <summary>
	/// The sprite with text in ukrainian language
	/// </summary>
	public Sprite SpriteUA;
	/// <summary>
	/// The sprite with text in russian language
	/// </summary>
	public Sprite SpriteRU;

	// Use this for initialization
	void Start () 
	{
		// For an unmatched LANG the Image keeps its scene sprite. An unassigned field leaves it
		// with no sprite.
		if(Settings.LANG == "ENG")
		{
			GetComponent<Image>().sprite = SpriteENG;
		}
		else if(Settings.LANG == "UA")
		{
			GetComponent<Image>().sprite = SpriteUA;
		}
		else if(Settings.LANG == "RU")
		{
			GetComponent<Image>().sprite = SpriteRU;
		}
	}
}
