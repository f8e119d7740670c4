using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// Jobs 9 and 14-17 run from two Players at one table: ann, the host in the editor, whose seed deals
/// her QH 6S 4D 3S 8H 6D 4S KC KS 8D QS 7D 9C (she leads with the 3 of Spades), and bob on a device,
/// who holds the four 2s (an instant win).
/// </summary>
public class MatchJobsTests {
	internal sealed class Match : IDisposable {
		public readonly int Port = GameProcess.FreePort(), Broadcast = GameProcess.FreePort();
		public readonly GameProcess Server;
		readonly string bobDevice = GameProcess.NewDevice();
		public GameProcess Ann, Bob;

		public Match() {
			Server = GameProcess.Server(Port, Broadcast);
		}

		// A run of bob's device.
		public GameProcess NewBob(string options = "") {
			Bob = GameProcess.Player(bobDevice, Port, Broadcast, options);
			return Bob;
		}

		// From the lobby to the table: ann invites bob, who accepts; she starts once he is Ready.
		public void ToTable() {
			if (Bob == null) {
				NewBob().Register("bob");
			}
			Bob.WaitForScreen("Username: bob");
			Bob.Send("wait 1");
			Ann = GameProcess.Player(GameProcess.NewDevice(), Port, Broadcast, "--editor --seed 97");
			Ann.Register("ann");
			Ann.Send("wait 1");
			Ann.Send("click btnPlay");
			Ann.WaitForScreen("btnInvitationCreate");
			Ann.Send("click btnInvitationCreate");
			Ann.WaitForScreen("[screen] SearchUserParent");
			Ann.Send("type bob");
			Ann.Send("click btnSearchUser");
			Ann.WaitFor("Search success");
			Ann.WaitForScreen("UserNameButton");
			Ann.Send("click bob");
			Bob.WaitForScreen("InvitePopChild");
			Bob.Send("click InvitePopChild");
			Bob.WaitForScreen("AcceptButton");
			Bob.Send("click ann has invited you to a match");
			Until(Ann, s => Seat(s, "bob", "Ready"));
			Ann.Send("click btnWaitingRoomStart");
			// bob's lines after this one are left to read.
			Bob.WaitFor("Loading Main");
			// The cards are dealt one by one; ann waits for the last.
			Ann.WaitForScreen("[backs] 0 13 0 0");
			Ann.Send("wait 0.3");
		}

		public void Dispose() {
			Ann?.Dispose();
			Bob?.Dispose();
			Server.Dispose();
		}
	}

	internal static string Until(GameProcess player, Func<string, bool> ok) {
		DateTime end = DateTime.UtcNow.AddSeconds(60);
		while (true) {
			string screen = player.Show();
			if (ok(screen)) {
				return screen;
			}
			if (DateTime.UtcNow > end) {
				// Fails with the Player's last lines.
				player.WaitFor("Never so:\n" + screen, 0);
			}
			Thread.Sleep(300);
		}
	}

	// The text and the one under it (a seat's name and cash, a waiting room's name and state).
	static bool Seat(string screen, string name, string below) {
		return Regex.IsMatch(screen, "\"" + name + "\"[^\n]*\n  \"" + below + "\"");
	}

	// Touches the cards, none selected before, then Play once they are raised and it shows.
	static void Play(GameProcess player, params string[] cards) {
		foreach (string card in cards) {
			player.Send("click " + card);
		}
		Until(player, s => s.Contains(" BtnPlay") && Regex.Match(s, "\\[hand\\][^\n]*").Value.Count(c => c == '*') == cards.Length
			&& cards.All(card => s.Contains(" " + card + "*")));
		player.Send("click BtnPlay");
	}

	static void Pass(GameProcess player) {
		player.WaitForScreen(" BtnPass");
		player.Send("click BtnPass");
	}

	// ann leads the 3 of Spades, bob beats it with the 4 of Clubs, ann passes, and bob leads the new
	// round with his four 2s: he is out first and ann is added last. With refusals ann first tries
	// what the rules refuse.
	internal static void PlayToBobsWin(GameProcess ann, GameProcess bob, bool refusals) {
		if (refusals) {
			Pass(ann);
			ann.WaitForScreen("\"You must play a hand.\"");
			Play(ann, "3S", "4S");
			ann.WaitForScreen("\"Not a valid hand.\"");
			ann.Send("click 3S");
			ann.Send("click 4S");
			Play(ann, "4S");
			ann.WaitForScreen("\"Your first hand must include your lowest card.\"");
			ann.Send("click 4S");
		}
		Play(ann, "3S");
		bob.WaitForScreen("[table] 3S\n[arrow] bob");
		Play(bob, "4C");
		ann.WaitForScreen("[table] 4C\n[arrow] ann");
		if (refusals) {
			Play(ann, "4S");
			ann.WaitForScreen("\"Your hand must beat the table.\"");
			ann.Send("click 4S");
		}
		Pass(ann);
		bob.WaitForScreen("[table]\n[arrow] bob");
		Play(bob, "2C", "2D", "2H", "2S");
	}

	[Fact]
	public void Job14_TheTableDealsSeatsAndKeepsTheOrderGiven() {
		using (Match m = new Match()) {
			m.ToTable();
			string ann = m.Ann.WaitForScreen("[backs] 0 13 0 0"), bob = m.Bob.WaitForScreen("[backs] 0 13 0 0");
			Assert.Contains("[arrow] ann", bob);
			Assert.Contains("[hand] QH 6S 4D 3S 8H 6D 4S KC KS 8D QS 7D 9C", ann);
			Assert.Contains("[hand] 5H 2C 6H 3D 7S JH 2D 4C 2H 8C JS AC 2S", bob);
			Assert.True(ann.IndexOf("\"ann\"") < ann.IndexOf("\"bob\"") && ann.IndexOf("\"bob\"") < ann.IndexOf("\"Empty Seat\""));
			Assert.True(bob.IndexOf("\"bob\"") < bob.IndexOf("\"ann\"") && bob.IndexOf("\"ann\"") < bob.IndexOf("\"Empty Seat\""));
			Assert.Contains(" BtnPass", ann);
			Assert.DoesNotContain(" BtnPass", bob);

			// A touch selects (Play shows), another unselects; a drag moves the card two places left.
			m.Ann.Send("click 9C");
			Until(m.Ann, s => s.Contains(" 9C*") && s.Contains(" BtnPlay"));
			m.Ann.Send("click 9C");
			Until(m.Ann, s => s.Contains(" 9C\n") && s.Contains(" BtnPass"));
			m.Ann.Send("drag 9C -100");
			m.Ann.WaitForScreen("[hand] QH 6S 4D 3S 8H 6D 4S KC KS 8D 9C QS 7D");

			Play(m.Ann, "3S");
			Assert.Contains(" BtnPass", m.Bob.WaitForScreen("[table] 3S\n[arrow] bob"));
			Play(m.Bob, "4C");
			Assert.Contains("[hand] QH 6S 4D 8H 6D 4S KC KS 8D 9C QS 7D", m.Ann.WaitForScreen("[table] 4C\n[arrow] ann"));
		}
	}

	[Fact]
	public void Job15_HandsArePlayedOrRefusedToTheEndAndARematch() {
		using (Match m = new Match()) {
			m.ToTable();
			PlayToBobsWin(m.Ann, m.Bob, true);
			// Two players: the first place takes one coin.
			foreach (GameProcess player in new[] { m.Ann, m.Bob }) {
				string screen = Until(player, s => s.Contains("\"Match is over!\"") && Seat(s, "bob", "1"));
				Assert.Contains("[table] 2C 2D 2H 2S", screen);
				Assert.True(Seat(screen, "ann", "0"));
				player.Send("click AlertWindowBtnOK");
			}
			foreach (GameProcess player in new[] { m.Ann, m.Bob }) {
				Until(player, s => s.Contains("[screen] WaitingRoomParent") && Seat(s, "ann", "Ready") && Seat(s, "bob", "Ready"));
			}
			m.Ann.Send("click btnWaitingRoomStart");
			m.Bob.WaitFor("Loading Main");
			m.Bob.WaitForScreen("[backs] 0 13 0 0");
		}
	}

	[Fact]
	public void Job9_AchievementsLoadUnlockAndAreSaved() {
		using (Match m = new Match()) {
			m.NewBob().Register("bob");
			m.Bob.Dispose();
			string id = GameProcess.Post(m.Port, "searchAccounts", "userName", "bob").GetProperty("accounts").EnumerateObject().First().Name;
			// Another run stored these: four wins in a row, 50 games, nine achievements.
			GameProcess.Post(m.Port, "setAccountGameData", "id", "com.example.tienlen/" + id,
				"data", "{\"sequenceId\":5,\"Wins\":4,\"ConsecutiveWins\":4,\"TotalGames\":50,\"AchievementCount\":9}");
			m.NewBob();
			m.ToTable();
			// The table start is game 51, Tien Len Addict, whose count of ten gives Tien Len Master.
			m.Bob.WaitFor("Tien Len Master unlocked");
			m.Bob.WaitFor("Tien Len Addict Unlocked");

			PlayToBobsWin(m.Ann, m.Bob, false);
			m.Bob.WaitFor("Unlocked Hi5");
			Until(m.Bob, s => s.Contains("\"Hi5!\""));
			// bob's coins are his wins.
			Until(m.Ann, s => Seat(s, "bob", "5"));
			m.Bob.WaitForScreen("\"Match is over!\"");
			string saved = GameProcess.Post(m.Port, "getAccountGameData", "id", "com.example.tienlen/" + id).GetProperty("data").GetString();
			foreach (string entry in new[] { "sequenceId\":6", "Wins\":5", "TotalGames\":52", "AchievementCount\":11", "TienLen_Hi5\":1" }) {
				Assert.Contains(entry, saved);
			}
		}
	}

	[Fact]
	public void Job16_TableChatFromTheFieldAndTheKeyboard() {
		using (Match m = new Match()) {
			m.ToTable();
			string line = "du ma, a line of table chat longer than forty-seven characters";
			m.Ann.Send("type " + line);
			m.Ann.Send("click BtnChatSend");
			string cut = "\"[ann]: " + line.Substring(0, 47) + "...\"";
			m.Ann.WaitFor("Foul Mouth unlocked");
			Until(m.Ann, s => s.Contains("\"Foul Mouth!\""));
			Assert.Contains(cut + " (MaterialHighlight)", m.Ann.WaitForScreen(cut));
			Assert.DoesNotContain("MaterialHighlight", m.Bob.WaitForScreen(cut));

			m.Bob.Send("click BtnChatInputField");
			m.Bob.Send("type oh shit");
			m.Bob.WaitFor("Foul Mouth unlocked");
			Assert.Contains("\"[bob]: oh shit\" (MaterialHighlight)", m.Bob.WaitForScreen("[bob]: oh shit"));
			for (int i = 3; i <= 5; i++) {
				m.Ann.Send("type line " + i);
				m.Ann.Send("click BtnChatSend");
			}
			// Four lines are kept.
			string screen = m.Bob.WaitForScreen("\"[ann]: line 5\"");
			Assert.DoesNotContain(cut, screen);
			Assert.Contains("\"[bob]: oh shit\" (MaterialHighlight)\n  \"[ann]: line 3\"\n  \"[ann]: line 4\"\n  \"[ann]: line 5\"", screen);
		}
	}

	[Fact]
	public void Job17_QuitAsksThenLeavesAnEmptySeat() {
		using (Match m = new Match()) {
			m.ToTable();
			m.Bob.Send("click BtnMenu");
			string screen = m.Bob.WaitForScreen("[screen] DecisionBoxParent");
			Assert.Contains("\"Quitting\"\n  \"Are you sure?\"\n  \"Yes\"\n  \"No\"", screen);
			m.Bob.Send("click No");
			Until(m.Bob, s => !s.Contains("DecisionBoxParent") && s.Contains("[arrow] ann"));

			m.Bob.Send("click BtnMenu");
			m.Bob.WaitForScreen("[screen] DecisionBoxParent");
			m.Bob.Send("click Yes");
			m.Bob.WaitForScreen("Username: bob");
			// One player left: the match is over.
			screen = Until(m.Ann, s => s.Contains("\"Match is over!\""));
			Assert.Equal(3, Regex.Matches(screen, "\"Empty Seat\"").Count);
		}
	}
}
