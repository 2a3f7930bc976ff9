/*
 * Checks the login typed into the input field and either shows an OK dialog with a localized title
 * and message or sends the trimmed login for registration. The Facebook button only forwards to
 * FacebookManager, if an instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterScript : MonoBehaviour 
{
	public GameObject OkDialogPrefab;
	public InputField LoginText;

	public void LoginButtonClick()
	{
		string login = LoginText.text;
		// Input is trimmed before every check, so whitespace-only text counts as empty. Example: "
		// abc  " has length 3 and is sent as "abc", while 12 trimmed characters are rejected and
		// 11 are accepted.
		if(login.Trim().Length==0)
		{
			GameObject d = (GameObject)Instantiate(OkDialogPrefab, new Vector3(0f, 0f, -5f), Quaternion.identity);
			d.GetComponent<OkDialogScript>().SetTitle(Settings.LOGIN_TITLE);
			d.GetComponent<OkDialogScript>().SetMessage(Settings.EMPTY_LOGIN_MESSAGE);
			d.GetComponent<OkDialogScript>().SetButtonTitle(Settings.ACCEPT_BUTTON);
		}
		else if(login.Trim().Length>=12)
		{
			GameObject d = (GameObject)Instantiate(OkDialogPrefab, new Vector3(0f, 0f, -5f), Quaternion.identity);
			d.GetComponent<OkDialogScript>().SetTitle(Settings.LOGIN_TITLE);
			d.GetComponent<OkDialogScript>().SetMessage(Settings.TO_LONG_LOGIN_MESSAGE);
			d.GetComponent<OkDialogScript>().SetButtonTitle(Settings.ACCEPT_BUTTON);
		}
		else
		{
			// Send login for registration
			if(StartConnectionScript.instance)
			{
				// The trimmed text is sent, as it was checked. Without a connection instance nothing
				// happens.
				StartConnectionScript.instance.LoginRegister(login.Trim());
			}
		}
	}

	public void FacebookLogin()
	{
		if(FacebookManager.instance)
		{
			FacebookManager.instance.SetInit();
		}
	}
}
