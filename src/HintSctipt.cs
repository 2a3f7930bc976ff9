using UnityEngine;

/// <summary>
/// Hint button script
/// </summary>
public class HintSctipt : MonoBehaviour 
{
	/// <summary>
	/// Prefab dialog BuyHints
	/// </summary>
	public GameObject BuyHintsDialog;
	
	/// <summary>
	/// Set in Start, so it stays null until a hint button has started; the last one to start wins.
	/// </summary>
	public static HintSctipt instance;
	
	private TextMesh tm;
	private int CountHints;
	
	// Use this for initialization
	void Start () 
	{
		instance = this;
		
		CountHints = PlayerPrefs.GetInt("HCNT");
		
		tm = GetComponent<TextMesh>();
		
		tm.text = CountHints.ToString();
	}
	
	private void OnEnable()
	{
		// On first activation OnEnable runs before Start, so the label is filled from HCNT here
		// and refreshed again on every re-enable.
		CountHints = PlayerPrefs.GetInt("HCNT");
		tm = GetComponent<TextMesh>();
		tm.text = CountHints.ToString();
	}
	
	/// <summary>
	/// Hint button click
	/// </summary>
    void OnMouseDown()
	{
        GameObject dialog = (GameObject)Instantiate(BuyHintsDialog, new Vector3(0f, 1f, -20f), Quaternion.identity);
		
		// A GameObject named "CanvasUI" must exist, or Find returns null and SetParent throws.
		GameObject canvas = GameObject.Find("CanvasUI");
		// set dialog position
		dialog.transform.SetParent(canvas.transform);
		dialog.transform.localScale = Vector3.one;
		// Set after parenting, so the spawn position given to Instantiate is replaced by one local
		// to the canvas.
		dialog.transform.localPosition = new Vector3(0f, 0f, -10f);
	}

	/// <summary>
	/// Get count hints
	/// </summary>
	/// <returns>The count hints</returns>
	internal int GetHints()
	{
		return PlayerPrefs.GetInt("HCNT");
	}

	/// <summary>
	/// Pressed hint button
	/// </summary>
	internal void HintPressed()
	{
		// The stored count has no lower bound; only the shown and synced value is held at zero.
		// With HCNT 0 it becomes -1 and the label shows 0.
		PlayerPrefs.SetInt("HCNT", PlayerPrefs.GetInt("HCNT") - 1);
		CountHints = PlayerPrefs.GetInt("HCNT");
		// if count hints less than zero
		if(CountHints <= 0)
		{
			CountHints = 0;
		}

		if(tm == null)
		{
			tm = GetComponent<TextMesh>();
		}
		// update button hints label
		tm.text = CountHints.ToString();
		// Send this to server for syncing in different devices
		if(StartConnectionScript.instance)
		{
			StartConnectionScript.instance.SendHint(CountHints);
		}
	}

	/// <summary>
	/// Set or update hints count
	/// </summary>
	/// <param name="p">Count hints</param>
	internal void UpdateHints(int p)
	{		
		PlayerPrefs.SetInt("HCNT", p);
		CountHints = PlayerPrefs.GetInt("HCNT");
		if(tm == null)
		{
			tm = GetComponent<TextMesh>();
		}
		
		tm.text = CountHints.ToString();
	}
}
