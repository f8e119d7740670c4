/*
 * Awards finishing-place coins. Every half second, once a started game state exists, it takes the
 * next new entry in the finished-player list and spawns a coin prefab at that player's seat. For
 * the local player it also records win achievements and sends them to the server, then it sends
 * the players' coins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_TableWin : MonoBehaviour {
	
	public GameObject CoinThree;
	public GameObject CoinTwo;
	public GameObject CoinOne;
	
	public static GUI_TableWin Instance;
	
    private void Awake() {
        Instance = GameObject.Find("GlobalScripts").GetComponent<GUI_TableWin>();
    }

    private IEnumerator Start () {
		
        // Number of finishers already handled; it advances by one per pass, so two players
        // finishing together are shown half a second apart.
        int prevWinCount = 0;
		
		while (true) {
			
			yield return new WaitForSeconds(0.5f);
			
			if (CurrentNetworkGameState.HasState && CurrentNetworkGameState.State.IsStarted) {
				
				List<long> wonPlayers = CurrentNetworkGameState.State.WonPlayerIds;
				
				if ( wonPlayers.Count > prevWinCount ) {
					
					prevWinCount++;
					
					int place = prevWinCount;
					long id = wonPlayers[prevWinCount-1];
					int seat = CurrentNetworkGameState.GetRelativeSeatIndexById(id);
					
					int players = CurrentNetworkGameState.State.PlayerIds.Count;
						
					// With 4 players, first place gets 4-1=3, second 2, third 1 and last 0; with 3
					// players the winner gets 2. A result of 0 matches no case, so no coin or
					// achievement is given, though coins are still sent.
					int coins = players - place;  // first place gets 3 on a 4 player game.
					
					switch (coins) {
						
						case 3:
							
							// The number of wins added equals the coin count; the untouchable
							// achievement also requires zero local passes.
							if ( id == VALRIVIAAccountSettings.Id ) {
							
								// Award quicky achievments here. first place, and both will be awarded at the same time.
								AchievementsManager.AddWin();
								AchievementsManager.AddWin();
								AchievementsManager.AddWin();

								AchievementsManager.Instance.SendToServer();

								if ( CurrentNetworkGameState.State.LocalPasses == 0 ) {
									AchievementsManager.AddUntouchable();
								}
								
							}

							ShowCoinThree(seat);
							// After a three-coin award only, this extra wait delays the next pass.
							yield return new WaitForSeconds(0.5f);
						
							break;
						
						
						case 2:

							if ( id == VALRIVIAAccountSettings.Id ) {
							
								AchievementsManager.AddWin();
								AchievementsManager.AddWin();

								AchievementsManager.Instance.SendToServer();
							}
							
							ShowCoinTwo(seat);                          
							break;
						
						
						case 1:
							
							if ( id == VALRIVIAAccountSettings.Id ) {
							
								AchievementsManager.AddWin();
								AchievementsManager.Instance.SendToServer();
							}
							
							ShowCoinOne(seat);
							break;
					}
					
					CurrentNetworkGameState.SendPlayerCoins();
				}
			}
		}
	}
	
	public void ShowCoinOne(int seatPosition){
		ShowCoins(seatPosition, CoinOne);
	}
	
	public void ShowCoinTwo(int seatPosition){
		ShowCoins(seatPosition, CoinTwo);
	}
	
	public void ShowCoinThree(int seatPosition){
		ShowCoins(seatPosition, CoinThree);
	}
	
	
	
	/// <summary>
	/// Spawns the prefab at a fixed world position for each local seat; a seat outside 0 to 3
	/// spawns nothing.
	/// </summary>
	private void ShowCoins(int seatPosition, GameObject coins){
		switch (seatPosition) {
		case 0:
			Instantiate(coins, new Vector3((float)0.06266156,(float)-.4725227,(float)1.542775),Quaternion.identity);
			break;
		case 1:
			Instantiate(coins, new Vector3((float)-5.02476,(float)1.146501,(float)3.094647),Quaternion.identity);
			break;
		case 2:
			Instantiate(coins, new Vector3((float)0.2957267,(float)3.915891,(float)3.094647),Quaternion.identity);
			break;
		case 3:
			Instantiate(coins, new Vector3((float)5.399416,(float)2.340356,(float)3.094647),Quaternion.identity);
			break;
		}
	}
}
