/*
 * Turns a game's state into a Pson-encoded JSON object and back. The PsonObject constructor reads
 * each known key that is present, and ToJson writes every field except LocalPasses. Hands are
 * written by CardIds as lists of card ids and rebuilt by ReadHand. Lists of account ids are read
 * by ReadIds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shared state of one game, as it travels between the players (ToJson) and is stored by the
/// server. Cards travel as their ids: suit id / 100 in Card.SuitTypes order, number id % 100.
/// LocalPasses stays on this device and does not travel.
/// </summary>
public class NetworkGameState {
	public long GameId;
	/// <summary>
	/// Orders the states of one game: SendUpdate adds one before each send, ReceiveState takes only
	/// a higher sequence than the one held, and -1 marks a game still waiting for its state.
	/// </summary>
	public long SequenceId;
	public List<long> PlayerIds = new List<long>();
	public List<long> PlayerSeatOrdering = new List<long>();
	public Dictionary<long, string> PlayerUserNameMap = new Dictionary<long, string>();
	public Dictionary<long, WaitingRoomPlayerState> AccountGamePresence = new Dictionary<long, WaitingRoomPlayerState>();
	public List<long> DisconnectedPlayerIds = new List<long>();
	public List<long> PassedPlayerIds = new List<long>();
	public List<long> WonPlayerIds = new List<long>();
	public Dictionary<long, TienLenHand> PlayerHands = new Dictionary<long, TienLenHand>();
	public TienLenHand TableHand = new TienLenHand();
	public long TableHandId;
	public long PrevPlayerId;
	// -1 until the first hand of the match is played
	public long PrevHandRoundId = -1;
	public long CurrentPlayerId;
	public bool IsStarted;
	/// <summary>
	/// ReceiveState copies it from the held state into each state it takes, so it survives each
	/// replacement.
	/// </summary>
	public int LocalPasses;

	/// <summary>
	/// Used by ConnectGame for a fresh state: the field initializers leave empty collections and a
	/// PrevHandRoundId of -1.
	/// </summary>
	public NetworkGameState() {
	}

	/// <summary>
	/// Missing keys leave their defaults, so the empty state of a new game reads as an empty game.
	/// </summary>
	public NetworkGameState(PsonObject pson) {
		// The keys are collected first so that each field below is read only when its key is
		// present.
		HashSet<string> keys = new HashSet<string>();
		foreach (string key in pson) {
			keys.Add(key);
		}
		if (keys.Contains("gameId")) GameId = pson["gameId"].LongValue;
		if (keys.Contains("sequenceId")) SequenceId = pson["sequenceId"].LongValue;
		// A present list replaces the initializer's list instead of being added to it.
		if (keys.Contains("playerIds")) PlayerIds = ReadIds(pson["playerIds"]);
		if (keys.Contains("playerSeatOrdering")) PlayerSeatOrdering = ReadIds(pson["playerSeatOrdering"]);
		if (keys.Contains("playerUserNameMap")) {
			PsonObject names = pson["playerUserNameMap"];
			foreach (string key in names) {
				// Account ids arrive as map keys in text; long.Parse throws FormatException on a
				// key that is not a decimal number, and nothing here catches it.
				PlayerUserNameMap[long.Parse(key)] = names[key].StringValue;
			}
		}
		if (keys.Contains("accountGamePresence")) {
			PsonObject presence = pson["accountGamePresence"];
			foreach (string key in presence) {
				// The number is cast straight to the enum, so a value outside its members is kept
				// without error.
				AccountGamePresence[long.Parse(key)] = (WaitingRoomPlayerState)presence[key].LongValue;
			}
		}
		if (keys.Contains("disconnectedPlayerIds")) DisconnectedPlayerIds = ReadIds(pson["disconnectedPlayerIds"]);
		if (keys.Contains("passedPlayerIds")) PassedPlayerIds = ReadIds(pson["passedPlayerIds"]);
		if (keys.Contains("wonPlayerIds")) WonPlayerIds = ReadIds(pson["wonPlayerIds"]);
		if (keys.Contains("playerHands")) {
			PsonObject hands = pson["playerHands"];
			foreach (string key in hands) {
				PlayerHands[long.Parse(key)] = ReadHand(hands[key]);
			}
		}
		if (keys.Contains("tableHand")) TableHand = ReadHand(pson["tableHand"]);
		if (keys.Contains("tableHandId")) TableHandId = pson["tableHandId"].LongValue;
		if (keys.Contains("prevPlayerId")) PrevPlayerId = pson["prevPlayerId"].LongValue;
		if (keys.Contains("prevHandRoundId")) PrevHandRoundId = pson["prevHandRoundId"].LongValue;
		if (keys.Contains("currentPlayerId")) CurrentPlayerId = pson["currentPlayerId"].LongValue;
		if (keys.Contains("isStarted")) IsStarted = pson["isStarted"].BoolValue;
	}

	public string ToJson() {
		Dictionary<string, object> json = new Dictionary<string, object>();
		json["gameId"] = GameId;
		json["sequenceId"] = SequenceId;
		json["playerIds"] = PlayerIds;
		json["playerSeatOrdering"] = PlayerSeatOrdering;
		json["playerUserNameMap"] = PlayerUserNameMap;
		json["accountGamePresence"] = AccountGamePresence;
		json["disconnectedPlayerIds"] = DisconnectedPlayerIds;
		json["passedPlayerIds"] = PassedPlayerIds;
		json["wonPlayerIds"] = WonPlayerIds;
		// Hand keys are turned into strings here, matching the long.Parse done when they are read
		// back.
		Dictionary<string, List<int>> hands = new Dictionary<string, List<int>>();
		foreach (KeyValuePair<long, TienLenHand> entry in PlayerHands) {
			hands[entry.Key.ToString()] = CardIds(entry.Value);
		}
		json["playerHands"] = hands;
		json["tableHand"] = CardIds(TableHand);
		json["tableHandId"] = TableHandId;
		json["prevPlayerId"] = PrevPlayerId;
		json["prevHandRoundId"] = PrevHandRoundId;
		json["currentPlayerId"] = CurrentPlayerId;
		json["isStarted"] = IsStarted;
		return new Pson().Encode(json);
	}

	private static List<long> ReadIds(PsonObject list) {
		List<long> ids = new List<long>();
		for (int i = 0; i < list.Count; i++) {
			ids.Add(list[i].LongValue);
		}
		return ids;
	}

	private static TienLenHand ReadHand(PsonObject list) {
		TienLenHand hand = new TienLenHand();
		for (int i = 0; i < list.Count; i++) {
			// For example, an id of 312 gives number 12 and the suit whose enum value is 3.
			int id = (int)list[i].LongValue;
			// The id is passed as well, so the rebuilt card keeps the id it travelled with.
			hand.Cards.Add(new TienLenCard(id % 100, (Card.SuitTypes)(id / 100), id));
		}
		return hand;
	}

	/// <summary>
	/// Takes any Hand, so player hands and the table hand both go through it, in the order of their
	/// Cards.
	/// </summary>
	private static List<int> CardIds(Hand hand) {
		List<int> ids = new List<int>();
		foreach (Card card in hand.Cards) {
			ids.Add(card.Id);
		}
		return ids;
	}
}
