/*
 * Classifies a set of Tien Len cards into a combination type and decides whether it may be played
 * over the previous play. GetCombinationType checks instant-win patterns before ordinary types,
 * using the base hand's grouping helpers and a private consecutive-rank check. CanFollow compares
 * type, card count and highest card rank, with extra rules that let quads and double series beat
 * twos and smaller bombs. The lowest-card helpers compare cards by their combined number and suit
 * rank.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TienLenHand : Hand {
	public enum CombinationType {
		None,
		Single,
		Pair,
		ThreeOfAKind,
		Quad,
		Series,
		DoubleSeries,
		InstantWin
	}
	
	
	public TienLenHand() {
	}
	public TienLenHand(List<Card> cards) : base(cards) {
	}
	
	public override int GetCombinationRank ()
	{
		// Highest combined card rank; a pair of nines in hearts and spades ranks 94.
		return GetMaxRank();
	}
	
	public override bool IsValid() {
		return GetCombinationType() != CombinationType.None;
	}
	
	public bool IsInstantWin() {
		return GetCombinationType() == CombinationType.InstantWin;
	}
	
	public override bool CanFollow(Hand other) {
		// Expects other to be a TienLenHand. An empty other means a free lead, where any valid
		// combination may be played.
		if (other.Cards.Count == 0) return GetCombinationType() != CombinationType.None;
	
		CombinationType combination = GetCombinationType();
		CombinationType otherCombination = (other as TienLenHand).GetCombinationType();
		
		if (combination == CombinationType.InstantWin) {
			return true;
		}
		// Same type and size with a higher top card wins, so a pair of nines ranked 94 beats one
		// ranked 93. A four-card series never follows a three-card one.
		if (combination == otherCombination && Cards.Count == other.Cards.Count && GetCombinationRank() > other.GetCombinationRank()) {
			return true;
		}
		//DoubleSeries can eat single 2
		if (Cards.Count == 6 && combination == CombinationType.DoubleSeries 
			&& other.Cards.Count == 1 && otherCombination == CombinationType.Single && other.Cards[0].Number == 2) {
			return true;
		}
		//Quad can eat single 2, DoubleSeries of 6
		if (Cards.Count == 4 && combination == CombinationType.Quad) {
			if (other.Cards.Count == 1 && otherCombination == CombinationType.Single && other.Cards[0].Number == 2) {
				return true;
			}
			if (other.Cards.Count == 6 && otherCombination == CombinationType.DoubleSeries) {
				return true;
			}
		}
		//Double Series of 4 can eat single 2, pair 2, DoubleSeries of 6, quad
		if (Cards.Count == 8 && combination == CombinationType.DoubleSeries) {
			if (other.Cards.Count == 1 && otherCombination == CombinationType.Single && other.Cards[0].Number == 2) {
				return true;
			}
			if (other.Cards.Count == 2 && otherCombination == CombinationType.Pair && other.Cards[0].Number == 2) {
				return true;
			}
			if (other.Cards.Count == 6 && otherCombination == CombinationType.DoubleSeries) {
				return true;
			}
			if (other.Cards.Count == 4 && otherCombination == CombinationType.Quad) {
				return true;
			}
		}
		
		return false;
	}
	
	protected override Hand GetNewHand() {
		return new TienLenHand();
	}
	
	/// <summary>
	/// Returns null for an empty hand; every card must be a TienLenCard.
	/// </summary>
	public TienLenCard GetLowestRankCard() {
		TienLenCard currentLowest = null;
		foreach (TienLenCard card in Cards) {
			if (currentLowest == null) {
				currentLowest = card;
			}
			else if (currentLowest.GetRank() > card.GetRank()) {
				currentLowest = card;
			}
		}
		return currentLowest;
	}

	/// <summary>
	/// True when no card in the hand ranks below the given card; that card need not be in the hand.
	/// </summary>
	public bool IsLowestRankedCard(TienLenCard card) {
		if (card == null) {
			return false;
		}
		foreach (TienLenCard tienCard in Cards) {
			if (tienCard.GetRank() < card.GetRank()) {
				return false;
			}
		}
		return true;
	}

	public CombinationType GetCombinationType() {
		// Instant win check goes first due to order of precedence
		// Check for 6 pairs instant win
		if (IsInstantWin6Pair()) {
			return CombinationType.InstantWin;
		}
		// Check for 5 doubles instant win
		if (Cards.Count == 10 && IsDoubleSeries()) {
			return CombinationType.InstantWin;
		}
		// Check for quad of 2s instant win
		if (IsQuad() && Cards[0].Number == 2) {
			return CombinationType.InstantWin;
		}
		// Twelve or more distinct consecutive ranks; with Ace at 14 and 2 at 15 that means 3
		// through Ace, 4 through 2, or 3 through 2.
		if (Cards.Count >= 12 && IsSequential()) {
			return CombinationType.InstantWin;
		}
		if (Cards.Count >= 12 && IsSameColor()) {
			return CombinationType.InstantWin;
		}
		// Ordinary types follow; a 10-card double series has already been returned as InstantWin
		// above.
		if (IsSingle()) {
			return CombinationType.Single;
		}
		if (IsPair()) {
			return CombinationType.Pair;
		}
		if (IsThreeOfAKind()) {
			return CombinationType.ThreeOfAKind;
		}
		if (IsQuad()) {
			return CombinationType.Quad;
		}
		if (IsSeries()) {
			return CombinationType.Series;
		}
		if (IsDoubleSeries()) {
			return CombinationType.DoubleSeries;
		}
		return CombinationType.None;
	}
	
	#region Combination Types
	public bool IsSingle() {
		return Cards.Count == 1;
	}
	public bool IsPair() {
		return Cards.Count == 2 && SplitToNumbers().Count == 1;
	}
	public bool IsThreeOfAKind() {
		return Cards.Count == 3 && SplitToNumbers().Count == 1;
	}
	public bool IsQuad() {
		return Cards.Count == 4 && SplitToNumbers().Count == 1;
	}
	
	// Private to separate logic for Instant Win
	private bool IsSequential() {
		// Compares number ranks, so ace follows king and two follows ace, and any repeated number
		// fails. For example, 10, J, Q, K, A gives ranks 10 to 14 and passes.
		if (Cards.Count < 2) return false;
		SortedList<int, Card> sortedCards = new SortedList<int, Card>();
		foreach (Card card in Cards) {
			if (sortedCards.ContainsKey(card.GetNumberRank())) {
				return false;
			}
			else {
				sortedCards.Add (card.GetNumberRank(), card);
			}
		}
		Card previousCard = sortedCards.Values[0];
		for (int i = 1; i < sortedCards.Count; i++) {
			if (previousCard.GetNumberRank() + 1 != sortedCards.Values[i].GetNumberRank()) {
				return false;
			}
			previousCard = sortedCards.Values[i];
		}
		return true;
	}
	
	// Excludes 2 because it cannot be made with a series
	public bool IsSeries() {
		// Excluding twos means Q, K, A, 2 is not a series, even though its ranks 12 to 15 are
		// consecutive.
		if (Cards.Count < 3 || ContainsNumber(2)) return false;
		return IsSequential();
	}
	
	// Cannot be done with pair 2
	public bool IsDoubleSeries() {
		// Every number must appear exactly twice, and the distinct numbers must run consecutively:
		// 3,3,4,4,5,5 passes, but 3,3,4,4,6,6 does not.
		if (Cards.Count >= 6 && Cards.Count % 2 == 0 && !(ContainsNumber(2))) {
			Dictionary<int, Hand> dict = SplitToNumbers();
			TienLenHand TempHand = new TienLenHand();
			foreach (Hand numberHand in dict.Values) {
				if (numberHand.Cards.Count != 2) {
					return false;
				}
				else {
					TempHand.Cards.Add(numberHand.Cards[0]);
				}
			}
			return TempHand.IsSequential();
		}
		return false;
	}
	
	#endregion
	
	#region InstantWin
	public bool IsInstantWin6Pair() {
		// Twelve cards forming six pairs of any numbers, consecutive or not; three or four cards
		// of one number fails the check.
		if (Cards.Count == 12) {
			Dictionary<int, Hand> dict = SplitToNumbers();
			TienLenHand TempHand = new TienLenHand();
			foreach (Hand numberHand in dict.Values) {
				if (numberHand.Cards.Count != 2) {
					return false;
				}
				else {
					TempHand.Cards.Add(numberHand.Cards[0]);
				}
			}
			return TempHand.Cards.Count == 6;
		}
		return false;
	}
	
	public bool IsSameColor() {
		// Hearts, diamonds and any other suit count as red, and clubs and spades as black; the
		// first card sets the colour. An empty hand does not qualify.
		if (Cards.Count == 0) return false;
		int red = 1;
		int black = 2;
		int color = 0;
		foreach (Card card in Cards) {
			int temp;
			if (card.Suit == Card.SuitTypes.Clubs || card.Suit == Card.SuitTypes.Spades) {
				temp = black;
			}
			else {
				temp = red;
			}
			if (color == 0) {
				color = temp;
			}
			else if (color != temp) {
				return false;
			}
		}
		return true;
	}
	#endregion
}
