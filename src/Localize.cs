using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localize Renderer object
/// </summary>
public class Localize : MonoBehaviour 
{
	/// <summary>
	/// The object with ENG language marker
	/// </summary>
	public GameObject Object_ENG;
	/// <summary>
	/// The object with UA language marker
	/// </summary>
	public GameObject Object_UA;
	/// <summary>
	/// The object with RU language marker
	/// </summary>
	public GameObject Object_RU;
	
	// Use this for initialization
	void Start ()
	{
		// Exactly one of the three objects ends up active. For any other LANG value, all three
		// keep their scene state.
		if(Settings.LANG == "ENG")
		{
			// Each object needs a Renderer; without one, GetComponent yields null and the
			// gameObject access throws.
			Object_UA.GetComponent<Renderer>().gameObject.SetActive(false);
			Object_RU.GetComponent<Renderer>().gameObject.SetActive(false);
			
			Object_ENG.GetComponent<Renderer>().gameObject.SetActive(true);
		}
		else if(Settings.LANG == "UA")
		{
			Object_ENG.GetComponent<Renderer>().gameObject.SetActive(false);
			Object_RU.GetComponent<Renderer>().gameObject.SetActive(false);
			
			Object_UA.GetComponent<Renderer>().gameObject.SetActive(true);
		}
		else if(Settings.LANG == "RU")
		{
			Object_ENG.GetComponent<Renderer>().gameObject.SetActive(false);
			Object_UA.GetComponent<Renderer>().gameObject.SetActive(false);
			
			Object_RU.GetComponent<Renderer>().gameObject.SetActive(true);
		}
	}
}
