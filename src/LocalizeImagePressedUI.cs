using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localize image pressed button in UI
/// </summary>
public class LocalizeImagePressedUI : MonoBehaviour 
{
	/// <summary>
	/// The sprite pressed ENG
	/// </summary>
	public Sprite SpritePressedENG;
	/// <summary>
	/// The sprite pressed UA
	/// </summary>
	public Sprite SpritePressedUA;
	/// <summary>
	/// The sprite pressed RU
	/// </summary>
	public Sprite SpritePressedRU;

	// Use this for initialization
	void Start () 
	{
		if(Settings.LANG == "ENG")
		{
			// A new SpriteState replaces the button's whole state, so highlighted or disabled
			// sprites set in the editor are cleared and only the pressed sprite remains.
			SpriteState ss = new SpriteState();
			ss.pressedSprite = SpritePressedENG;
			GetComponent<Button>().spriteState = ss;
		}
		else if(Settings.LANG == "UA")
		{
			SpriteState ss = new SpriteState();
			ss.pressedSprite = SpritePressedUA;
			GetComponent<Button>().spriteState = ss;
		}
		else if(Settings.LANG == "RU")
		{
			SpriteState ss = new SpriteState();
			ss.pressedSprite = SpritePressedRU;
			GetComponent<Button>().spriteState = ss;
		}
	}
}
