/*
 * Tests the match rules in the static CurrentNetworkGameState by installing hand-built states and
 * stepping them turn by turn. NewMatch replaces CurrentNetworkGameState.State, so the Deal, Play,
 * Pass and Leave helpers all act on whichever state it installed last. A test that calls NewMatch
 * twice stops touching the first state from then on. The tests assert a null result from PlayHand
 * for each accepted play.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The rules of a match (CurrentNetworkGameState) applied to a state built by hand. Card ids are
/// suit * 100 + number (Hearts 1, Diamonds 2, Clubs 3, Spades 4): 403 is the 3 of Spades.
/// </summary>
public class MatchRulesTests {
	/// <summary>
	/// Seats the ids in the order given, each named P plus its id, Ready and with an empty hand.
	/// The first id gets both the current and the previous turn, so it leads.
	/// </summary>
	static NetworkGameState NewMatch(params long[] ids) {
		NetworkGameState state = new NetworkGameState();
		// ANewerStateKeepsLocalPassesAndHandOrder relies on these values: a received copy with
		// GameId 8, or with SequenceId still 5, is refused, and one with SequenceId 6 is taken.
		state.GameId = 9;
		state.SequenceId = 5;
		foreach (long id in ids) {
			state.PlayerIds.Add(id);
			state.PlayerSeatOrdering.Add(id);
			state.PlayerUserNameMap[id] = "P" + id;
			state.AccountGamePresence[id] = WaitingRoomPlayerState.Ready;
			state.PlayerHands[id] = new TienLenHand();
		}
		state.IsStarted = true;
		state.CurrentPlayerId = ids[0];
		state.PrevPlayerId = ids[0];
		CurrentNetworkGameState.State = state;
		return state;
	}

	static List<Card> Cards(params int[] ids) {
		// Splits a test id by integer division and remainder: 212 gives number 12, suit 2 and id
		// 212.
		return ids.Select(id => (Card)new TienLenCard(id % 100, (Card.SuitTypes)(id / 100), id)).ToList();
	}

	static void Deal(NetworkGameState state, long id, params int[] ids) {
		// Replaces the player's hand outright, so the empty hand NewMatch gave is dropped.
		state.PlayerHands[id] = new TienLenHand(Cards(ids));
	}

	static int[] Ids(Hand hand) {
		return hand.Cards.Select(card => card.Id).ToArray();
	}

	static string Play(long id, params int[] ids) {
		return CurrentNetworkGameState.PlayHand(id, Cards(ids));
	}

	/// <summary>
	/// Records the pass before moving the turn, so SetNextPlayer already sees this id among the
	/// passed players.
	/// </summary>
	static void Pass(long id) {
		CurrentNetworkGameState.State.PassedPlayerIds.Add(id);
		CurrentNetworkGameState.SetNextPlayer();
	}

	[Fact]
	public void PassesSkipPlayersUntilTheRoundRestarts() {
		NetworkGameState state = NewMatch(1, 2, 3);
		Deal(state, 1, 403, 413);
		Deal(state, 2, 404, 412);
		Deal(state, 3, 407, 411);

		Assert.Null(Play(1, 403));
		Pass(2);
		Assert.Equal(3, state.CurrentPlayerId);
		Assert.Null(Play(3, 407));
		Assert.Equal(1, state.CurrentPlayerId);

		// 2 passed earlier in this round, so 1's pass leaves 3, who played the table hand, to lead.
		Pass(1);
		Assert.Equal(3, state.CurrentPlayerId);
		Assert.Equal(3, state.PrevPlayerId);
		Assert.Empty(state.PassedPlayerIds);
		Assert.Empty(state.TableHand.Cards);
		Assert.Equal(3, state.TableHandId);
	}

	// As Quit does: the leaver is marked, and on its turn the turn moves on.
	static void Leave(long id) {
		CurrentNetworkGameState.State.DisconnectedPlayerIds.Add(id);
		// Only a leaver who holds the turn moves it; a leaver not on turn is just marked, and is
		// skipped later, as 2 is once 1 plays 409.
		if (CurrentNetworkGameState.GetCurrentPlayerId() == id) {
			CurrentNetworkGameState.SetNextPlayer();
		}
	}

	[Fact]
	public void ALeaverIsPassedOverAndALeaderWhoLeftHandsOnTheLead() {
		NetworkGameState state = NewMatch(1, 2, 3, 4);
		// Player id gets 403 + id, 408 + id and 103 + id: player 1 holds 404, 409 and 104, and
		// player 4 holds 407, 412 and 107, so each single played below beats the one before.
		for (int id = 1; id <= 4; id++) {
			Deal(state, id, 403 + id, 408 + id, 103 + id);
		}
		Assert.Null(Play(1, 404));
		Leave(2);
		Assert.Equal(3, state.CurrentPlayerId);
		Assert.Null(Play(3, 406));
		Assert.Null(Play(4, 407));
		Assert.Null(Play(1, 409));
		Assert.Equal(3, state.CurrentPlayerId);
		Pass(3);
		Pass(4);
		// With 3 and 4 passed and 2 gone, 1 owns the table hand and leads a new round on an empty
		// table.
		Assert.Equal(1, state.CurrentPlayerId);
		Assert.Empty(state.TableHand.Cards);

		// 1 leaves before leading: 3, the next in play, leads and may not pass.
		Leave(1);
		Assert.Equal(3, state.CurrentPlayerId);
		Assert.Equal(3, state.PrevPlayerId);
		// 3 and 4 are still in, so the match goes on; once 3 also leaves, only 4 remains and the
		// match is over.
		Assert.False(CurrentNetworkGameState.IsMatchOver());
		Leave(3);
		Assert.True(CurrentNetworkGameState.IsMatchOver());
	}

	[Fact]
	public void FinishersArePlacedAndTheLastHolderIsAddedLast() {
		NetworkGameState state = NewMatch(1, 2, 3);
		// Player 1 holds only 403, so its first play finishes it; 102 is the card that later beats
		// 406.
		Deal(state, 1, 403);
		Deal(state, 2, 102, 305);
		Deal(state, 3, 406, 407);

		Assert.Null(Play(1, 403));
		Assert.Equal(new long[] { 1 }, state.WonPlayerIds);
		Assert.Equal(2, state.CurrentPlayerId);

		// All left in the round pass; 1 has finished, so the next one after 1 leads.
		Pass(2);
		Pass(3);
		Assert.Equal(2, state.CurrentPlayerId);
		Assert.Equal(2, state.PrevPlayerId);
		Assert.Empty(state.TableHand.Cards);

		Assert.False(CurrentNetworkGameState.IsMatchOver());
		Assert.Null(Play(2, 305));
		Assert.Null(Play(3, 406));
		Assert.Equal(2, state.CurrentPlayerId);
		Assert.Null(Play(2, 102));
		// Playing 102 empties 2's hand, and 3, who still holds 407, is added last while the table
		// keeps 102.
		Assert.Equal(new long[] { 1, 2, 3 }, state.WonPlayerIds);
		Assert.True(CurrentNetworkGameState.IsMatchOver());
		Assert.Equal(new[] { 102 }, Ids(state.TableHand));

		// An instant win finishes its player even with cards left.
		state = NewMatch(1, 2);
		state.PrevHandRoundId = 0;
		Deal(state, 1, 102, 202, 302, 402, 405);
		Deal(state, 2, 406, 407);
		// The four 2s are an instant win: 405 stays in 1's hand, yet 1 is placed first and 2 is
		// added after it.
		Assert.Null(Play(1, 102, 202, 302, 402));
		Assert.Equal(new[] { 405 }, Ids(state.PlayerHands[1]));
		Assert.Equal(new long[] { 1, 2 }, state.WonPlayerIds);
		Assert.True(CurrentNetworkGameState.IsMatchOver());
	}

	[Fact]
	public void RematchReadiesThePlayersLeftForANewMatch() {
		// Builds a finished match: 2 and 1 have won and 3 has left, while the table, passes and
		// local count are still filled.
		NetworkGameState state = NewMatch(1, 2, 3);
		Deal(state, 1, 405);
		Deal(state, 3, 406);
		state.TableHand = new TienLenHand(Cards(407));
		state.TableHandId = 7;
		state.PrevHandRoundId = 7;
		state.PassedPlayerIds.Add(2);
		state.WonPlayerIds.AddRange(new long[] { 2, 1 });
		state.DisconnectedPlayerIds.Add(3);
		state.LocalPasses = 2;
		Assert.True(CurrentNetworkGameState.IsMatchOver());

		CurrentNetworkGameState.SetRematch();
		Assert.False(state.IsStarted);
		// The seat order stays 1, 2 rather than the finishing order 2, 1, and 3, who left, is
		// gone.
		Assert.Equal(new long[] { 1, 2 }, state.PlayerSeatOrdering);
		Assert.Equal(new long[] { 1, 2 }, state.PlayerIds);
		Assert.Empty(state.PlayerHands);
		Assert.Empty(state.TableHand.Cards);
		Assert.Equal(-1, state.PrevHandRoundId);
		Assert.Empty(state.PassedPlayerIds);
		Assert.Empty(state.WonPlayerIds);
		Assert.Empty(state.DisconnectedPlayerIds);
		Assert.Equal(0, state.LocalPasses);

		// A match that is on is left alone.
		state = NewMatch(1, 2);
		Deal(state, 1, 405);
		Deal(state, 2, 406);
		CurrentNetworkGameState.SetRematch();
		Assert.True(state.IsStarted);
		Assert.Equal(new[] { 405 }, Ids(state.PlayerHands[1]));
	}

	[Fact]
	public void ANewerStateKeepsLocalPassesAndHandOrder() {
		// held stands for the state already on hand, with hand order 407, 403, 105 and two local
		// passes. sent is a newer copy with 403 on the table and that hand in another order.
		NetworkGameState held = NewMatch(1, 2);
		Deal(held, 1, 407, 403, 105);
		Deal(held, 2, 406);
		held.LocalPasses = 2;

		NetworkGameState sent = NewMatch(1, 2);
		Deal(sent, 1, 105, 407);
		Deal(sent, 2, 406);
		sent.TableHand = new TienLenHand(Cards(403));
		sent.TableHandId = 1;
		sent.SequenceId = 6;
		// NewMatch installed sent last, so held is put back as the current state before any copy
		// is received.
		CurrentNetworkGameState.State = held;

		// ReceiveState gets a state rebuilt from JSON text, not the sent object itself.
		NetworkGameState older = new NetworkGameState(new Pson().Decode(sent.ToJson()));
		older.SequenceId = 5;
		Assert.False(CurrentNetworkGameState.ReceiveState(older, 1));
		NetworkGameState otherGame = new NetworkGameState(new Pson().Decode(sent.ToJson()));
		otherGame.GameId = 8;
		Assert.False(CurrentNetworkGameState.ReceiveState(otherGame, 1));
		Assert.Same(held, CurrentNetworkGameState.State);

		Assert.True(CurrentNetworkGameState.ReceiveState(new NetworkGameState(new Pson().Decode(sent.ToJson())), 1));
		NetworkGameState state = CurrentNetworkGameState.State;
		Assert.Equal(6, state.SequenceId);
		// LocalPasses comes from held, and player 1's hand keeps held's order with the played 403
		// taken out.
		Assert.Equal(2, state.LocalPasses);
		Assert.Equal(new[] { 407, 105 }, Ids(state.PlayerHands[1]));
		Assert.Equal(new[] { 403 }, Ids(state.TableHand));
		Assert.Equal(Card.SuitTypes.Spades, state.TableHand.Cards[0].Suit);
		Assert.Equal(3, state.TableHand.Cards[0].Number);
	}
}
