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
	public void Job18_ServerStopsThenComesBack_ReconnectSceneThenTitle() {
		int port = GameProcess.FreePort(), broadcastPort = GameProcess.FreePort();
		string name = "conn" + Guid.NewGuid().ToString("N").Substring(0, 6);
		GameProcess server = GameProcess.Server(port, broadcastPort);
		using GameProcess player = GameProcess.Player(GameProcess.NewDevice(), port, broadcastPort, "--editor --time-scale 6");
		try {
			player.Register(name);
			// Longer than the 25 s the link may go unanswered: the heartbeat keeps it.
			player.Send("wait 45");
			string screen = player.Show();
			Assert.Contains("[screen] TitleScreenParent", screen);
			Assert.DoesNotContain("Loading Reconnect", screen);

			server.Dispose();
			player.WaitFor("Broadcast link down");
			player.WaitFor("Loading Reconnect");
			Assert.Contains("[scene] Reconnect", player.Show());

			server = GameProcess.Server(port, broadcastPort);
			player.WaitFor("Loading Title");
			player.WaitForScreen("Username: " + name);
		} finally {
			server.Dispose();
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
			GameObject global = GameObject.Find("/GlobalScripts");

			// Orientation: a small screen does not turn to the right; a large one does, and back.
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Input.deviceOrientation = DeviceOrientation.LandscapeRight;
			Run(0.3f);
			Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
			Screen.width = 1024;
			Screen.height = 768;
			Run(0.3f);
			Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
			Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
			Run(0.3f);
			Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);

			// Cracks: hidden, shown by the first hit, then worse on hits 2, 3 and 5.
			Renderer plane = GUI_TableCracks.Instance.CrackPlane.renderer;
			Assert.Equal(0f, plane.material.color.a);
			List<string> textures = new List<string>();
			for (int hit = 1; hit <= 5; hit++) {
				GUI_TableCracks.Instance.AddTableDamage();
				Run(0.3f);
				Assert.Equal(0.9f, plane.material.color.a);
				textures.Add(plane.material.mainTexture == null ? "" : plane.material.mainTexture.name);
			}
			Assert.Equal(new[] { "", "Cracks02", "Cracks03", "Cracks03", "Cracks04" }, textures);

			// The arrow's mesh steps through the 14 cells of its sheet, 8 to a row.
			GameObject arrow = (GameObject)UnityEngine.Object.Instantiate(global.GetComponent<GUI_TableController>().PlayerArrow, Vector3.zero, Quaternion.identity);
			Mesh mesh = arrow.GetComponent<MeshFilter>().mesh;
			List<Vector2> cells = new List<Vector2>(), sheet = new List<Vector2>();
			for (int i = 0; i < 14; i++) {
				sheet.Add(new Vector2(i % 8 * 0.125f, i / 8 * 0.125f));
			}
			float end = Time.time + 10;
			while (cells.Count < 14 && Time.time < end) {
				Run(0);
				if (mesh.uv.Length == 4 && (cells.Count == 0 || !cells[cells.Count - 1].Equals(mesh.uv[0]))) {
					cells.Add(mesh.uv[0]);
				}
			}
			Assert.Equal(sheet, cells);

			// Coins stay three seconds, fade and go.
			GUI_TableWin.Instance.ShowCoinOne(0);
			Run(1);
			GameObject coin = Engine.Roots.Find(g => g.name == "CoinOne(Clone)");
			Renderer coinRenderer = coin.renderer;
			Assert.Equal(1f, coinRenderer.material.color.a);
			Run(3.5f);
			Assert.True(coin == null);
			Assert.Equal(0f, coinRenderer.material.color.a);

			Load("Title");
			// The invite popup waits raised, slides down to show and up to hide.
			Transform pop = GUI_TitleInvitePopController.Instance.InvitePopChild.transform;
			Assert.Equal(7f, pop.localPosition.y);
			GUI_TitleInvitePopController.Instance.ShowInvite();
			Run(0.3f);
			Assert.Equal(0f, pop.localPosition.y);
			GUI_TitleInvitePopController.Instance.HideInvite();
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
			Input.deviceOrientation = DeviceOrientation.Unknown;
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
