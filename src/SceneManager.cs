using UnityEngine;

/// <summary>
/// Loads the game's scenes by name, in the background when asked.
/// </summary>
public static class SceneManager {
	public static void LoadTitle(bool async) {
		Load("Title", async);
	}

	public static void LoadMain(bool async) {
		Load("Main", async);
	}

	public static void LoadReconnect(bool async) {
		Load("Reconnect", async);
	}

	/// <summary>
	/// Starts the game over at the title, as after a logout.
	/// </summary>
	public static void LoadRestart(bool async) {
		Load("Title", async);
	}

	private static void Load(string level, bool async) {
		Debug.Log("Loading " + level);
		if (async) {
			Application.LoadLevelAsync(level);
		} else {
			Application.LoadLevel(level);
		}
	}
}
