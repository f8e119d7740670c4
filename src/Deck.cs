/*
 * Base deck over a card list that subclasses fill, with repeated random shuffling and drawing from
 * index 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class Deck {
	public List<Card> Cards;
	
	protected Deck() {
	}
	
	public void Shuffle() {
		for (int i = 0; i < 6; i++) {
			this.SingleShuffle();
		}
	}
	
	public void SingleShuffle() {
		List<Card> newCards = new List<Card>();
		while (Cards.Count != 0) {
			// The integer overload of Range excludes its upper bound, so i is always a valid
			// index. TakeFromTop throws on an empty deck.
			int i = UnityEngine.Random.Range(0, Cards.Count);
			Card tempCard = Cards[i];
			Cards.RemoveAt(i);
			newCards.Add(tempCard);
		}
		Cards = newCards;
	}
	
	public Card TakeFromTop() {
		Card returnCard = Cards[0];
		Cards.RemoveAt(0);
		return returnCard;
	}
}
