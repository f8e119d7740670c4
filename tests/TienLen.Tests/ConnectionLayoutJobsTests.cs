using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 18 (losing and regaining the connection) and 19 (layout and effects).
/// </summary>
public class ConnectionLayoutJobsTests {
	[Fact]
	public void Job18_ServerStopsAtTheTableThenComesBack_ReconnectSceneThenTitle() {
		using (MatchJobsTests.Match m = new MatchJobsTests.Match()) {
			// Each of bob's frames is longer than the table's 0.1 s loops, so they all run in the frame
			// that drops the link.
			m.NewBob("--time-scale 6").Register("bob");
			m.ToTable();
			// Longer than the 25 s the link may go unanswered: the heartbeat keeps it.
			m.Ann.Send("wait 45");
			Assert.Contains("[scene] Main", m.Ann.Show());
			Assert.False(m.Ann.Printed("Loading Reconnect"));

			m.Server.Dispose();
			foreach (GameProcess player in new[] { m.Ann, m.Bob }) {
				player.WaitFor("Broadcast link down");
				player.WaitFor("Loading Reconnect");
				Assert.Contains("[scene] Reconnect", player.Show());
			}

			using (GameProcess again = GameProcess.Server(m.Port, m.Broadcast)) {
				m.Ann.WaitFor("Loading Title");
				m.Ann.WaitForScreen("Username: ann");
				m.Bob.WaitForScreen("Username: bob");
				m.Bob.Send("wait 1");
				Assert.Contains("[scene] Title", m.Bob.Show());
			}
			// The table's loops ran on until the scene changed, with the match still held.
			Assert.False(m.Ann.Printed("Exception"));
			Assert.False(m.Bob.Printed("Exception"));
		}
	}

	// bob, on a 800x600 device at half speed, holds the four 2s.
	[Fact]
	public void Job19_TheTableShowsTheArrowCracksCoinsAndTurns() {
		using (MatchJobsTests.Match m = new MatchJobsTests.Match()) {
			m.NewBob("--screen 800x600 --time-scale 0.5").Register("bob");
			m.ToTable();
			// The arrow waits 1.5 s, then runs once through the 15 cells of its sheet.
			MatchJobsTests.Until(m.Bob, s => s.Contains("[arrow cell]\n"));
			MatchJobsTests.Until(m.Bob, s => s.Contains("[arrow cell] 14\n"));

			// Only a screen of 1024x768 or more turns to the right.
			m.Ann.Send("tilt LandscapeRight");
			m.Bob.Send("tilt LandscapeRight");
			m.Ann.WaitForScreen("[orientation] LandscapeRight");
			m.Bob.Send("wait 0.5");
			Assert.Contains("[orientation] LandscapeLeft", m.Bob.Show());

			// bob's four 2s slam the table, which cracks, and his coin shows by his seat for 3 s.
			Assert.Contains("[cracks] alpha 0 Cracks01", m.Bob.Show());
			MatchJobsTests.PlayToBobsWin(m.Ann, m.Bob, false);
			m.Bob.WaitForScreen("[cracks] alpha 0.9 Cracks01");
			m.Bob.WaitForScreen("[coins] 1 alpha 1\n");
			m.Bob.WaitForScreen("[coins] 0\n");
		}
	}

	[Fact]
	public void Job19_SmallAndroidScreen_SmallLayoutNoIosButtonsAndAnAd() {
		int port = GameProcess.FreePort(), broadcastPort = GameProcess.FreePort();
		string name = "andr" + Guid.NewGuid().ToString("N").Substring(0, 6);
		using GameProcess server = GameProcess.Server(port, broadcastPort);
		using GameProcess player = GameProcess.Player(GameProcess.NewDevice(), port, broadcastPort, "--screen 960x640 --platform Android");
		player.WaitFor("ChartBoostAndroid init");
		player.WaitFor("ChartBoostAndroid showInterstitial");
		player.Register(name);
		string title = player.Show();
		Assert.Contains("[camera] fov 33.95", title);
		Assert.Contains(" btnPlay btnHowTo btnAbout", title);
		foreach (string hidden in new[] { "btnAchievements", "btnLeaderboard", "btnMoreGames" }) {
			Assert.DoesNotContain(hidden, title);
		}
	}

	/// <summary>
	/// What no command reaches or `show` prints, driven in this process through the game's scripts
	/// in the Player's scenes on a 960x640 screen.
	/// </summary>
	[Fact]
	public void Job19_EffectsInTheScenes() {
		int width = Screen.width, height = Screen.height;
		float timeScale = Time.timeScale;
		Scenes.Register(false);
		// No match held (the rules tests leave theirs): the table waits, and its arrow stays a prefab.
		CurrentNetworkGameState.SetState(null, false);
		Screen.width = 960;
		Screen.height = 640;
		Time.timeScale = 5;
		try {
			Load("Reconnect");
			Assert.Equal(33.95454f, Camera.main.fieldOfView);

			Load("Main");
			Assert.Equal(53.9097f, Camera.main.fieldOfView);

			// Cracks: hidden, shown by the first hit, then worse on hits 2, 3 and 4.
			Renderer plane = GUI_TableCracks.Instance.CrackPlane.renderer;
			Assert.Equal(0f, plane.material.color.a);
			List<string> textures = new List<string>();
			for (int hit = 1; hit <= 5; hit++) {
				GUI_TableCracks.Instance.AddTableDamage();
				Run(0.3f);
				Assert.Equal(0.9f, plane.material.color.a);
				textures.Add(plane.material.mainTexture == null ? "" : plane.material.mainTexture.name);
			}
			Assert.Equal(new[] { "Cracks01", "Cracks02", "Cracks03", "Cracks04", "Cracks04" }, textures);

			// The invite popup sits at its small screen's place under the title, wherever the title
			// stands; it waits raised, slides down to show and up to hide.
			Engine.Frame();
			Engine.LoadScene("Title");
			GUI_TitleInvitePopController invite = GUI_TitleInvitePopController.Instance;
			invite.TitleParent.localPosition = new Vector3(1, 2, 0);
			invite.TitleParent.localScale = new Vector3(2, 2, 2);
			Run(0.2f);
			Assert.Equal(invite.TitleParent, invite.InvitePopParent.transform.parent);
			Assert.Equal(new Vector3(-3.731026f, 3.916535f, 3.305828f), invite.InvitePopParent.transform.localPosition);
			Transform pop = invite.InvitePopChild.transform;
			Assert.Equal(7f, pop.localPosition.y);
			invite.ShowInvite();
			Run(0.3f);
			Assert.Equal(0f, pop.localPosition.y);
			invite.HideInvite();
			Run(0.3f);
			Assert.Equal(20f, pop.localPosition.y);

			// The wait indicator (in Main, where nothing else starts it) turns a cycle each 5 s while
			// it runs (a whole turn negates the rotation's w) and dims the background.
			Load("Main");
			GUI_TitleScreenController title = GUI_TitleScreenController.Instance;
			Transform hearts = title.WaitIndicatorHearts.transform;
			title.WaitIndicatorStart();
			Run(2.5f);
			Assert.Equal(-1f, hearts.localRotation.w, 3);
			Assert.Equal(0.1f, title.Background.renderer.material.color.a);
			Run(5);
			Assert.Equal(1f, hearts.localRotation.w, 3);
			title.WaitIndicatorStop();
			Run(5);
			Assert.Equal(1f, hearts.localRotation.w, 3);
			Assert.Equal(1f, title.Background.renderer.material.color.a);
		} finally {
			Screen.width = width;
			Screen.height = height;
			Time.timeScale = timeScale;
		}
	}

	static void Load(string scene) {
		Engine.Frame();
		Engine.LoadScene(scene);
		Run(0.2f);
	}

	// Frames until that much game time has passed (at least one).
	static void Run(float seconds) {
		float end = Time.time + seconds;
		do {
			Thread.Sleep(5);
			Engine.Frame();
		} while (Time.time < end);
	}
}
