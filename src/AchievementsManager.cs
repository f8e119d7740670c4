/*
 * Keeps the player's win, loss and achievement counters in one static string-to-int map, loads
 * that map from the account service at startup, and unlocks achievements as game results come in.
 * Start waits for account settings, then retries the download every three seconds until one
 * succeeds, and it replaces the local map only when the server's sequenceId is higher. AddWin and
 * AddLoss feed the streak counter and AddGamePlayCount, which call the unlock methods at fixed
 * thresholds. Each unlock records its key once, bumps AchievementCount and shows a popup through
 * the scene instance. SendToServer bumps sequenceId and uploads the whole map as JSON.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementsManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake from the component on /GlobalScripts. The static unlock methods go through it
	/// to start the popup coroutine, so they throw if called before Awake has run.
	/// </summary>
	public static AchievementsManager Instance;
	public Transform AchievementWindow;
	public TextMesh Message;
	
	/// <summary>
	/// Becomes true only after a successful download; while it stays false, the retry loop in Start
	/// keeps running.
	/// </summary>
	public static bool IsLoaded = false;
	/// <summary>
	/// Static, so every instance and all the static methods share one map. Keys are counter names
	/// and achievement ids, and a value of 1 marks an unlocked achievement.
	/// </summary>
	private static Dictionary<string, int> PlayerAchievements = new Dictionary<string, int> ();
	
	void Awake() {
		// SINGLETON
		Instance = GameObject.Find ("/GlobalScripts").GetComponent<AchievementsManager>();
	}

	/// <summary>
	/// Returns the stored "Wins" count, or 0 before any win is recorded or loaded.
	/// </summary>
	public static int GetCoins() {
		if(PlayerAchievements.ContainsKey ("Wins")) {
			return PlayerAchievements["Wins"];
		}
		return 0;
	}
	
	// Use this for initialization
	IEnumerator Start () {
		// Wait until account settings are loaded
		while(!VALRIVIAAccountSettings.IsLoaded) {
			yield return new WaitForSeconds(1.0f);
		}
		
		
		while(!AchievementsManager.IsLoaded) {
			// Reinitialize PlayerAchievements
			if (!PlayerAchievements.ContainsKey ("sequenceId")) {
				// Seeds sequenceId with 0 so that the comparison below and SendToServer's
				// increment have a key to read. An existing value is kept across retries.
				PlayerAchievements["sequenceId"] = 0;
			}
				
			VALRIVIAGetAccountGameData getAccountGameData = new VALRIVIAGetAccountGameData();
		    yield return StartCoroutine(getAccountGameData.Process());
		
		    try {
		        if (getAccountGameData.Success) {
		            if (getAccountGameData.HasGameData) {
		                Dictionary<string, int> newPlayerAchievements = new Pson().Decode(getAccountGameData.GameDataJson).GetDictionary<string, int>();
						// Server data replaces local data only when its sequenceId is newer. For
						// example, local 3 and server 5 takes the server copy, while local 5 and
						// server 5 keeps the local counts. A decoded map without sequenceId throws
						// here; the catch logs it and the loop tries again.
						if (PlayerAchievements["sequenceId"] < newPlayerAchievements["sequenceId"]) {
							PlayerAchievements = newPlayerAchievements;
						}
		            }
		
		            // Set even when the account has no saved data, so a new account starts from
		            // the seeded map.
		            AchievementsManager.IsLoaded = true;
		        } else {
		            Debug.Log("getAccountGameData failed with " + getAccountGameData.Message);
		        }
		    } catch (System.Exception ex) {
		        Debug.LogWarning(ex.ToString());
		    }
		    // Pause between attempts; after a success the while condition ends the loop.
		    yield return new WaitForSeconds(3.0f);
		}
	}
	
	/// <summary>
	/// Snaps the window invisible at local z 4 and waits a second. It then fades in and slides to z
	/// 0 over 0.2 s, holds for four seconds, and fades and slides back out.
	/// </summary>
	IEnumerator ShowWindowSequence(string achievementMessage) {
		Message.text = achievementMessage;
		iTween.FadeTo(AchievementWindow.gameObject, iTween.Hash("alpha", 0f, "time", 0f));
		iTween.MoveTo(AchievementWindow.gameObject, iTween.Hash("islocal", true, "z", 4, "time", 0f));
		yield return new WaitForSeconds(1.0f);
		iTween.FadeTo(AchievementWindow.gameObject, iTween.Hash("alpha", 1f, "time", 0.2f));
		iTween.MoveTo(AchievementWindow.gameObject, iTween.Hash("islocal", true, "z", 0, "time", 0.2f));
		yield return new WaitForSeconds(4.0f);
		iTween.FadeTo(AchievementWindow.gameObject, iTween.Hash("alpha", 0f, "time", 0.2f));
		iTween.MoveTo(AchievementWindow.gameObject, iTween.Hash("islocal", true, "z", 4, "time", 0.2f));
	}
	
	/// <summary>
	/// Wraps the coroutine so static callers can start it through Instance, because StartCoroutine
	/// needs a component.
	/// </summary>
	void ShowWindow(string achievementMessage) {
		StartCoroutine(ShowWindowSequence(achievementMessage));
	}
	
	/// <summary>
	/// Counts a win and advances the streak. The first recorded streak starts at 1 without a
	/// threshold check. Later wins unlock Hi5, Hi10 or Hi30 when the streak reaches exactly 5, 10
	/// or 30.
	/// </summary>
	public static void AddWin() {
		if (PlayerAchievements.ContainsKey("Wins")) {
			PlayerAchievements["Wins"]++;
		}
		else {
			PlayerAchievements.Add ("Wins", 1);
		}
		
		if (PlayerAchievements.ContainsKey("ConsecutiveWins")) {
			// Consecutive Wins - Hi5
			PlayerAchievements["ConsecutiveWins"]++;
			if (PlayerAchievements["ConsecutiveWins"] == 5) {
				AddHi5();
			}
			else if (PlayerAchievements["ConsecutiveWins"] == 10) {
				AddHi10();
			}
			else if (PlayerAchievements["ConsecutiveWins"] == 30) {
				AddHi30();
			}
		}
		else {
			PlayerAchievements.Add ("ConsecutiveWins", 1);
		}
		
		AddGamePlayCount();
	}
	
	/// <summary>
	/// Counts a loss and resets an existing streak to 0, so the next win brings it to 1.
	/// </summary>
	public static void AddLoss() {
		if (PlayerAchievements.ContainsKey("Losses")) {
			PlayerAchievements["Losses"]++;
		}
		else {
			PlayerAchievements.Add ("Losses", 1);
			Debug.Log ("Loss added");
		}
		
		if (PlayerAchievements.ContainsKey("ConsecutiveWins")) {
			PlayerAchievements["ConsecutiveWins"] = 0;
		}
		
		AddGamePlayCount();
	}
	
	/// <summary>
	/// The 51st game raises TotalGames to 51, which is above 50. Every game from then on calls
	/// AddTienLenAddict, whose key check makes the repeat calls do nothing.
	/// </summary>
	public static void AddGamePlayCount() {
		// TienLenAddict - Play more than 50 games
		if (PlayerAchievements.ContainsKey("TotalGames")) {
			PlayerAchievements["TotalGames"]++;
			if (PlayerAchievements["TotalGames"] > 50) {
				AddTienLenAddict();
			}
		}
		else {
			PlayerAchievements.Add ("TotalGames", 1);
		}
	}
	
	// 1) Bombs Away
	public static void AddBombsAway() {
		// Every unlock method below follows this pattern. An existing key means the achievement is
		// already unlocked, and nothing happens. Otherwise the key is stored as 1,
		// AchievementCount is bumped, the id is passed on with 100 percent, and the popup is
		// shown.
		if (PlayerAchievements.ContainsKey("TienLen_BombsAway")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_BombsAway", 1);
			AddAchievementCount();
			Debug.Log ("Unlocked Bombs Away");
			
			AddAchievementToGameCenter("TienLen_BombsAway", 100f);
			Instance.ShowWindow("Bombs Away!");
		}
	}
	
	// 2) OMG
	public static void AddOMG() {
		if (PlayerAchievements.ContainsKey("TienLen_OMG")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_OMG", 1);
			AddAchievementCount();
			Debug.Log ("Unlocked OMG");
			
			AddAchievementToGameCenter("TienLen_OMG", 100f);
			Instance.ShowWindow("OMG!");
		}
	}
	
	// 3) Walk in the Park
	public static void AddWalkInThePark() {
		if (PlayerAchievements.ContainsKey("TienLen_WalkInThePark")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_WalkInThePark", 1);
			AddAchievementCount();
			Debug.Log ("Unlocked Walk in The Park");
			
			AddAchievementToGameCenter("TienLen_WalkInThePark", 100f);
			Instance.ShowWindow("Walk In The Park!");
		}
	}
	
	// 4) Show Boating King
	public static void AddShowBoatingKing() {
		if (PlayerAchievements.ContainsKey("TienLen_ShowBoatingKing")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_ShowBoatingKing", 1);
			AddAchievementCount();
			Debug.Log ("Show Boating King unlocked");
			
			AddAchievementToGameCenter("TienLen_ShowBoatingKing", 100f);
			Instance.ShowWindow("Show Boating King!");
		}
	}
	
	// 5) Untouchable
	public static void AddUntouchable() {
		if (PlayerAchievements.ContainsKey("TienLen_Untouchable")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_Untouchable", 1);
			AddAchievementCount();
			Debug.Log ("Untouchable Unlocked");
			
			AddAchievementToGameCenter("TienLen_Untouchable", 100f);
			Instance.ShowWindow("Untouchable!");
		}
	}
	
	// 6) Hi5
	public static void AddHi5() {
		if (PlayerAchievements.ContainsKey("TienLen_Hi5")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_Hi5", 1);
			AddAchievementCount();
			Debug.Log ("Unlocked Hi5");
			
			AddAchievementToGameCenter("TienLen_Hi5", 100f);
			Instance.ShowWindow("Hi5!");
		}
	}
		
	// 7) Hi10
	public static void AddHi10() {
		if (PlayerAchievements.ContainsKey("TienLen_Hi10")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_Hi10", 1);
			AddAchievementCount();
			Debug.Log ("Unlocked Hi10");
			
			AddAchievementToGameCenter("TienLen_Hi10", 100f);
			Instance.ShowWindow("Hi10!");
		}
	}
	
	// 8) Hi30
	public static void AddHi30() {
		if (PlayerAchievements.ContainsKey("TienLen_Hi30")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_Hi30", 1);
			AddAchievementCount();
			Debug.Log ("Hi30 unlocked");
			
			AddAchievementToGameCenter("TienLen_Hi30", 100f);
			Instance.ShowWindow("Hi30!");
		}
	}
	
	// Tien Len Addict - Play more than 50 games of Tien Len
	public static void AddTienLenAddict() {
		if (PlayerAchievements.ContainsKey("TienLen_TienLenAddict")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_TienLenAddict", 1);
			AddAchievementCount();
			Debug.Log ("Tien Len Addict Unlocked");
			
			AddAchievementToGameCenter("TienLen_TienLenAddict", 100f);
			Instance.ShowWindow("Tien Len Addict!");
		}
	}
	
	/// <summary>
	/// The first unlock creates the counter at 1. The tenth distinct unlock raises it to 10 and
	/// triggers AddTienLenMaster.
	/// </summary>
	public static void AddAchievementCount() {
		if (PlayerAchievements.ContainsKey("AchievementCount")) {
			PlayerAchievements["AchievementCount"]++;
			if (PlayerAchievements["AchievementCount"] == 10) {
				AddTienLenMaster();
			}
		}
		else {
			PlayerAchievements.Add ("AchievementCount", 1);
		}
		Debug.Log ("AchievementCount Added");
	}
	
	/// <summary>
	/// Does not call AddAchievementCount, so this achievement does not count toward its own total.
	/// </summary>
	public static void AddTienLenMaster() {
		if (PlayerAchievements.ContainsKey("TienLen_TienLenMaster")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_TienLenMaster", 1);
			Debug.Log ("Tien Len Master unlocked");
			
			AddAchievementToGameCenter("TienLen_TienLenMaster", 100f);
			Instance.ShowWindow("Tien Len Master!");
		}
	}
	
	// FoulMouth
	public static void AddFoulMouth() {
		if (PlayerAchievements.ContainsKey("TienLen_FoulMouth")) {
			
		}
		else {
			PlayerAchievements.Add ("TienLen_FoulMouth", 1);
			AddAchievementCount();
			Debug.Log ("Foul Mouth unlocked");
			
			AddAchievementToGameCenter("TienLen_FoulMouth", 100f);
			Instance.ShowWindow("Foul Mouth!");
		}
	}

	public static void AddAchievementToGameCenter(string stringID, float percentCompleted) {
		if (!Application.isEditor) {
		}
	}
	
	/// <summary>
	/// Requires the sequenceId key, which Start seeds. Incrementing it before the upload makes the
	/// saved copy newer than the local value the next Start compares against. Values are copied
	/// into an object-valued map for Pson to encode, and the upload coroutine is started without
	/// waiting for it.
	/// </summary>
	public void SendToServer() {
		PlayerAchievements["sequenceId"]++;
		Dictionary<string, object> tempPlayerAchievements = new Dictionary<string, object>();
		foreach (KeyValuePair<string, int> entry in PlayerAchievements) {
			tempPlayerAchievements[entry.Key] = entry.Value;
		}
		
		string myGameDataJson = new Pson().Encode(tempPlayerAchievements);
		
		VALRIVIASetAccountGameData setAccountGameData = new VALRIVIASetAccountGameData();
        StartCoroutine(setAccountGameData.Process(myGameDataJson));
		if (!Application.isEditor) {
		}
	}
}
