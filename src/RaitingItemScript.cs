using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

/// <summary>
/// Raiting item script (Inside scroller rect)
/// </summary>
public class RaitingItemScript : MonoBehaviour 
{
	/// <summary>
	/// Text object for login
	/// </summary>
	public Text Login;
	/// <summary>
	/// Text objects for score
	/// </summary>
	public Text Score;
	/// <summary>
	/// Avatar image
	/// </summary>
	public Image Avatar;

	/// <summary>
	/// Sets the item.
	/// </summary>
	/// <param name="Login">Login</param>
	/// <param name="Score">Score</param>
	/// <param name="FBCode">FB code</param>
	public void SetItem(string Login, string Score, string FBCode)
	{
		this.Login.text = Login;

		// "infinity" is replaced by the localized no-result text; with an unmatched LANG it is
		// shown as is.
		if(Score == "infinity")
		{
			if(Settings.LANG == "ENG")
			{
				Score = "No result";
			}
			else if(Settings.LANG == "UA")
			{
				Score = "Немає результату";
			}
			else if(Settings.LANG == "RU")
			{
				Score = "Нет результата";
			}
		}
		this.Score.text = Score;
		
		SetAvatar(FBCode);
	}

	/// <summary>
	/// Sets the avatar.
	/// </summary>
	/// <param name="FBCode">FB code</param>
	public void SetAvatar(string FBCode)
	{
		// An empty code loads nothing, and the avatar keeps its current sprite.
		if(FBCode != string.Empty)
		{
			
			string url = string.Format ("http://graph.facebook.com/{0}/picture?type=large&width=200&height=200", FBCode);
			// Codes starting with "fb_" are loaded from a separate avatar host instead of the
			// Facebook Graph picture.
			if(FBCode.StartsWith("fb_"))
			{
				url = string.Format ("http://avatars.example/farkle/avatars/{0}.png", FBCode);
			}

			StartCoroutine(LoadAvatar(url));
		}
	}
	
	/// <summary>
	/// Loads the avatar.
	/// </summary>
	/// <returns>The avatar.</returns>
	/// <param name="avatarLink">Avatar link</param>
	private IEnumerator LoadAvatar(string avatarLink) 
	{
		WWW www = new WWW(avatarLink);
				
		yield return www;

		// Failed downloads and images 150 px wide or less are ignored, so the previous sprite
		// stays.
		if (string.IsNullOrEmpty(www.error) && www.texture != null && www.texture.width > 150)
		{
			// Uses the whole downloaded texture with its pivot at the centre.
			Avatar.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f,0.5f)); 
		}
		www.Dispose();
	}
}
