using UnityEngine;

/// <summary>
/// Counts one play each time an object carrying this script starts.
/// </summary>
public class AddPlayCount : MonoBehaviour {
	// Use this for initialization
	void Start () {
        AchievementsManager.AddGamePlayCount();
	}
}
