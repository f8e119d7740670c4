/*
 * Card ranked by Tien Len rules: ace ranks 14 and two ranks 15, both above king, and suits break
 * ties with hearts highest.
 */
using UnityEngine;
using System.Collections.Generic;

public class TienLenCard : Card {
	/// <summary>
	/// Both tables are built per card in the constructor.
	/// </summary>
	Dictionary<int, int> NumberRanks;
	Dictionary<SuitTypes, int> SuitRanks;
	
	public TienLenCard(int number, SuitTypes suit, int id) : base (number, suit, id) {
		NumberRanks = new Dictionary<int, int>();
		NumberRanks.Add (0, 0);
		NumberRanks.Add (1, 14);
		NumberRanks.Add (2, 15);
		NumberRanks.Add (3, 3);
		NumberRanks.Add (4, 4);
		NumberRanks.Add (5, 5);
		NumberRanks.Add (6, 6);
		NumberRanks.Add (7, 7);
		NumberRanks.Add (8, 8);
		NumberRanks.Add (9, 9);
		NumberRanks.Add (10, 10);
		NumberRanks.Add (11, 11);
		NumberRanks.Add (12, 12);
		NumberRanks.Add (13, 13);
		
		SuitRanks = new Dictionary<SuitTypes, int>();
		SuitRanks.Add (SuitTypes.Hearts, 4);
		SuitRanks.Add (SuitTypes.Diamonds, 3);
		SuitRanks.Add (SuitTypes.Clubs, 2);
		SuitRanks.Add (SuitTypes.Spades, 1);
	}
	
	public override int GetNumberRank ()
	{
		return NumberRanks[Number];
	}
	public override int GetSuitRank ()
	{
		// Throws for Undefined, which has no entry in the table.
		return SuitRanks[Suit];
	}
	public override int GetRank ()
	{
		// Number rank times ten plus suit rank orders cards by number first, then suit. The two of
		// hearts gives 15*10+4 = 154; the three of spades gives 3*10+1 = 31.
		return this.GetNumberRank() * 10 + this.GetSuitRank();
	}
}
