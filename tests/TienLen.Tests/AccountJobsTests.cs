using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 2-8 run from the Player as a user would: the start-up version check, the welcome, the e-mail
/// login, registration, navigation, logout and the title's links.
/// </summary>
public class AccountJobsTests {
	// Follows a link, as a mail reader would.
	static string Get(string link) {
		// Blocks on the request and returns the answer's body as text, which Job4 compares with
		// "Device validated.".
		return GameProcess.Http.GetStringAsync(link).Result;
	}

	[Fact]
	public void Job2_OutdatedBuildStopsAtMajorUpdate() {
		int port = GameProcess.FreePort(), broadcast = GameProcess.FreePort();
		// The third argument raises the required version from its default of 1 to 2, so this
		// Player is expected to count as outdated.
		using (GameProcess server = GameProcess.Server(port, broadcast, 2))
		using (GameProcess player = GameProcess.Player(GameProcess.NewDevice(), port, broadcast)) {
			string screen = player.WaitForScreen("\"Major Update!\"");
			// Show prints on-screen text quoted, with line breaks written as \n, hence the escaped
			// backslashes in the expected strings.
			Assert.Contains("\"You must get the latest\\nfree update from\\nthe App Store to play\"", screen);
			Assert.Contains("\n[buttons]\n", screen);
			player.Send("click AlertWindowBtnOK");
			// The expected answer is that OK is no longer there to touch; after 3 more seconds of
			// game time the alert is still the screen and the login never appears.
			player.WaitFor("AlertWindowBtnOK is not on screen");
			player.Send("wait 3");
			screen = player.Show();
			Assert.Contains("[screen] AlertboxParent", screen);
			Assert.DoesNotContain("LoginScreenParent", screen);
		}
	}

	[Fact]
	public void Job3_WelcomeShowsLoginThenTheSavedAccount() {
		int port = GameProcess.FreePort(), broadcast = GameProcess.FreePort();
		string device = GameProcess.NewDevice();
		using (GameProcess server = GameProcess.Server(port, broadcast)) {
			// Slowed down, so the wait indicator stays long enough to be seen.
			using (GameProcess first = GameProcess.Player(device, port, broadcast, "--time-scale 0.3")) {
				first.WaitForScreen("[screen] WaitIndicatorParent");
				first.WaitForScreen("[screen] LoginScreenParent");
			}
			// Same device string as the first Player, so the account registered here is the one
			// the third Player finds saved.
			using (GameProcess second = GameProcess.Player(device, port, broadcast)) {
				second.Register("welcomed");
			}
			using (GameProcess third = GameProcess.Player(device, port, broadcast)) {
				// WaitForScreen returns the whole dump that held the user name, so the title
				// screen is checked on that same dump.
				Assert.Contains("[screen] TitleScreenParent", third.WaitForScreen("\"Username: welcomed\""));
			}
		}
	}

	[Fact]
	public void Job4_EmailLoginRefusedVerifyThenLogsIn() {
		int port = GameProcess.FreePort(), broadcast = GameProcess.FreePort();
		using (GameProcess server = GameProcess.Server(port, broadcast)) {
			// An unknown e-mail leads to the user-name screen (Register goes through it).
			using (GameProcess first = GameProcess.Player(GameProcess.NewDevice(), port, broadcast, "--editor")) {
				first.Register("known");
			}
			using (GameProcess other = GameProcess.Player(GameProcess.NewDevice(), port, broadcast, "--editor")) {
				other.WaitForScreen("[screen] LoginScreenParent");
				other.Send("click btnLoginConnect");
				Assert.Contains("\"E-mail is empty.\"", other.WaitForScreen("\"Try Again\""));
				other.Send("click AlertWindowBtnOK");
				other.WaitForScreen("[screen] LoginScreenParent");
				other.Send("type known@example.com");
				other.Send("click btnLoginConnect");
				string mail = server.WaitFor("Validation mail to known@example.com: ");
				other.WaitForScreen("\"Verify\"");
				string link = mail.Substring(mail.IndexOf("http", StringComparison.Ordinal));
				// Following the link validates this device, so the second click on Connect logs in
				// instead of asking again.
				Assert.Equal("Device validated.", Get(link));
				other.Send("click AlertWindowBtnOK");
				other.WaitForScreen("[screen] LoginScreenParent");
				// The field still holds the e-mail.
				other.Send("click btnLoginConnect");
				Assert.Contains("[screen] TitleScreenParent", other.WaitForScreen("\"Username: known\""));
			}
		}
	}

	[Fact]
	public void Job5_TakenUserNameTryAgainThenAFreeOneRegisters() {
		int port = GameProcess.FreePort(), broadcast = GameProcess.FreePort();
		using (GameProcess server = GameProcess.Server(port, broadcast))
		using (GameProcess player = GameProcess.Player(GameProcess.NewDevice(), port, broadcast)) {
			// The name "taken" is claimed through the createAccount service from another device
			// before this Player reaches the user-name screen.
			Assert.True(GameProcess.Post(port, "createAccount", "email", "first@example.com", "deviceId", "elsewhere", "userName", "taken").GetProperty("success").GetBoolean());
			player.WaitForScreen("[screen] LoginScreenParent");
			player.Send("type new@example.com");
			player.Send("click btnLoginConnect");
			player.WaitForScreen("[screen] ChooseUserNameParent");
			player.Send("type taken");
			player.Send("click btnUsernameNext");
			Assert.Contains("\"User name is already taken.\"", player.WaitForScreen("\"Try Again\""));
			player.Send("click AlertWindowBtnOK");
			player.WaitForScreen("[screen] ChooseUserNameParent");
			// Typing appends to what the field still holds, so the name sent becomes "taken2",
			// which the next lines wait for.
			player.Send("type 2");
			player.Send("click btnUsernameNext");
			player.WaitFor("loaded: taken2");
			Assert.Contains("[screen] TitleScreenParent", player.WaitForScreen("\"Username: taken2\""));
		}
	}

	[Fact]
	public void Job6_CancelBackAndOkBringTheirScreens() {
		int port = GameProcess.FreePort(), broadcast = GameProcess.FreePort();
		using (GameProcess server = GameProcess.Server(port, broadcast))
		using (GameProcess player = GameProcess.Player(GameProcess.NewDevice(), port, broadcast, "--editor")) {
			player.WaitForScreen("[screen] LoginScreenParent");
			// The e-mail is typed once; only the first step, Connect, needs it, and every later
			// step is a click followed by a wait for the screen it should bring.
			player.Send("type nav@example.com");
			(string click, string screen)[] steps = {
				("btnLoginConnect", "ChooseUserNameParent"), ("btnUsernameCancel", "LoginScreenParent"), ("btnLoginCancel", "TitleScreenParent"),
				("btnAchievements", "AlertboxParent"), ("AlertWindowBtnOK", "TitleScreenParent"),
				("btnPlay", "NewGameJoinGameParent"), ("btnInvitationCancel", "TitleScreenParent"),
				("btnPlay", "NewGameJoinGameParent"), ("btnInvitationCreate", "SearchUserParent"), ("btnSearchBack", "NewGameJoinGameParent"),
			};
			foreach ((string click, string screen) in steps) {
				player.Send("click " + click);
				player.WaitForScreen("[screen] " + screen);
			}
		}
	}

	[Fact]
	public void Job7_LogoutForgetsTheAccountAndDropsTheLink() {
		int port = GameProcess.FreePort(), broadcast = GameProcess.FreePort();
		string device = GameProcess.NewDevice();
		using (GameProcess server = GameProcess.Server(port, broadcast)) {
			using (GameProcess player = GameProcess.Player(device, port, broadcast)) {
				player.Register("leaver");
				// A watcher who has the leaver as a friend sees whether the leaver's account is online.
				string leaver = GameProcess.Post(port, "getAccountByEmail", "email", "leaver@example.com").GetProperty("account").GetProperty("id").ToString();
				string watcher = GameProcess.Post(port, "createAccount", "email", "w@example.com", "deviceId", "w", "userName", "watcher").GetProperty("account").GetProperty("id").ToString();
				GameProcess.Post(port, "addFriend", "accountId", watcher, "friendId", leaver);
				// With onlineOnly set, the leaver is listed while its Player is logged in.
				Assert.Contains("leaver", GameProcess.Post(port, "getFriends", "accountId", watcher, "onlineOnly", "true").GetProperty("friends").ToString());
				player.Send("click btnLogout");
				// The two waits must come in this order: WaitFor only reads lines after its last
				// match, so "Broadcast connected" has to be printed after the disconnect.
				player.WaitFor("Broadcast disconnected");
				player.WaitFor("Broadcast connected");
				player.WaitForScreen("[screen] LoginScreenParent");
				Assert.DoesNotContain("leaver", GameProcess.Post(port, "getFriends", "accountId", watcher, "onlineOnly", "true").GetProperty("friends").ToString());
			}
			using (GameProcess again = GameProcess.Player(device, port, broadcast)) {
				// A fresh Player on the same device finds no saved account after the logout, so
				// the login screen carries no user name.
				Assert.DoesNotContain("Username:", again.WaitForScreen("[screen] LoginScreenParent"));
			}
		}
	}

	[Fact]
	public void Job8_TitleLinksAndGameCenterOnlyInTheEditor() {
		int port = GameProcess.FreePort(), broadcast = GameProcess.FreePort();
		using (GameProcess server = GameProcess.Server(port, broadcast))
		using (GameProcess editor = GameProcess.Player(GameProcess.NewDevice(), port, broadcast, "--editor"))
		using (GameProcess device = GameProcess.Player(GameProcess.NewDevice(), port, broadcast)) {
			foreach (GameProcess player in new[] { editor, device }) {
				player.WaitForScreen("[screen] LoginScreenParent");
				player.Send("click btnLoginCancel");
				player.WaitForScreen("[screen] TitleScreenParent");
			}
			editor.Send("click btnAbout");
			editor.WaitFor("OpenURL http://game.example/about.php");
			editor.Send("click btnHowTo");
			editor.WaitFor("OpenURL http://game.example/instructions.php");
			editor.Send("click btnMoreGames");
			editor.WaitFor("OpenURL itms-apps://itunes.com/apps/examplestudio");
			// The editor shows the Game Center alert for each button; the device gets the same
			// clicks, and its screen is checked only after both.
			foreach (string button in new[] { "btnAchievements", "btnLeaderboard" }) {
				editor.Send("click " + button);
				Assert.Contains("\"You must be signed into\\n Game Center.\"", editor.WaitForScreen("\"Game Center\""));
				editor.Send("click AlertWindowBtnOK");
				editor.WaitForScreen("[screen] TitleScreenParent");
				device.Send("click " + button);
			}
			// One second of game time lets the device handle both clicks before its screen is
			// read.
			device.Send("wait 1");
			string screen = device.Show();
			Assert.Contains("[screen] TitleScreenParent", screen);
			Assert.DoesNotContain("Game Center", screen);
			// The touches landed.
			foreach (string answer in new[] { "is not on screen", "not found", "has no collider" }) {
				// Printed searches every line the device has written so far, so any of these click
				// answers at any point of its run would fail here.
				Assert.False(device.Printed(answer), answer);
			}
		}
	}

	/// <summary>
	/// No button opens the leaderboard screen (its button asks for Game Center), so its rows are read
	/// in the Player's Title scene, run in this process.
	/// </summary>
	[Fact]
	public void Job8_LeaderboardScreenHoldsTenRows() {
		Scenes.Register(false);
		Engine.Frame();
		Engine.LoadScene("Title");
		Engine.Frame();
		List<string> rows = new List<string>();
		// Each child of ItemsParent is one row; its user-name text already holds the rank, so row
		// 3 reads "3. SamplePlayer 1000".
		foreach (Transform row in GameObject.Find("/GlobalScripts").GetComponent<GUI_LeaderboardController>().ItemsParent) {
			GUI_LeaderboardGroup group = row.GetComponent<GUI_LeaderboardGroup>();
			rows.Add(group.TextUsername.text + " " + group.TextScore.text);
		}
		Assert.Equal(Enumerable.Range(1, 10).Select(i => i + ". SamplePlayer 1000"), rows);
	}

	[Fact]
	public void UnreachableServers_StartGoesOnAndLoginSaysTryAgain() {
		// Both ports are free ones with no server behind them; this "--time-scale 1" comes after
		// the "--time-scale 3" that Player always adds.
		using (GameProcess player = GameProcess.Player(GameProcess.NewDevice(), GameProcess.FreePort(), GameProcess.FreePort(), "--time-scale 1")) {
			player.WaitForScreen("[screen] LoginScreenParent");
			player.Send("type lost@example.com");
			player.Send("click btnLoginConnect");
			// With no server to answer, the login still ends in an alert, "Internet connection
			// problem.", with "Try Again" as its title.
			Assert.Contains("\"Internet connection problem.\"", player.WaitForScreen("\"Try Again\""));
		}
	}
}
