/*
 * Checks the deck and the hand rules of TienLenDeck and TienLenHand directly, without a match.
 * NewCard and Hand turn text such as QD into cards whose ids follow the suit times 100 plus number
 * scheme that the deck test checks. Each theory row pairs a hand, or a table and a follower, with
 * the answer expected.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// Job 1, the rules: the deck, the combination types, the instant wins, who may follow whom and
/// the lowest card. Cards are written as rank and suit: "3S", "10H", "JC", "AD", "2H".
/// </summary>
public class RulesTests {
	/// <summary>
	/// Everything before the last letter is the rank. 10H gives rank 10 and suit index 0, so
	/// Hearts, and QD gives 12 and the suit one past Hearts. A letter outside HDCS gives IndexOf
	/// -1, one below Hearts.
	/// </summary>
	private static TienLenCard NewCard(string text) {
		string rank = text.Substring(0, text.Length - 1);
		Card.SuitTypes suit = "HDCS".IndexOf(text[text.Length - 1]) + Card.SuitTypes.Hearts;
		int number = rank == "A" ? 1 : rank == "J" ? 11 : rank == "Q" ? 12 : rank == "K" ? 13 : int.Parse(rank);
		return new TienLenCard(number, suit, (int)suit * 100 + number);
	}

	private static TienLenHand Hand(string cards) {
		List<Card> list = new List<Card>();
		// Empty entries are dropped, so an empty string gives the empty hand that FollowRules uses
		// as an open table.
		foreach (string text in cards.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) {
			list.Add(NewCard(text));
		}
		return new TienLenHand(list);
	}

	[Fact]
	public void DeckHolds52DistinctShuffledCards() {
		TienLenDeck deck = new TienLenDeck();
		List<int> ids = deck.Cards.Select(card => card.Id).ToList();
		// Ids 101 to 113, then 201 to 213, and so on up to 413, in order.
		List<int> expected = Enumerable.Range(1, 4).SelectMany(suit => Enumerable.Range(1, 13).Select(n => suit * 100 + n)).ToList();

		Assert.Equal(52, ids.Count);
		Assert.Equal(expected, ids.OrderBy(id => id));
		Assert.All(deck.Cards, card => Assert.Equal(card.Id, (int)card.Suit * 100 + card.Number));
		// The deck is shuffled: its ids are not in sorted order, and they differ from those of a
		// second deck.
		Assert.NotEqual(expected, ids);
		Assert.NotEqual(ids, new TienLenDeck().Cards.Select(card => card.Id));
	}

	/// <summary>
	/// The rows show that a series may come unsorted but may not run through a 2, and that a double
	/// series needs three consecutive pairs. Twelve Hearts and Diamonds win outright, while one
	/// Spade among them makes None.
	/// </summary>
	[Theory]
	[InlineData("3S", TienLenHand.CombinationType.Single)]
	[InlineData("7D 7H", TienLenHand.CombinationType.Pair)]
	[InlineData("7D 8H", TienLenHand.CombinationType.None)]
	[InlineData("QS QC QH", TienLenHand.CombinationType.ThreeOfAKind)]
	[InlineData("9S 9C 9D 9H", TienLenHand.CombinationType.Quad)]
	[InlineData("9S 9C 9D 10H", TienLenHand.CombinationType.None)]
	[InlineData("5S 3C 4H", TienLenHand.CombinationType.Series)]
	[InlineData("10S JC QD KH AS", TienLenHand.CombinationType.Series)]
	[InlineData("KS AC 2H", TienLenHand.CombinationType.None)]
	[InlineData("3S 4C 6H", TienLenHand.CombinationType.None)]
	[InlineData("3S 3C 4D 4H 5S 5C", TienLenHand.CombinationType.DoubleSeries)]
	[InlineData("3S 3C 4D 4H 6S 6C", TienLenHand.CombinationType.None)]
	[InlineData("KS KC AD AH 2S 2C", TienLenHand.CombinationType.None)]
	[InlineData("3S 3C 3D 4H 4S 4C", TienLenHand.CombinationType.None)]
	[InlineData("3S 3C 4D 4H 5S 5C 6S 6C 7D 7H", TienLenHand.CombinationType.InstantWin)]
	[InlineData("3S 3C 5D 5H 7S 7C 9S 9C JD JH KS KC", TienLenHand.CombinationType.InstantWin)]
	[InlineData("2S 2C 2D 2H", TienLenHand.CombinationType.InstantWin)]
	[InlineData("3S 4C 5D 6H 7S 8C 9D 10H JS QC KD AH", TienLenHand.CombinationType.InstantWin)]
	[InlineData("3H 5D 6H 8D 9H 10H JD QD KH AD 2H 2D", TienLenHand.CombinationType.InstantWin)]
	[InlineData("3H 5D 6H 8D 9H 10H JD QD KH AD 2H 2S", TienLenHand.CombinationType.None)]
	public void CombinationTypesAndInstantWins(string cards, TienLenHand.CombinationType type) {
		TienLenHand hand = Hand(cards);
		Assert.Equal(type, hand.GetCombinationType());
		// IsValid and IsInstantWin must agree with the combination type in every row.
		Assert.Equal(type != TienLenHand.CombinationType.None, hand.IsValid());
		Assert.Equal(type == TienLenHand.CombinationType.InstantWin, hand.IsInstantWin());
	}

	[Theory]
	// An open table takes any valid hand, but not an invalid one.
	[InlineData("", "3S", true)]
	[InlineData("", "4S 6S", false)]
	// Same type, same count and a higher top card.
	[InlineData("3S", "3C", true)]
	[InlineData("3C", "3S", false)]
	[InlineData("7S 7H", "8S 8C", true)]
	[InlineData("3S 4S 5S", "4C 5C 6C", true)]
	[InlineData("3S 4S 5S", "4C 5C 6C 7C", false)]
	[InlineData("5S", "6S 6C", false)]
	// The double series and quads over 2s.
	[InlineData("2H", "3S 3C 4D 4H 5S 5C", true)]
	[InlineData("2S 2C", "3S 3C 4D 4H 5S 5C", false)]
	[InlineData("2H", "9S 9C 9D 9H", true)]
	[InlineData("AH", "9S 9C 9D 9H", false)]
	[InlineData("3S 3C 4D 4H 5S 5C", "9S 9C 9D 9H", true)]
	[InlineData("2S 2C", "3S 3C 4D 4H 5S 5C 6S 6C", true)]
	[InlineData("9S 9C 9D 9H", "3S 3C 4D 4H 5S 5C 6S 6C", true)]
	[InlineData("9S 9C 9D 9H", "3S 3C 4D 4H 5S 5C", false)]
	// An instant win over anything.
	[InlineData("2S 2C 2D 2H", "3S 4C 5D 6H 7S 8C 9D 10H JS QC KD AH", true)]
	[InlineData("2S 2C 2D 2H", "3S", false)]
	public void FollowRules(string table, string hand, bool canFollow) {
		// The follower is the hand CanFollow is called on, and the table is its argument.
		Assert.Equal(canFollow, Hand(hand).CanFollow(Hand(table)));
	}

	[Fact]
	public void LowestCard() {
		TienLenHand hand = Hand("2H 3C AS 3S KD 3H");
		// Compared by Id, since NewCard builds a separate card object.
		Assert.Equal(NewCard("3S").Id, hand.GetLowestRankCard().Id);
		Assert.True(hand.IsLowestRankedCard(NewCard("3S")));
		Assert.False(hand.IsLowestRankedCard(NewCard("3C")));
		// A null card is answered false, and an empty hand has no lowest card at all.
		Assert.False(hand.IsLowestRankedCard(null));
		Assert.Null(new TienLenHand().GetLowestRankCard());
		// Suits rank Spades, Clubs, Diamonds, Hearts; numbers 3 up to King, then Ace and 2.
		Assert.Equal(NewCard("4H").Id, Hand("2S AS 4H 5S").GetLowestRankCard().Id);
		Assert.Equal(NewCard("AD").Id, Hand("2S AH AD").GetLowestRankCard().Id);
	}
}
