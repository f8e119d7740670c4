using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;

/// <summary>
/// Jobs 10-13 run from two Players on their own devices against one servers stand-in, as users
/// would: a new game, friends and search, invitations, and the waiting room.
/// </summary>
public class LobbyJobsTests {
	sealed class Lobby : IDisposable {
		public readonly int Port = GameProcess.FreePort(), Broadcast = GameProcess.FreePort();
		public GameProcess Server;
		readonly List<GameProcess> players = new List<GameProcess>();

		public Lobby() {
			Server = GameProcess.Server(Port, Broadcast);
		}

		public GameProcess Player(string userName, string options = "--editor") {
			GameProcess player = GameProcess.Player(GameProcess.NewDevice(), Port, Broadcast, options);
			players.Add(player);
			player.Register(userName);
			Title(player, userName);
			return player;
		}

		public void Dispose() {
			players.ForEach(p => p.Dispose());
			Server.Dispose();
		}
	}

	// That screen shown alone and holding the text: the screen before has gone and the buttons take
	// touches.
	static string Only(GameProcess player, string screen, string text = "") {
		DateTime end = DateTime.UtcNow.AddSeconds(60);
		while (true) {
			string shown = player.WaitForScreen("[screen] " + screen);
			if (shown.Split("[screen] ").Length == 2 && shown.Contains(text)) {
				return shown;
			}
			Assert.True(DateTime.UtcNow < end, "Not " + screen + " alone with " + text + ":\n" + shown);
			Thread.Sleep(300);
		}
	}

	// The title after a login; the greeting brings it in once more a moment after the user name
	// shows, so the user waits a second.
	static void Title(GameProcess player, string userName) {
		Only(player, "TitleScreenParent", "Username: " + userName);
		player.Send("wait 1");
	}

	// Play, Create, a search and a touch on the guest's row: the guest is seated.
	static void Invite(GameProcess host, string search, string guest) {
		host.Send("click btnPlay");
		Only(host, "NewGameJoinGameParent");
		host.Send("click btnInvitationCreate");
		host.WaitFor("Game Id: ");
		Only(host, "SearchUserParent");
		Search(host, search);
		host.Send("click " + guest);
		Only(host, "WaitingRoomParent");
	}

	static void Search(GameProcess player, string text) {
		player.Send("type " + text);
		player.Send("click btnSearchUser");
		player.WaitFor("Search success");
		Only(player, "SearchUserParent", "UserNameButton");
	}

	// The popup on the title, then the invitation's row on the new-game screen.
	static void Accept(GameProcess guest, string host) {
		Assert.Contains("[screen] TitleScreenParent", guest.WaitForScreen("InvitePopChild"));
		guest.Send("click InvitePopChild");
		Only(guest, "NewGameJoinGameParent", "\"" + host + " has invited you to a match\"");
		guest.Send("click " + host + " has invited you to a match");
		guest.WaitFor("Join game ");
	}

	// From the waiting room: Leave, then out and in again, so the title starts over and reads the
	// online friends; they show on the search screen.
	static string FriendsAfterLogin(GameProcess player, string userName) {
		player.Send("click btnWaitingRoomLeave");
		Only(player, "TitleScreenParent");
		player.Send("click btnLogout");
		Only(player, "LoginScreenParent");
		player.Send("type " + userName + "@example.com");
		player.Send("click btnLoginConnect");
		Title(player, userName);
		player.Send("click btnPlay");
		Only(player, "NewGameJoinGameParent");
		player.Send("click btnInvitationCreate");
		return Only(player, "SearchUserParent", "\"Friends\"\n  \"");
	}

	// Shows until the text has gone.
	static void Gone(GameProcess player, string text) {
		DateTime end = DateTime.UtcNow.AddSeconds(60);
		while (player.Show().Contains(text)) {
			Assert.True(DateTime.UtcNow < end, text + " stays");
			Thread.Sleep(500);
		}
	}

	static string Seat(string name, string state) {
		return "\"" + name + "\"\n  \"" + state + "\"";
	}

	[Fact]
	public void Job10_PlayOpensTheNewGameScreenAndCreateMakesAGame() {
		using (Lobby lobby = new Lobby()) {
			GameProcess alice = lobby.Player("alice");
			alice.Send("click btnPlay");
			Assert.Contains("\"Invitation from friends\"", Only(alice, "NewGameJoinGameParent"));
			alice.Send("click btnInvitationCancel");
			Only(alice, "TitleScreenParent");

			alice.Send("click btnPlay");
			Only(alice, "NewGameJoinGameParent");
			alice.Send("click btnInvitationCreate");
			alice.WaitFor("Game Id: 1");
			Assert.Contains("\"Search for a friend by username\"", Only(alice, "SearchUserParent"));
			alice.Send("click btnSearchBack");
			Only(alice, "NewGameJoinGameParent");
			alice.Send("click btnInvitationCreate");
			alice.WaitFor("Game Id: 2");

			// With the server gone Create fails, and the wait screen gives way to the new game screen.
			Only(alice, "SearchUserParent");
			alice.Send("click btnSearchBack");
			Only(alice, "NewGameJoinGameParent");
			lobby.Server.Dispose();
			alice.Send("click btnInvitationCreate");
			alice.Send("wait 1");
			Only(alice, "NewGameJoinGameParent");
		}
	}

	[Fact]
	public void Job11_SearchSeatsAPlayerWhoBecomesAFriend() {
		using (Lobby lobby = new Lobby()) {
			GameProcess bob = lobby.Player("bob");
			bob.Send("click btnPlay");
			Only(bob, "NewGameJoinGameParent");
			bob.Send("click btnInvitationCreate");
			Only(bob, "SearchUserParent");
			bob.Send("click btnSearchUser");
			Assert.Contains("\"Search text is empty.\"", Only(bob, "AlertboxParent", "\"Try Again\""));
			lobby.Server.WaitFor("Refused /services/searchAccounts: Search text is empty.");
			bob.Send("click AlertWindowBtnOK");
			Only(bob, "SearchUserParent");
			bob.Send("type nobody");
			bob.Send("click btnSearchUser");
			Only(bob, "AlertboxParent", "\"User not found\"");

			GameProcess alice = lobby.Player("alice");
			Invite(alice, "BO", "bob");
			Assert.Contains(Seat("alice", "Ready"), Only(alice, "WaitingRoomParent", Seat("bob", "Not Ready")));
			Assert.Contains("\"Friends\"\n  \"bob\"", FriendsAfterLogin(alice, "alice"));
		}
	}

	[Fact]
	public void Job12_AnInvitationJoinsTheGameAndMakesAFriend() {
		using (Lobby lobby = new Lobby()) {
			GameProcess alice = lobby.Player("alice");
			GameProcess bob = lobby.Player("bob", "");
			Invite(alice, "bob", "bob");
			Accept(bob, "alice");
			Assert.Contains(Seat("alice", "Ready"), Only(bob, "WaitingRoomParent", Seat("bob", "Ready")));
			Only(alice, "WaitingRoomParent", Seat("bob", "Ready"));
			Assert.Contains("\"Friends\"\n  \"alice\"", FriendsAfterLogin(bob, "bob"));
		}
	}

	[Fact]
	public void AnInvitationWithNoStateGoesBackAfter30Seconds() {
		using (Lobby lobby = new Lobby()) {
			GameProcess alice = lobby.Player("alice");
			GameProcess bob = lobby.Player("bob");
			Invite(alice, "bob", "bob");
			// The servers start over and forget the game; alice keeps inviting.
			lobby.Server.Dispose();
			lobby.Server = GameProcess.Server(lobby.Port, lobby.Broadcast);

			Accept(bob, "alice");
			lobby.Server.WaitFor("Refused /services/getGameState: Unknown game.");
			// One wait a second of game time, then back.
			for (int i = 0; i < 29; i++) {
				bob.WaitFor("Wait for HasState and seq id");
			}
			Only(bob, "NewGameJoinGameParent");
		}
	}

	[Fact]
	public void Job13_WaitingRoomChatsAndStarts() {
		using (Lobby lobby = new Lobby()) {
			GameProcess alice = lobby.Player("alice");
			GameProcess bob = lobby.Player("bob", "");
			Invite(alice, "bob", "bob");
			Accept(bob, "alice");
			string screen = Only(alice, "WaitingRoomParent", Seat("bob", "Ready"));
			Assert.Contains(Seat("alice", "Ready"), screen);
			Assert.Contains(" btnWaitingRoomDeleteSlot02 btnWaitingRoomAddSlot03 btnWaitingRoomAddSlot04 btnWaitingRoomStart ", screen);
			screen = Only(bob, "WaitingRoomParent", Seat("bob", "Ready"));
			Assert.Contains(Seat("alice", "Ready"), screen);
			Assert.DoesNotContain("btnWaitingRoomStart", screen);
			Assert.DoesNotContain("btnWaitingRoomDelete", screen);

			// alice types in the field (editor), bob on the device keyboard; five lines are kept.
			for (int i = 1; i <= 5; i++) {
				alice.Send("type line " + i);
				alice.Send("click btnWaitingRoomChatSend");
			}
			Assert.Contains("\"[alice]: line 5\" (MaterialHighlight)", alice.WaitForScreen("[alice]: line 5"));
			bob.Send("click BtnChatInputField");
			bob.Send("type " + new string('x', 50) + "yyyyyzzzzz");
			string line = "\"[bob]: " + new string('x', 50) + "yyyyy...\"";
			screen = bob.WaitForScreen(line);
			Assert.Contains(line + " (MaterialHighlight)", screen);
			Assert.Contains("\"[alice]: line 2\"\n", screen);
			Assert.DoesNotContain("line 1", screen);
			screen = alice.WaitForScreen(line);
			Assert.Contains(line + "\n", screen);
			Assert.DoesNotContain("line 1", screen);

			alice.Send("click btnWaitingRoomStart");
			alice.WaitForScreen("[scene] Main");
			bob.WaitForScreen("[scene] Main");
		}
	}

	[Fact]
	public void WaitingRoomStartNeedsAllReadyAndSeatsEmptyOnLeaveAndDelete() {
		using (Lobby lobby = new Lobby()) {
			GameProcess alice = lobby.Player("alice");
			GameProcess bob = lobby.Player("bob");
			Invite(alice, "bob", "bob");
			alice.Send("click btnWaitingRoomStart");
			Assert.Contains("\"Not Ready\"\n  \"Waiting for players\\nto join\"", Only(alice, "AlertboxParent"));
			alice.Send("click AlertWindowBtnOK");
			Only(alice, "WaitingRoomParent");

			// Leave frees the seat.
			Accept(bob, "alice");
			Only(bob, "WaitingRoomParent", Seat("bob", "Ready"));
			Only(alice, "WaitingRoomParent", Seat("bob", "Ready"));
			bob.Send("click btnWaitingRoomLeave");
			Only(bob, "TitleScreenParent");
			Only(alice, "WaitingRoomParent", Seat("alice", "Ready") + "\n  \"[Empty]\"\n  \"[Empty]\"\n  \"[Empty]\"");
			alice.Send("click btnWaitingRoomStart");
			Assert.Contains("\"Need more players\"", Only(alice, "AlertboxParent"));
			alice.Send("click AlertWindowBtnOK");
			Only(alice, "WaitingRoomParent");

			// Add seats bob again; delete sends him back to the title.
			alice.Send("click btnWaitingRoomAddSlot02");
			Only(alice, "SearchUserParent");
			Search(alice, ""); // the field still holds "bob"
			alice.Send("click bob");
			Only(alice, "WaitingRoomParent", Seat("bob", "Not Ready"));
			Accept(bob, "alice");
			Only(bob, "WaitingRoomParent", Seat("bob", "Ready"));
			Only(alice, "WaitingRoomParent", Seat("bob", "Ready"));
			alice.Send("click btnWaitingRoomDeleteSlot02");
			Only(bob, "TitleScreenParent");
			Only(alice, "WaitingRoomParent", Seat("alice", "Ready") + "\n  \"[Empty]\"\n  \"[Empty]\"\n  \"[Empty]\"");
			// No longer invited: the game leaves bob's list.
			bob.Send("click btnPlay");
			Only(bob, "NewGameJoinGameParent");
			Gone(bob, "alice has invited you to a match");
		}
	}
}
