using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// History script
/// </summary>
public class History : MonoBehaviour 
{
	/// <summary>
	/// Count steps to undo
	/// </summary>
	public int StoriesCount = 0;
	/// <summary>
	/// The table GameObject
	/// </summary>
	public GameObject table;
	/// <summary>
	/// The pack GameObject
	/// </summary>
	public GameObject pack;
	/// <summary>
	/// The place GameObject
	/// </summary>
	public GameObject place;

	/// <summary>
	/// List with states in game
	/// </summary>
	public List<GameEvent> story = new List<GameEvent>();

	/// <summary>
	/// Save the specified event state in game
	/// </summary>
	/// <param name="evt">Evt.</param>
	public void Save(GameEvent evt)
	{
		story.Add(evt);
		// StoriesCount mirrors story.Count and must be reassigned after every addition or removal.
		StoriesCount = story.Count;
	}

	/// <summary>
	/// Restore state from history
	/// </summary>
	public void Restore()
	{
		// A selected card is deselected and its tint reset even when there is nothing to undo.
		if((GameManager.instance) && (GameManager.instance.CurrentCard))
		{
			GameManager.instance.CurrentCard.GetComponent<SpriteRenderer>().color = Color.white;
			GameManager.instance.CurrentCard = null;
		}
		
		if(story.Count == 0)return;
		
		GameEvent evt=story[story.Count-1];

		// GameManager undoes a pack flip entirely, so no card fields are read and CloseCards is
		// not scheduled.
		if(evt.IsFlipPack)
		{
			GameManager.instance.HistoryRestorePackCards();
			story.Remove(evt);
			StoriesCount = story.Count;
			return;
		}
		
		CardInformation first = evt.FirstCard;

		// A card taken from the pack is also turned face down again with Close; other first cards
		// keep their face.
		if(evt.FirstIsPack)
		{
			first.transform.SetParent(evt.FirstParent);
			first.IsPack = evt.FirstIsPack;
			first.IsPlace = evt.FirstIsPlace;
			first.IsTarget = false;
			first.GetComponent<CardClosed>().Close();
			first.GetComponent<CardBeautyMove>().Move(evt.FirstStartPosition, 10f);
		}
		else
		{
			first.transform.SetParent(evt.FirstParent);
			first.IsPack = evt.FirstIsPack;
			first.IsPlace = evt.FirstIsPlace;
			first.IsTarget = false;
			
			first.GetComponent<CardBeautyMove>().Move(evt.FirstStartPosition, 10f);
		}
		
		// The second and pack cards are optional; null means the move involved only the first
		// card.
		if(evt.SecondCard)
		{
			CardInformation second = evt.SecondCard;
			second.transform.SetParent(evt.SecondParent);
			second.IsPack = evt.SecondIsPack;
			second.IsPlace = evt.SecondIsPlace;
			second.IsTarget = false;
			second.GetComponent<CardBeautyMove>().Move(evt.SecondStartPosition, 10f);
		}
		
		if(evt.PackCard)
		{
			CardInformation packCard = evt.PackCard;
			packCard.transform.SetParent(evt.PackParent);
			packCard.IsPack = evt.PackIsPack;
			packCard.IsPlace = evt.PackIsPlace;
			packCard.IsTarget = false;
			packCard.GetComponent<CardClosed>().Close();
			packCard.GetComponent<CardBeautyMove>().Move(evt.PackStartPosition, 10f);
		}
		
		// The entry is removed only after all its cards have been sent back, so an exception above
		// leaves it in the story.
		story.RemoveAt(story.Count-1);
		StoriesCount = story.Count;
		// close cards
		Invoke("CloseCards", 0.3f);
	}

	/// <summary>
	/// Close open cards.
	/// </summary>
	private void CloseCards()
	{
		// Runs 0.3 s after Restore, once the returned cards have been reparented and started
		// moving.
		GameManager.instance.CloseCards();
	}

	private void Start()
	{
		
	}
}

/// <summary>
/// Struct GameEvent
/// </summary>
public struct GameEvent
{
	/// <summary>
	/// True if flip pack
	/// </summary>
	public bool IsFlipPack;
	/// <summary>
	/// The first card CardInformation
	/// </summary>
	public CardInformation FirstCard;
	/// <summary>
	/// The start position of first card
	/// </summary>
	public Vector3 FirstStartPosition;
	/// <summary>
	/// The first parent Transform
	/// </summary>
	public Transform FirstParent;
	/// <summary>
	/// True if first card in pack
	/// </summary>
	public bool FirstIsPack;
	/// <summary>
	/// True if first card in palce
	/// </summary>
	public bool FirstIsPlace;
	/// <summary>
	/// The second card CardInformation
	/// </summary>
	public CardInformation SecondCard;
	/// <summary>
	/// The start position of second card
	/// </summary>
	public Vector3 SecondStartPosition;
	/// <summary>
	/// The second parent Transform
	/// </summary>
	public Transform SecondParent;
	/// <summary>
	/// True if second card in pack
	/// </summary>
	public bool SecondIsPack;
	/// <summary>
	/// True if second card in palce
	/// </summary>
	public bool SecondIsPlace;
	/// <summary>
	/// The pack card CardInformation
	/// </summary>
	public CardInformation PackCard;
	/// <summary>
	/// The start position of pack card
	/// </summary>
	public Vector3 PackStartPosition;
	/// <summary>
	/// The pack parent Transform
	/// </summary>
	public Transform PackParent;
	/// <summary>
	/// True if pack card in pack
	/// </summary>
	public bool PackIsPack;

	/// <summary>
	/// True if pack card in palce
	/// </summary>
	public bool PackIsPlace;

	/// <summary>
	/// Describes only the first card; the second and pack cards are left out.
	/// </summary>
	public override string ToString ()
	{
		return string.Format ("First: {0}, Position: {1}, IsPack: {2}, Parent: {3}", FirstCard, FirstStartPosition, FirstIsPack, FirstParent.name);
	}
}
