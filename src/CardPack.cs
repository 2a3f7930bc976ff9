using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stock: deals its cards face down, opens its top card onto place, and shows the reopen sign
/// when it has run out.
/// </summary>
public class CardPack : MonoBehaviour
{
    /// <summary>
    /// The stock's 24 cards
    /// </summary>
    public List<GameObject> cards = new List<GameObject>();

    void Start()
    {
        for (int i = 0; i < cards.Count; i++)
        {
            CardInformation card = cards[i].GetComponent<CardInformation>();
            card.PackNumber = i;
            card.IsPack = true;
            card.IsPlace = false;
            card.GetComponent<CardClosed>().Close();
            card.transform.SetParent(transform);
            Vector3 pos = transform.position;
            pos.z -= i * 0.1f;
            card.transform.position = pos;
        }
        OpenTopCard();
        GameManager.instance.CloseCards();
        GameManager.instance.StartTimer();
    }

    /// <summary>
    /// A click on the stock while the reopen sign shows returns place's cards to it.
    /// </summary>
    void OnMouseDown()
    {
        GameObject sign = ReopenSign();
        if (sign != null && sign.activeSelf)
        {
            sign.SetActive(false);
            GameManager.instance.RestorePackCards();
        }
    }

    /// <summary>
    /// Shows the reopen sign.
    /// </summary>
    public void EnableLast()
    {
        ReopenSign().SetActive(true);
    }

    /// <summary>
    /// Place has just been emptied: the stock's top card, if any, is opened onto it and recorded in
    /// ge, which is then saved to History.
    /// </summary>
    public void OpenLastCard(GameEvent ge)
    {
        CardInformation top = TopCard();
        if (top != null)
        {
            ge.PackCard = top;
            ge.PackStartPosition = top.transform.position.Copy();
            ge.PackParent = top.transform.parent;
            ge.PackIsPack = top.IsPack;
            ge.PackIsPlace = top.IsPlace;
            OpenTopCard();
        }
        GameManager.instance.GetComponent<History>().Save(ge);
    }

    private GameObject ReopenSign()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).GetComponent<CardInformation>())
            {
                return transform.GetChild(i).gameObject;
            }
        }
        return null;
    }

    private CardInformation TopCard()
    {
        CardInformation top = null;
        foreach (GameObject go in cards)
        {
            CardInformation card = go.GetComponent<CardInformation>();
            if (card.IsPack && (top == null || card.PackNumber > top.PackNumber))
            {
                top = card;
            }
        }
        return top;
    }

    private void OpenTopCard()
    {
        CardInformation top = TopCard();
        if (top == null)
        {
            return;
        }
        // Place is empty here: at the start, and when its last card has just been taken.
        Transform place = GameManager.instance.place.transform;
        Vector3 position = place.position;
        position.z -= 0.1f;
        top.GetComponent<CardClosed>().Open();
        top.GetComponent<CardBeautyMove>().Move(position, 20.0f);
        top.transform.SetParent(place);
        top.IsPack = false;
        top.IsPlace = true;
    }
}
