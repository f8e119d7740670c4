/*
 * Base playing card holding a number, suit and id; each game's subclass supplies the number, suit
 * and combined ranking.
 */
using UnityEngine;

public abstract class Card {
	public enum SuitTypes {
		Undefined,
		Hearts,
		Diamonds,
		Clubs,
		Spades
	}
	
	public int Number;
	public SuitTypes Suit;
	public int Id;
	
	public Card(int number, SuitTypes suit, int id) {
		Number = number;
		Suit = suit;
		Id = id;
	}
	
	public abstract int GetNumberRank();
	public abstract int GetSuitRank();
	public abstract int GetRank();
}
