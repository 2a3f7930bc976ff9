using UnityEngine;

/// <summary>
/// A card's rank and where it lies; a click on it goes to GameManager.
/// </summary>
public class CardInformation : MonoBehaviour
{
    /// <summary>
    /// 1 ace ... 13 king
    /// </summary>
    public int range;
    public bool IsPack;
    public bool IsPlace;
    public bool IsTarget;
    /// <summary>
    /// Index in the stock's cards; the highest one in the stock is its top
    /// </summary>
    public int PackNumber;

    void OnMouseDown()
    {
        // Cards on target, and face-down cards outside the stock, take no clicks.
        if (IsTarget || (!IsPack && GetComponent<CardClosed>().IsClosed))
        {
            return;
        }
        if (GameManager.instance.CheckCardOpen(this))
        {
            GameManager.instance.OpenCards();
            GameManager.instance.CheckWin();
        }
    }

    /// <summary>
    /// Tints the card as a hint; the first tinted one is cleared by the next click.
    /// </summary>
    public void HintAnimation()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        sr.color = GameManager.instance.HintColor;
        if (GameManager.instance.srHintFirst == null)
        {
            GameManager.instance.srHintFirst = sr;
        }
    }
}
