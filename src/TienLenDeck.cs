/*
 * Builds a standard 52-card Tien Len deck and shuffles it.
 */
using UnityEngine;
using System.Collections.Generic;

public class TienLenDeck : Deck {
	public TienLenDeck() {
		Cards = new List<Card>();
		for (int i = 1; i <= 13; i++) {
			// Ids are the suit's hundreds plus the number; for example, the seven of clubs is 307.
			Cards.Add(new TienLenCard(i, TienLenCard.SuitTypes.Hearts, 100 + i));
			Cards.Add(new TienLenCard(i, TienLenCard.SuitTypes.Diamonds, 200 + i));
			Cards.Add(new TienLenCard(i, TienLenCard.SuitTypes.Clubs, 300 + i));
			Cards.Add(new TienLenCard(i, TienLenCard.SuitTypes.Spades, 400 + i));
		}
		this.Shuffle();
	}
}
