/*
 * Writes first-run defaults for hint count, daily bonus state, and music and sound settings. Each
 * key is set only when it is missing, so values already saved by the player are kept. It then
 * initializes the Facebook SDK and, for a Ukrainian or Russian system language, replaces
 * Settings.LANG and the shared dialog and status strings. While enabled, it listens for launcher
 * data and logs each value it receives as a Google Analytics event.
 */
using UnityEngine;
using Facebook.Unity;

public class PreloadGameManager : MonoBehaviour 
{
	void Start () 
	{
		// set default hints
		if(!PlayerPrefs.HasKey("HCNT"))
		{
			// A first launch starts with 10 hints under the same HCNT key that HintSctipt reads,
			// decrements and overwrites.
			PlayerPrefs.SetInt("HCNT", 10);
		}

		// set default bonus state
		if(!PlayerPrefs.HasKey("BonusEveryDateState"))
		{
			PlayerPrefs.SetInt("BonusEveryDateState", 1);
		}

		// set default music state
		if(!PlayerPrefs.HasKey("MusicVolume"))
		{
			// Volume and on/off state are stored under separate keys, and all four are floats with
			// 1 as the default.
			PlayerPrefs.SetFloat("MusicVolume", 1f);
		}
		
		if(!PlayerPrefs.HasKey("Music"))
		{
			PlayerPrefs.SetFloat("Music", 1f);
		}

		if(!PlayerPrefs.HasKey("SoundVolume"))
		{
			PlayerPrefs.SetFloat("SoundVolume", 1f);
		}
		
		if(!PlayerPrefs.HasKey("Sound"))
		{
			PlayerPrefs.SetFloat("Sound", 1f);
		}
		
		// FB.Init runs on every Start, with no callbacks passed.
		FB.Init();
		
		// Set loadig text in defined language
		if(Application.systemLanguage == SystemLanguage.Ukrainian)
		{
			// Any other system language skips both branches, so Settings.LANG and the strings keep
			// whatever values they already held.
			Settings.LANG = "UA";
			Settings.ACCEPT_BUTTON 	    		  = "OK";
			Settings.CANCEL_BUTTON 	    		  = "Вiдмiна";
			Settings.CONNECT_TO_SERVER 			  = "Пiдключння до серверу...";
			Settings.CONNECT_TO_ROOM   			  = "Пiдключення до кiмнати...";
			Settings.ERROR_CONNECT_TO_SERVER 	  = "Не можу пiдключитися до серверу\r\nПеревiрте Iнтернет З'єднання";
			Settings.ERROR_CONNECT_TO_ROOM 		  = "Не можу пiдключитися до кiмнати";
			Settings.NO_INTERNET				  = "Перевiрте Iнтернет З'єднання!";
			Settings.CONNECT_TO_GAME_SERVER	      = "Пiдключення до гри...";
			Settings.PIRAMID_TITLE 						= "Солiтер Пiрамiда";
			Settings.FB_LOGIN_SUCCESS 	                = "Логiн за допомогою Facebook вдалий";
			Settings.REGISTER_SUCCESS 	        = "Реєстрацiя вдала";
			Settings.FB_REGISTER_PRIZE            = "Ви отримали 100 натякiв за Facebook реєстрацiю";
			Settings.LOGIN_TITLE                  = "Логiн пустий";
			Settings.EMPTY_LOGIN_MESSAGE          = "Логiн не може бути пустим\nБудь-ласка, введiть логiн";
			Settings.TO_LONG_LOGIN_MESSAGE        = "Логiн занадто довгий\nБудь-ласка, виберiть коротший логiн";
		}
		else if(Application.systemLanguage == SystemLanguage.Russian)
		{
			Settings.LANG = "RU";
			Settings.ACCEPT_BUTTON 		  = "OK";
			Settings.CANCEL_BUTTON 		  = "Отмена";
			Settings.CONNECT_TO_SERVER 	  = "Соединение с сервером...";
			Settings.CONNECT_TO_ROOM 	  = "Соединение с комнатой...";
			Settings.ERROR_CONNECT_TO_SERVER = "Не могу подключиться к серверу\r\nПроверьте интернет подключения";
			Settings.ERROR_CONNECT_TO_ROOM 	 = "Не могу подключиться к комнате";
			Settings.NO_INTERNET			 = "Проверьте Интернет Соединение!";
			Settings.CONNECT_TO_GAME_SERVER	 = "Подключение к игре...";
			Settings.PIRAMID_TITLE 						= "Пасьянс Пирамида";
			Settings.FB_LOGIN_SUCCESS 	                = "Логин с помощью Facebook успешный";
			Settings.REGISTER_SUCCESS 	        = "Регистрация успешна";
			Settings.FB_REGISTER_PRIZE            = "Вы получили 100 советов за Facebook регистрацию";
			Settings.LOGIN_TITLE                  = "Логин Пустой";
			Settings.EMPTY_LOGIN_MESSAGE          = "Логин не может быть пустым\nПожалуйста, введите логин";
			Settings.TO_LONG_LOGIN_MESSAGE        = "Логин слишком длинный\nПожалуйста, выберите логин покороче";
		}
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable pairs each += with a -=. Re-enabling the
	/// object therefore never adds the handler twice, and a disabled object stops receiving
	/// launcher data.
	/// </summary>
	private void OnEnable()
	{
		// add listener to watch LauncherApplication data
		BPLNEventListener.checkLauncherApplication += CheckLauncher;
	}

	private void OnDisable()
	{
		// remove launcher application data in this game
		BPLNEventListener.checkLauncherApplication -= CheckLauncher;
	}

	/// <summary>
	/// Check LauncherApplication data (after push notification view)
	/// </summary>
	/// <param name="data">LauncherApplication data</param>
	private void CheckLauncher(string data)
	{
		// send data to google analytic
		CGoogleAnalytics.LogEvent("PRELOAD", data, "START_GAME", 1);
		// The raw data is also written to the Unity console.
		print("data: " + data);
	}
}
