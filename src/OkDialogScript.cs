using UnityEngine;

/// <summary>
/// A message with one button; a click closes it.
/// </summary>
public class OkDialogScript : MonoBehaviour
{
    public TextMesh Title;
    public TextMesh Message;
    public TextMesh ButtonTitle;

    public void SetTitle(string text)
    {
        Title.text = text;
    }

    public void SetMessage(string text)
    {
        Message.text = text;
    }

    public void SetButtonTitle(string text)
    {
        ButtonTitle.text = text;
    }

    void OnMouseDown()
    {
        Destroy(gameObject);
    }
}
