using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Rank order: 3 is lowest, then up through King, Ace (1) becomes 14 and 2 becomes 15. Suits run
/// Spades 1, Clubs 2, Diamonds 3, Hearts 4.
/// </summary>
public class TienLenCard : Card {
	Dictionary<int, int> NumberRanks;
	Dictionary<SuitTypes, int> SuitRanks;
	
	public TienLenCard(int number, SuitTypes suit, int id) : base (number, suit, id) {
		Dictionary<int, int> tempNumberRanks = new Dictionary<int, int>();
		tempNumberRanks.Add (0, 0);
		tempNumberRanks.Add (1, 14);
		tempNumberRanks.Add (2, 15);
		tempNumberRanks.Add (3, 3);
		tempNumberRanks.Add (4, 4);
		tempNumberRanks.Add (5, 5);
		tempNumberRanks.Add (6, 6);
		tempNumberRanks.Add (7, 7);
		tempNumberRanks.Add (8, 8);
		tempNumberRanks.Add (9, 9);
		tempNumberRanks.Add (10, 10);
		tempNumberRanks.Add (11, 11);
		tempNumberRanks.Add (12, 12);
		tempNumberRanks.Add (13, 13);
		NumberRanks = tempNumberRanks;
		
		Dictionary<SuitTypes, int> tempSuitRanks = new Dictionary<SuitTypes, int>();
		tempSuitRanks.Add (SuitTypes.Hearts, 4);
		tempSuitRanks.Add (SuitTypes.Diamonds, 3);
		tempSuitRanks.Add (SuitTypes.Clubs, 2);
		tempSuitRanks.Add (SuitTypes.Spades, 1);
		SuitRanks = tempSuitRanks;
	}
	
	public override int GetNumberRank ()
	{
		return NumberRanks[Number];
	}
	public override int GetSuitRank ()
	{
		return SuitRanks[Suit];
	}
	/// <summary>
	/// Number rank times 10 plus suit rank, so 2 of Hearts is 15*10+4 = 154 and 3 of Spades is 31.
	/// An Undefined suit throws.
	/// </summary>
	public override int GetRank ()
	{
		return this.GetNumberRank() * 10 + this.GetSuitRank();
	}
}
