using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook sign-in: the signed-in player gets the prize hints and is registered under the
/// Facebook name. Kept across scenes.
/// </summary>
public class FacebookManager : MonoBehaviour
{
    public static FacebookManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void SetInit()
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, LoginCallback);
    }

    private void LoginCallback(ILoginResult result)
    {
        // A cancelled or failed sign-in changes nothing.
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            return;
        }
        PlayerPrefs.SetString("FB_CODE", result.AccessToken.UserId);
        PlayerPrefs.SetInt("HCNT", PlayerPrefs.GetInt("HCNT") + 100);
        print(Settings.FB_REGISTER_PRIZE);
        FB.API("/me?fields=name", HttpMethod.GET, NameCallback);
    }

    private void NameCallback(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && StartConnectionScript.instance)
        {
            StartConnectionScript.instance.LoginRegister(result.ResultDictionary["name"].ToString());
        }
    }
}
