using UnityEngine;
using System.Collections;

/// <summary>
/// Where the match of the Main scene stands: Start while it is on, Rematch once it is over, else None.
/// </summary>
public enum GameStateTypes { None, Start, Rematch }

public class GameState : MonoBehaviour {
	// Tells the next title scene to go straight back to the waiting room.
	public static bool IsTitleScreenRematch = false;

	private static GameState instance;
	public static GameState Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("/GlobalScripts").GetComponent<GameState>();
			}
			return instance;
		}
	}

	// Once over, the match of this scene stays over, even when a new match starts meanwhile.
	private bool isOver;

	public GameStateTypes Current {
		get {
			if (isOver) {
				return GameStateTypes.Rematch;
			}
			if (CurrentNetworkGameState.HasState && CurrentNetworkGameState.State.IsStarted) {
				if (CurrentNetworkGameState.IsMatchOver()) {
					isOver = true;
					Debug.Log("Match is over");
					return GameStateTypes.Rematch;
				}
				return GameStateTypes.Start;
			}
			return GameStateTypes.None;
		}
	}

	public IEnumerator WaitFor(GameStateTypes type) {
		while (Current != type) {
			yield return null;
		}
	}
}
