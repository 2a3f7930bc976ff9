using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class show max scores result
/// </summary>
public class MaxRaitingsScript : MonoBehaviour 
{
	/// <summary>
	/// True if show all time max result score
	/// </summary>
	public bool IsMaxRaiting;
	/// <summary>
	/// True if show max result score for month
	/// </summary>
	public bool IsMaxRaitingMonth;
	/// <summary>
	/// True if show max result score for week
	/// </summary>
	public bool IsMaxRaitingWeek;

	// Use this for initialization
	void Start () 
	{
		// Only the first true flag is used; with none set, the text stays as in the scene.
		if(IsMaxRaiting)
		{
			GetComponent<Text>().text = GetTimeFromSeconds(Settings.GetMaxRating());
		}
		else if(IsMaxRaitingMonth)
		{
			GetComponent<Text>().text = GetTimeFromSeconds(Settings.GetMaxRatingMonth());
		}
		else if(IsMaxRaitingWeek)
		{
			GetComponent<Text>().text = GetTimeFromSeconds(Settings.GetMaxRatingWeek());
		}
	}
	
	/// <summary>
	/// Gets the time from seconds.
	/// </summary>
	/// <returns>The time from seconds</returns>
	/// <param name="time">Seconds</param>
	private string GetTimeFromSeconds(int time)
	{
		// 32767 is shown as the localized no-result text. With an unmatched LANG it falls through
		// and shows "546:07".
		if(time==32767)
		{
			if(Settings.LANG == "ENG")
			{
				return "No result";
			}
			else if(Settings.LANG == "UA")
			{
				return "Немає результату";
			}
			else if(Settings.LANG == "RU")
			{
				return "Нет результата";
			}
		}
		// Minutes are not capped at 60: 125 gives "02:05" and 3725 gives "62:05".
		int s = time % 60;
		int m = time / 60;
		
		return string.Format ("{0}:{1}", m<10?"0"+m:m.ToString(), s<10?"0"+s:s.ToString());
	}
}
