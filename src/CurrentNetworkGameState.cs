using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the state of the game the local player is in and applies the rules of a match to it.
/// Lives on /GlobalScripts of the Title and Main scenes; the state itself is static, so it outlives
/// the scenes. Once a frame it reads the game's packets and sends the state when it was marked.
/// </summary>
public class CurrentNetworkGameState : MonoBehaviour {
	public static NetworkGameState State;
	public static Dictionary<long, int> PlayerCoins = new Dictionary<long, int>();

	private static bool needsToSendUpdate;
	// The joining player's gameJoin went out for the state it holds.
	private static bool hasSentGameJoin;

	// Set when the link drops: the state goes when the next scene starts, as the table's loops read it
	// until their scene is gone.
	public static bool DropStateOnLoad;

	private float nextFetchTime;
	private bool isFetching;
	private float nextInvitationTime;

	private static CurrentNetworkGameState instance;
	public static CurrentNetworkGameState Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("/GlobalScripts").GetComponent<CurrentNetworkGameState>();
			}
			return instance;
		}
	}

	private static long LocalId {
		get { return VALRIVIAAccountSettings.Id; }
	}

	/// <summary>
	/// A state whose sequence is 0 or more; -1 is a game still waiting for its state.
	/// </summary>
	public static bool HasState {
		get { return State != null && State.SequenceId >= 0; }
	}

	public static bool IsLocalPlayerCurrentPlayer {
		get { return HasState && State.IsStarted && !IsMatchOver() && State.CurrentPlayerId == LocalId; }
	}

	public static bool IsHost() {
		return State != null && State.PlayerSeatOrdering.Count > 0 && State.PlayerSeatOrdering[0] == LocalId;
	}

	public static TienLenHand GetLocalHand() {
		if (State != null && State.PlayerHands.ContainsKey(LocalId)) {
			return State.PlayerHands[LocalId];
		}
		return new TienLenHand();
	}

	public static int GetLocalPlayerSeatIndex() {
		return State.PlayerSeatOrdering.IndexOf(LocalId);
	}

	/// <summary>
	/// The seat counted from the local player's, who sits at 0; -1 for a player not seated.
	/// </summary>
	public static int GetRelativeSeatIndexById(long id) {
		int seat = State.PlayerSeatOrdering.IndexOf(id);
		if (seat < 0) {
			return -1;
		}
		int local = GetLocalPlayerSeatIndex();
		if (local < 0) {
			local = 0;
		}
		int count = State.PlayerSeatOrdering.Count;
		return (seat - local + count) % count;
	}

	public static long GetCurrentPlayerId() {
		return State.CurrentPlayerId;
	}

	/// <summary>
	/// Over once fewer than two connected players still hold cards.
	/// </summary>
	public static bool IsMatchOver() {
		return State != null && State.IsStarted && GetPlayersHoldingCards().Count < 2;
	}

	public static void MarkNeedsToSendUpdate() {
		needsToSendUpdate = true;
	}

	/// <summary>
	/// Sends a marked state first, then leaves the game's address and drops the state and coins.
	/// </summary>
	public static void Clear() {
		if (needsToSendUpdate) {
			SendUpdate();
		}
		BroadcastPacketManager.Instance.LeaveGame();
		SetState(null, false);
	}

	/// <summary>
	/// Takes the state of a game just connected to (see BroadcastPacketManager.ConnectGame).
	/// </summary>
	public static void SetState(NetworkGameState state, bool markToSend) {
		State = state;
		PlayerCoins = new Dictionary<long, int>();
		needsToSendUpdate = markToSend;
		hasSentGameJoin = false;
	}

	/// <summary>
	/// A state of the same game with a higher sequence replaces the held one; the local passes and
	/// the order the local player gave its hand stay. Returns whether it was taken.
	/// </summary>
	public static bool ReceiveState(NetworkGameState received, long localId) {
		if (State == null || received.GameId != State.GameId || received.SequenceId <= State.SequenceId) {
			return false;
		}
		received.LocalPasses = State.LocalPasses;
		if (State.PlayerHands.ContainsKey(localId) && received.PlayerHands.ContainsKey(localId)) {
			List<Card> cards = received.PlayerHands[localId].Cards;
			List<Card> ordered = new List<Card>();
			foreach (Card card in State.PlayerHands[localId].Cards) {
				Card kept = cards.Find(c => c.Id == card.Id);
				if (kept != null) {
					ordered.Add(kept);
				}
			}
			foreach (Card card in cards) {
				if (!ordered.Contains(card)) {
					ordered.Add(card);
				}
			}
			received.PlayerHands[localId].Cards = ordered;
		}
		State = received;
		return true;
	}

	#region Lobby

	/// <summary>
	/// Seats a player not yet seated while fewer than four are, and invites them.
	/// </summary>
	public static void AddPlayer(long id, string name) {
		if (!HasState || State.PlayerIds.Contains(id) || State.PlayerSeatOrdering.Count >= 4) {
			return;
		}
		State.PlayerIds.Add(id);
		State.PlayerSeatOrdering.Add(id);
		State.PlayerUserNameMap[id] = name;
		State.AccountGamePresence[id] = WaitingRoomPlayerState.Waiting;
		SendInvitation(id);
		MarkNeedsToSendUpdate();
	}

	public static void RemovePlayerAtSeat(int seat) {
		if (HasState && seat >= 0 && seat < State.PlayerSeatOrdering.Count) {
			RemovePlayer(State.PlayerSeatOrdering[seat]);
			MarkNeedsToSendUpdate();
		}
	}

	/// <summary>
	/// Before the match starts the local player leaves its seat, and the state goes out at once.
	/// </summary>
	public static void SendGameLeave() {
		if (HasState && !State.IsStarted && State.PlayerIds.Contains(LocalId)) {
			RemovePlayer(LocalId);
			SendUpdate();
		}
	}

	private static void RemovePlayer(long id) {
		State.PlayerIds.Remove(id);
		State.PlayerSeatOrdering.Remove(id);
		State.AccountGamePresence.Remove(id);
		State.PlayerUserNameMap.Remove(id);
	}

	private static void SendInvitation(long id) {
		Dictionary<string, object> invitation = new Dictionary<string, object>();
		invitation["gameId"] = State.GameId;
		invitation["fromUserId"] = LocalId;
		invitation["fromUserName"] = VALRIVIAAccountSettings.UserName;
		BroadcastPacketManager.Instance.Send("invitation", "com.welsarex.tienlen.account/" + id, new Pson().Encode(invitation));
	}

	#endregion

	#region Match

	/// <summary>
	/// Deals 13 cards to each seated player in seat order; the holder of the lowest card leads.
	/// </summary>
	public static void SetStartGame() {
		TienLenDeck deck = new TienLenDeck();
		State.PlayerHands = new Dictionary<long, TienLenHand>();
		TienLenCard lowest = null;
		foreach (long id in State.PlayerSeatOrdering) {
			TienLenHand hand = new TienLenHand();
			for (int i = 0; i < 13; i++) {
				hand.Cards.Add(deck.TakeFromTop());
			}
			State.PlayerHands[id] = hand;
			TienLenCard handLowest = hand.GetLowestRankCard();
			if (lowest == null || handLowest.GetRank() < lowest.GetRank()) {
				lowest = handLowest;
				State.CurrentPlayerId = id;
			}
		}
		State.PrevPlayerId = State.CurrentPlayerId;
		ClearTable();
		State.IsStarted = true;
		MarkNeedsToSendUpdate();
	}

	/// <summary>
	/// The local player plays these cards, or is told with a status message why not.
	/// </summary>
	public static void PlayHand(List<Card> cards) {
		string refusal = PlayHand(LocalId, cards);
		if (refusal != null) {
			GUI_StatusMessage.Instance.ShowMessage(refusal);
		}
	}

	/// <summary>
	/// Plays the cards of that player; returns why not, or null when they were played.
	/// </summary>
	public static string PlayHand(long playerId, List<Card> cards) {
		TienLenHand hand = new TienLenHand(new List<Card>(cards));
		if (!hand.IsValid()) {
			return "Not a valid hand.";
		}
		if (!hand.CanFollow(State.TableHand)) {
			return "Your hand must beat the table.";
		}
		TienLenHand playerHand = State.PlayerHands[playerId];
		if (State.PrevHandRoundId == -1 && !playerHand.IsLowestRankedCard(hand.GetLowestRankCard())) {
			return "Your first hand must include your lowest card.";
		}

		foreach (Card card in cards) {
			playerHand.Cards.RemoveAll(c => c.Id == card.Id);
		}
		State.TableHand = hand;
		State.TableHandId += 1;
		State.PrevPlayerId = playerId;
		State.PrevHandRoundId = State.TableHandId;

		if (playerHand.Cards.Count == 0 || hand.IsInstantWin()) {
			State.WonPlayerIds.Add(playerId);
		}
		List<long> holding = GetPlayersHoldingCards();
		if (holding.Count == 1) {
			State.WonPlayerIds.Add(holding[0]);
		}

		SetNextPlayer();
		MarkNeedsToSendUpdate();
		return null;
	}

	/// <summary>
	/// The turn goes round the seats to the next player who has not finished, passed or left. Once
	/// all of them but the one who played the table hand have passed, a new round starts, led by
	/// that player or, if they finished or left, by the next one after them.
	/// </summary>
	public static void SetNextPlayer() {
		if (GetPlayersHoldingCards().Count < 2) {
			// The match is over; the last play stays on the table.
			return;
		}
		bool allPassed = true;
		foreach (long id in State.PlayerSeatOrdering) {
			if (IsInPlay(id) && id != State.PrevPlayerId && !State.PassedPlayerIds.Contains(id)) {
				allPassed = false;
			}
		}
		// A leader who left before playing to an empty table hands the lead on as well.
		bool leaderGone = State.TableHand.Cards.Count == 0 && !IsInPlay(State.PrevPlayerId);
		if (allPassed || leaderGone) {
			State.PassedPlayerIds.Clear();
			State.TableHand = new TienLenHand();
			State.TableHandId += 1;
			long leader = IsInPlay(State.PrevPlayerId) ? State.PrevPlayerId : GetNextInPlay(State.PrevPlayerId);
			State.PrevPlayerId = leader;
			State.CurrentPlayerId = leader;
		} else {
			State.CurrentPlayerId = GetNextInPlay(State.CurrentPlayerId);
		}
	}

	/// <summary>
	/// Sets and sends the local player's coins.
	/// </summary>
	public static void SendPlayerCoins() {
		int coins = AchievementsManager.GetCoins();
		PlayerCoins[LocalId] = coins;
		Dictionary<string, object> content = new Dictionary<string, object>();
		content["accountId"] = LocalId;
		content["coins"] = coins;
		BroadcastPacketManager.Instance.SendToGame("playerCoins", new Pson().Encode(content));
	}

	/// <summary>
	/// Readies the same players for a new match; players who left lose their seats. The host sends
	/// it. A match already started again is left alone.
	/// </summary>
	public static void SetRematch() {
		if (State == null || (State.IsStarted && !IsMatchOver())) {
			return;
		}
		foreach (long id in new List<long>(State.DisconnectedPlayerIds)) {
			RemovePlayer(id);
		}
		State.IsStarted = false;
		State.PlayerHands = new Dictionary<long, TienLenHand>();
		ClearTable();
		if (IsHost()) {
			MarkNeedsToSendUpdate();
		}
	}

	// An empty table before the first hand, with no passes, finishers or disconnections.
	private static void ClearTable() {
		State.TableHand = new TienLenHand();
		State.TableHandId = 0;
		State.PrevHandRoundId = -1;
		State.PassedPlayerIds.Clear();
		State.WonPlayerIds.Clear();
		State.DisconnectedPlayerIds.Clear();
		State.LocalPasses = 0;
	}

	// Not finished and not left.
	private static bool IsInPlay(long id) {
		return !State.WonPlayerIds.Contains(id) && !State.DisconnectedPlayerIds.Contains(id);
	}

	private static List<long> GetPlayersHoldingCards() {
		List<long> holding = new List<long>();
		foreach (long id in State.PlayerSeatOrdering) {
			if (IsInPlay(id) && State.PlayerHands.ContainsKey(id) && State.PlayerHands[id].Cards.Count > 0) {
				holding.Add(id);
			}
		}
		return holding;
	}

	// The next player round the seats after that one who is in play and has not passed.
	private static long GetNextInPlay(long id) {
		List<long> seats = State.PlayerSeatOrdering;
		int seat = seats.IndexOf(id);
		for (int i = 1; i <= seats.Count; i++) {
			long next = seats[(seat + i + seats.Count) % seats.Count];
			if (IsInPlay(next) && !State.PassedPlayerIds.Contains(next)) {
				return next;
			}
		}
		return id;
	}

	#endregion

	#region Sync

	private void Awake() {
		if (DropStateOnLoad) {
			DropStateOnLoad = false;
			SetState(null, false);
		}
	}

	private void Update() {
		ReadPackets();

		if (State != null && State.SequenceId < 0 && !isFetching && Time.time >= nextFetchTime) {
			nextFetchTime = Time.time + 1;
			StartCoroutine(FetchState());
		}

		if (HasState && !State.IsStarted && IsHost() && Time.time >= nextInvitationTime) {
			nextInvitationTime = Time.time + 2;
			foreach (long id in State.PlayerSeatOrdering) {
				if (id != LocalId && (!State.AccountGamePresence.ContainsKey(id) || State.AccountGamePresence[id] != WaitingRoomPlayerState.Ready)) {
					SendInvitation(id);
				}
			}
		}

		if (HasState && !hasSentGameJoin && !IsHost() && BroadcastPacketManager.Instance.IsConnected) {
			hasSentGameJoin = true;
			Dictionary<string, object> join = new Dictionary<string, object>();
			join["accountId"] = LocalId;
			BroadcastPacketManager.Instance.SendToGame("gameJoin", new Pson().Encode(join));
		}

		if (needsToSendUpdate) {
			SendUpdate();
		}
	}

	private static void ReadPackets() {
		BroadcastPacketManager manager = BroadcastPacketManager.Instance;
		foreach (PsonObject content in manager.PopPackets("gameState")) {
			if (State != null) {
				ReceiveState(new NetworkGameState(content), LocalId);
			}
		}
		foreach (PsonObject content in manager.PopPackets("gameJoin")) {
			long id = content["accountId"].LongValue;
			if (IsHost() && State.PlayerIds.Contains(id)
				&& (!State.AccountGamePresence.ContainsKey(id) || State.AccountGamePresence[id] != WaitingRoomPlayerState.Ready)) {
				State.AccountGamePresence[id] = WaitingRoomPlayerState.Ready;
				MarkNeedsToSendUpdate();
			}
		}
		foreach (PsonObject content in manager.PopPackets("playerCoins")) {
			PlayerCoins[content["accountId"].LongValue] = (int)content["coins"].LongValue;
		}
	}

	// A marked state goes out with the next sequence; while the link is down it stays marked.
	private static void SendUpdate() {
		if (HasState && BroadcastPacketManager.Instance.IsConnected) {
			State.SequenceId += 1;
			BroadcastPacketManager.Instance.SendToGame("gameState", State.ToJson());
			needsToSendUpdate = false;
		}
	}

	private IEnumerator FetchState() {
		isFetching = true;
		VALRIVIAGetGameState getGameState = new VALRIVIAGetGameState();
		yield return StartCoroutine(getGameState.Process());
		isFetching = false;
		if (getGameState.Success && State != null) {
			ReceiveState(getGameState.NetworkGameState, LocalId);
		}
	}

	#endregion

	/// <summary>
	/// From the title: the background moves back and the new-game screen comes forward.
	/// </summary>
	public IEnumerator HandlePlay() {
		GUI_TitleScreenController.Instance.BackgroundMoveBackwards();
		GUI_TitleScreenController.Instance.HideScreenForward(GUI_TitleScreenController.Instance.TitleScreenParent);
		GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.NewGameInviteParent);
		yield return new WaitForSeconds(0.3f);
	}
}
