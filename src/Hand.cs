/*
 * Base hand of cards, with helpers that group cards by suit or number and find the highest card
 * rank. Subclasses supply hand creation, ranking, validity and follow rules.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class Hand {
	public List<Card> Cards;
	
	public Hand() {
		Cards = new List<Card>();
	}
	
	public Hand(List<Card> cards) {
		// Keeps the given list itself, so later changes to that list show up in the hand.
		Cards = cards;
	}
	
	/// <summary>
	/// Groups cards into new subclass hands made by GetNewHand; only suits actually present get a
	/// key.
	/// </summary>
	public Dictionary<Card.SuitTypes, Hand> SplitToSuits() {
		Dictionary<Card.SuitTypes, Hand> dict = new Dictionary<Card.SuitTypes, Hand>();
		foreach (Card card in Cards) {
			if (!dict.ContainsKey(card.Suit)) {
				dict.Add (card.Suit, GetNewHand());
			}
			dict[card.Suit].Cards.Add(card);
		}
		return dict;
	}
	
	public Dictionary<int, Hand> SplitToNumbers() {
		Dictionary<int, Hand> dict = new Dictionary<int, Hand>();
		foreach (Card card in Cards) {
			if (!dict.ContainsKey (card.Number)) {
				dict.Add (card.Number, GetNewHand());
			}
			dict[card.Number].Cards.Add(card);
		}
		return dict;
	}
	
	public bool ContainsNumber(int number) {
		foreach (Card card in Cards) {
			if (card.Number == number) {
				return true;
			}
		}
		return false;
	}
	
	protected int GetMaxRank() {
		if (Cards.Count == 0) {
			// An empty hand yields 0, which is below any real card's rank.
			return 0;
		}
		int max = Cards[0].GetRank();
		foreach (Card card in Cards) {
			if (max < card.GetRank()) {
				max = card.GetRank ();
			}
		}
		return max;
	}
	
	protected abstract Hand GetNewHand();
	public abstract int GetCombinationRank();
	public abstract bool CanFollow(Hand other);
	public abstract bool IsValid();
}
