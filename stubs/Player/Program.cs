// Stands in for the Unity player: builds the game's scenes as their scene files would, runs frames
// about 50 times a second, turns typed lines into touches and keys, prints the screen. It does the
// host's part and no more.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

static class Program {
	static readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
	static readonly Stopwatch Clock = Stopwatch.StartNew();
	static double nextFrame;

	static int Main(string[] args) {
		try {
			Options(args);
		} catch (Exception) {
			Console.Error.WriteLine("usage: [--device ID] [--server URL] [--broadcast-port N] [--editor] [--platform IPhonePlayer|Android] " +
				"[--screen 1024x768] [--time-scale N] [--seed N]");
			return 2;
		}
		Thread reader = new Thread(() => {
			string line;
			while ((line = Console.In.ReadLine()) != null) {
				Lines.Enqueue(line);
			}
			Lines.Enqueue(null);
		});
		reader.IsBackground = true;
		reader.Start();

		Scenes.Register(Application.platform == RuntimePlatform.Android);
		Engine.LoadScene("Title");
		while (true) {
			Step();
			while (Lines.TryDequeue(out string line)) {
				if (line == null || line.Trim() == "quit") {
					Console.Out.Flush();
					Environment.Exit(0);
				}
				Run(line);
			}
		}
	}

	// Sets what the host sets: the device, the servers, editor or device, platform, screen, time scale and seed.
	static void Options(string[] args) {
		SystemInfo.deviceUniqueIdentifier = "device-1";
		Screen.width = 1024;
		Screen.height = 768;
		string platform = null;
		for (int i = 0; i < args.Length; i++) {
			string value = i + 1 < args.Length ? args[i + 1] : "";
			switch (args[i]) {
				case "--device": SystemInfo.deviceUniqueIdentifier = value; i++; break;
				case "--server": VALRIVIAConstants.BaseUri = new Uri(value); i++; break;
				case "--broadcast-port": VALRIVIAConstants.BroadcastPort = int.Parse(value); i++; break;
				case "--editor": Application.isEditor = true; break;
				case "--platform": platform = value; i++; break;
				case "--screen":
					string[] size = value.Split('x');
					Screen.width = int.Parse(size[0]);
					Screen.height = int.Parse(size[1]);
					i++;
					break;
				case "--time-scale": Time.timeScale = float.Parse(value, CultureInfo.InvariantCulture); i++; break;
				case "--seed": UnityEngine.Random.InitState(int.Parse(value)); i++; break;
				default: throw new ArgumentException(args[i]);
			}
		}
		// In the editor the platform is the editor's own, unless one is asked for.
		Application.platform = Enum.Parse<RuntimePlatform>(platform ?? (Application.isEditor ? "OSXEditor" : "IPhonePlayer"));
	}

	/// <summary>One frame, then a pause that keeps about 50 frames a second.</summary>
	static void Step() {
		Engine.Frame();
		nextFrame = Math.Max(nextFrame + 20, Clock.Elapsed.TotalMilliseconds - 100);
		int left = (int)(nextFrame - Clock.Elapsed.TotalMilliseconds);
		if (left > 0) {
			Thread.Sleep(left);
		}
	}

	static void Run(string line) {
		string command = line.Trim();
		string arg = "";
		int space = command.IndexOf(' ');
		if (space > 0) {
			arg = command.Substring(space + 1).Trim();
			command = command.Substring(0, space);
		}
		try {
			switch (command) {
				case "": break;
				case "click": Touch("click", arg, 0); break;
				case "drag":
					int last = arg.LastIndexOf(' ');
					Touch("drag", arg.Substring(0, Math.Max(last, 0)), float.Parse(arg.Substring(last + 1), CultureInfo.InvariantCulture));
					break;
				case "type": Engine.Type(line.Substring(line.IndexOf("type") + 4).TrimStart(' ').Replace("\\b", "\b")); break;
				case "wait":
					float end = Time.time + float.Parse(arg, CultureInfo.InvariantCulture);
					while (Time.time < end) {
						Step();
					}
					break;
				case "show": Show(); break;
				// Turns the device, as a hand would: its sensor reads so from then on.
				case "tilt": Input.deviceOrientation = Enum.Parse<DeviceOrientation>(arg); break;
				default: Engine.Log("unknown command: " + command); break;
			}
		} catch (Exception e) {
			Engine.Log(command + ": " + e.Message);
		}
	}

	/// <summary>
	/// A touch on the object, as Unity sends it to the collider under the pointer: press, a frame,
	/// release (click), or press, the pointer moving dx pixels in steps, release (drag).
	/// </summary>
	static void Touch(string verb, string name, float dx) {
		GameObject go = Find(name);
		if (go == null) {
			Engine.Log(verb + ": " + name + " not found");
			return;
		}
		if (go.GetComponent<Collider>() == null) {
			Engine.Log(verb + ": " + name + " has no collider");
			return;
		}
		if (!OnScreen(go)) {
			Engine.Log(verb + ": " + name + " is not on screen");
			return;
		}
		Vector3 start = Camera.main.WorldToScreenPoint(go.transform.position);
		Input.mousePosition = start;
		Engine.Send(go, "OnMouseDown");
		Step();
		if (verb == "drag") {
			for (int i = 1; i <= 20; i++) {
				Input.mousePosition = start + new Vector3(dx * Math.Min(i, 10) / 10f, 0, 0);
				Engine.Send(go, "OnMouseDrag");
				Step();
			}
			Engine.Send(go, "OnMouseUp");
		} else {
			Engine.Send(go, "OnMouseUp");
			Engine.Send(go, "OnMouseUpAsButton");
		}
	}

	static List<GameObject> All() {
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in Engine.Roots.ToList()) {
			Walk(root, all);
		}
		return all;
	}

	static void Walk(GameObject go, List<GameObject> all) {
		all.Add(go);
		foreach (Transform child in go.transform) {
			Walk(child.gameObject, all);
		}
	}

	/// <summary>
	/// By /path, else by name (a copy's too), a touchable one first; else a field of that name on
	/// /GlobalScripts; else the button beside a text that reads so.
	/// </summary>
	static GameObject Find(string name) {
		if (name.StartsWith("/")) {
			return GameObject.Find(name);
		}
		List<GameObject> all = All();
		List<GameObject> named = all.Where(g => g.name == name || g.name == name + "(Clone)").ToList();
		GameObject found = named.FirstOrDefault(Touchable) ?? named.FirstOrDefault();
		if (found != null) {
			return found;
		}
		GameObject global = GameObject.Find("/GlobalScripts");
		foreach (Component c in global != null ? global.GetComponents<Component>() : new Component[0]) {
			object value = c.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance)?.GetValue(c);
			if (value is GameObject || value is Component) {
				return value as GameObject ?? ((Component)value).gameObject;
			}
		}
		foreach (GameObject text in all.Where(g => g.GetComponent<TextMesh>() != null && g.GetComponent<TextMesh>().text == name)) {
			GameObject button = text.transform.parent == null ? null : AllUnder(text.transform.parent.gameObject).FirstOrDefault(Touchable);
			if (button != null) {
				return button;
			}
		}
		return null;
	}

	static List<GameObject> AllUnder(GameObject go) {
		List<GameObject> all = new List<GameObject>();
		Walk(go, all);
		return all;
	}

	static bool Touchable(GameObject go) {
		return go.GetComponent<Collider>() != null && OnScreen(go);
	}

	/// <summary>In front of the camera, inside the screen, and not on a hidden screen.</summary>
	static bool OnScreen(GameObject go) {
		Camera camera = Camera.main;
		if (camera == null || go.transform.position.z <= camera.transform.position.z) {
			return false;
		}
		Vector3 p = camera.WorldToScreenPoint(go.transform.position);
		if (p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height) {
			return false;
		}
		List<GameObject> screens = Scenes.ScreenObjects();
		for (Transform t = go.transform; t != null; t = t.parent) {
			if (screens.Contains(t.gameObject)) {
				return Visible(t.gameObject);
			}
		}
		return true;
	}

	static bool Visible(GameObject screen) {
		float z = screen.transform.localPosition.z;
		return Shown(screen) && z > -1 && z < 1;
	}

	static bool Shown(GameObject go) {
		Renderer r = go.GetComponent<Renderer>();
		return r == null || (r.enabled && r.material.color.a > 0.5f);
	}

	static void Show() {
		try {
			List<GameObject> screens = Scenes.ScreenObjects();
			Engine.Log("[scene] " + Application.loadedLevelName);
			// How much of the scene the view takes in: the small layouts narrow it.
			if (Camera.main != null) {
				Engine.Log("[camera] fov " + Camera.main.fieldOfView.ToString("0.##", CultureInfo.InvariantCulture));
			}
			Engine.Log("[orientation] " + Screen.orientation);
			foreach (GameObject screen in screens.Where(Visible)) {
				Engine.Log("[screen] " + screen.name);
				Texts(screen, null);
			}
			Engine.Log("[other]");
			foreach (GameObject root in Engine.Roots.ToList()) {
				Texts(root, screens);
			}
			// What a finger can touch now (cards are in [hand]).
			Engine.Log("[buttons]" + string.Concat(All().Where(g => !g.name.EndsWith("(Clone)") && Touchable(g)).Select(g => " " + g.name).Distinct()));
			if (Application.loadedLevelName == "Main" && CurrentNetworkGameState.HasState) {
				HashSet<int> selected = new HashSet<int>(GUI_LocalHand.Instance.GetSelectedCards().Select(c => c.Id));
				Engine.Log("[hand]" + string.Concat(CurrentNetworkGameState.GetLocalHand().Cards.Select(c => " " + Scenes.CardName(c) + (selected.Contains(c.Id) ? "*" : ""))));
				List<Card> table = CurrentNetworkGameState.State.TableHand?.Cards;
				Engine.Log("[table]" + (table == null ? "" : string.Concat(table.Select(c => " " + Scenes.CardName(c)))));
				GameObject arrow = All().FirstOrDefault(g => g.name == "PlayerArrow(Clone)");
				if (arrow != null && arrow.transform.parent != null && arrow.transform.parent.GetComponent<TextMesh>() != null) {
					Engine.Log("[arrow] " + arrow.transform.parent.GetComponent<TextMesh>().text);
					// The cell of its sprite sheet the arrow's mesh shows, counted along the rows.
					SpriteAnimator sprite = arrow.GetComponent<SpriteAnimator>();
					Vector2[] uv = arrow.GetComponent<MeshFilter>().mesh.uv;
					int columns = sprite.TextureSize / sprite.SpriteSize;
					Engine.Log("[arrow cell]" + (uv.Length == 4 ? " " + (int)Math.Round(uv.Min(p => p.y) * columns * columns + uv.Min(p => p.x) * columns) : ""));
				}
				List<GameObject> coins = Engine.Roots.Where(g => g.name.StartsWith("Coin") && g.name.EndsWith("(Clone)")).ToList();
				Engine.Log("[coins] " + coins.Count + string.Concat(coins.Select(g => " alpha " + Alpha(g.renderer))));
				Renderer cracks = GUI_TableCracks.Instance.CrackPlane.renderer;
				Engine.Log("[cracks] alpha " + Alpha(cracks) + " " + cracks.material.mainTexture?.name);
				Transform[] backs = GUI_PlayerHands.instance.PlayerCardParents;
				Engine.Log("[backs]" + string.Concat(backs.Select(t => " " + (t == null ? 0 : t.Cast<Transform>().Count()))));
			}
		} finally {
			Engine.Log("[end]");
		}
	}

	static string Alpha(Renderer r) {
		return r.material.color.a.ToString("0.##", CultureInfo.InvariantCulture);
	}

	static void Texts(GameObject go, List<GameObject> skip) {
		if (skip != null && skip.Contains(go)) {
			return;
		}
		TextMesh text = go.GetComponent<TextMesh>();
		if (text != null && !string.IsNullOrEmpty(text.text) && Shown(go)) {
			// A text drawn in a material of its own (a highlight, a colour) names it.
			Renderer r = go.GetComponent<Renderer>();
			string material = r == null ? "" : r.material.name;
			Engine.Log("  \"" + text.text.Replace("\n", "\\n") + "\"" + (material.Length > 0 ? " (" + material + ")" : ""));
		}
		foreach (Transform child in go.transform) {
			Texts(child.gameObject, skip);
		}
	}
}
