using UnityEngine;

/// <summary>
/// Turns a card face up or face down.
/// </summary>
public class CardClosed : MonoBehaviour
{
    public Sprite FaceSprite;
    public Sprite BackSprite;
    public bool IsClosed;

    public void Open()
    {
        IsClosed = false;
        GetComponent<SpriteRenderer>().sprite = FaceSprite;
    }

    public void Close()
    {
        IsClosed = true;
        GetComponent<SpriteRenderer>().sprite = BackSprite;
    }
}
