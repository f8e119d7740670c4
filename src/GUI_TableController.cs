/*
 * Drives the card-table HUD for four seats. Once the game state reaches Start, it maps each player
 * id to a local seat with the local player on seat 0, and fills in names, cash and a thirteen-card
 * hand count. It then runs polling coroutines that keep cash, names, the active-player highlight
 * and the Play/Pass buttons in step with CurrentNetworkGameState. The seat map is read through
 * GetSeatForPlayerId and GetPlayerIdAtSeat, and SelectedPlayer by the table-hand drawing, so both
 * rely on Start having passed its wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_TableController : MonoBehaviour {
	
	public TextMesh StatusText;
	/// <summary>
	/// Indexed by local seat 0 to 3; the setters index these arrays directly, so a seat outside
	/// that range throws.
	/// </summary>
	public TextMesh[] PlayerSeatText = new TextMesh[4];
	public TextMesh[] PlayerSeatCashText = new TextMesh[4];

	public int SelectedPlayer = 0;

	public Material FontMaterialWhite;
	public Material FontMaterialYellow;
	public GameObject PlayerArrow;
	private SpriteAnimator spriteAnimator;

	public Transform BtnMenu;
	public Transform BtnPlay;
	public Transform BtnPass;

	public Transform BtnChatSend;
	public Transform BtnChatInputField;

    // Map player id to seat index (local seat)
	private Dictionary<long, int> PlayerIdSeatMap = new Dictionary<long, int>();
	
	public static GUI_TableController Instance;

    private void Awake() {
        // Every copy of this component sets the shared Instance to the component on the
        // /GlobalScripts object, not to itself.
        Instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_TableController>();
    }

    private IEnumerator Start() {
		BtnMenu.gameObject.AddComponent(typeof(BoxCollider));
		BtnMenu.gameObject.AddComponent(typeof(GUI_btnMenu));
		
		BtnPlay.gameObject.AddComponent(typeof(BoxCollider));
		BtnPlay.gameObject.AddComponent(typeof(GUI_PlayHand));
		
		BtnPass.gameObject.AddComponent(typeof(BoxCollider));
		BtnPass.gameObject.AddComponent(typeof(GUI_btnPass));

		BtnChatSend.gameObject.AddComponent(typeof(BoxCollider));
		BtnChatSend.gameObject.AddComponent(typeof(GUI_btnChatSend));
		
		// In the editor the chat field is shown directly through the input field controller; on
		// devices a tap on the field opens the keyboard instead.
		if ( Application.isEditor ) {
			GUI_InputFieldController.Instance.TableScreenChatInputVisible = true;
			
		} else {
			
			BtnChatInputField.gameObject.AddComponent(typeof(BoxCollider));
			BtnChatInputField.gameObject.AddComponent(typeof(GUI_btnChatInput));
		}

		// Nothing below runs until the game state reaches Start, because the seat loop reads seat
		// ordering and user names from the network state.
		yield return StartCoroutine(GameState.Instance.WaitFor(GameStateTypes.Start));
		   
		// Replaces the prefab reference with a live copy; SetActivePlayer moves this copy, so the
		// active-player loop must start after this line.
		PlayerArrow = (GameObject)Instantiate(PlayerArrow, new Vector3(0,0,0), Quaternion.identity);
		spriteAnimator = PlayerArrow.GetComponent<SpriteAnimator>();
		
		for ( int i = 0; i < 4; i++ ) {
			
			// Seats beyond the player count become Empty Seat; with three players, seat 3 is
			// empty.
			if ( i < CurrentNetworkGameState.State.PlayerSeatOrdering.Count ) {
				
				// Rotates the server seat order so the local player lands on seat 0: with the
				// local player at index 2 of 4, seats 0 to 3 take indices 2, 3, 0 and 1.
				int idx = (CurrentNetworkGameState.GetLocalPlayerSeatIndex() + i) % CurrentNetworkGameState.State.PlayerSeatOrdering.Count;
				long pid = CurrentNetworkGameState.State.PlayerSeatOrdering[idx];
				string userName = CurrentNetworkGameState.State.PlayerUserNameMap[pid];
				
				PlayerIdSeatMap[pid] = i;
				
				SetPlayerName(userName, i);
                SetPlayerCash(string.Empty, i);
		
				GUI_PlayerHands.instance.SetCards(i, 13);
				
				// Play card shuffling sound
				SoundController.Instance.PlayCardShuffle();
				
			} else {
				SetPlayerName("Empty Seat", i);
				SetPlayerCash(string.Empty, i);
			}
			
		}
		
        // Each loop has no exit condition and reads the network state afresh on every pass, at its
        // own interval.
        StartCoroutine(SetActivePlayerLoop());
        StartCoroutine(PlayPassCheck());
		
        StartCoroutine(SetPlayerCoinLoop());
        StartCoroutine(SetPlayerNamesLoop());
        
		//Quit game pop options
        GUI_TitleScreenController.Instance.DecisionBtnOKParent.gameObject.AddComponent(typeof(GUI_btnDecisionQuit));
        // Wires the shared decision popup's OK and Cancel buttons to the quit and cancel handlers
        // and labels them Yes and No.
        GUI_TitleScreenController.Instance.DecisionBtnCancelParent.gameObject.AddComponent(typeof(GUI_btnDecisionCancel));
        GUI_TitleScreenController.Instance.DecisionOkText.text = "Yes";
        GUI_TitleScreenController.Instance.DecisionCancelText.text = "No";
    }
    
    /// <summary>
    /// Linear search of the seat map; returns 0 when no player sits at the seat, as for an Empty
    /// Seat.
    /// </summary>
    public long GetPlayerIdAtSeat(int seat) {
		foreach (KeyValuePair<long, int> entry in PlayerIdSeatMap) {
		    if (entry.Value == seat) {
		    	return entry.Key;
		    }
		}
		return 0;
	}

	public int GetSeatForPlayerId(long id) {
		// Uses the dictionary indexer, so an id not seated in Start throws KeyNotFoundException.
		return PlayerIdSeatMap[id];
	}
		
	private IEnumerator SetPlayerCoinLoop() {
		
		while (true) {
			
			foreach ( long id in CurrentNetworkGameState.State.PlayerIds ) {
				
				// The seat here comes from the network state's relative index, not from the seat
				// map.
				int seat = CurrentNetworkGameState.GetRelativeSeatIndexById(id);
				
				int coins = 0;
				if ( CurrentNetworkGameState.PlayerCoins.ContainsKey(id) ) {
					coins = CurrentNetworkGameState.PlayerCoins[id];
				} 
				
				SetPlayerCash(coins.ToString(), seat);
			}
			
			yield return new WaitForSeconds(1.0f);
		}
	}

	private IEnumerator SetPlayerNamesLoop() {
		
		while (true) {
			
			foreach ( long id in CurrentNetworkGameState.State.PlayerIds ) {
				
				int seat = CurrentNetworkGameState.GetRelativeSeatIndexById(id);
				
				bool isDisconnected = CurrentNetworkGameState.State.DisconnectedPlayerIds.Contains(id);
				
				// The shown text doubles as the flag: a name is rewritten only when the label
				// disagrees with the disconnected set, and a returning player's name is restored
				// from the user name map.
				if ( isDisconnected && (GetPlayerName(seat) != "Empty Seat") ) {
					SetPlayerName("Empty Seat", seat);
				} else if ( !isDisconnected && (GetPlayerName(seat) == "Empty Seat") ) { 
					SetPlayerName(CurrentNetworkGameState.State.PlayerUserNameMap[id], seat);
				}
				
			}

			yield return new WaitForSeconds(1.0f);
		}
	}
	
	private IEnumerator SetActivePlayerLoop() {
		
		int prevSeatIndex = PlayerIdSeatMap[CurrentNetworkGameState.GetCurrentPlayerId()];
		SetActivePlayer(prevSeatIndex);
		
		while (true) {

			yield return new WaitForSeconds(0.5f);

			int currentSeatIndex = PlayerIdSeatMap[CurrentNetworkGameState.GetCurrentPlayerId()];

			// SetActivePlayer runs only when the seat changes, not on every poll.
			if ( prevSeatIndex != currentSeatIndex ) {
				prevSeatIndex = currentSeatIndex;
				SetActivePlayer(prevSeatIndex);
			}

		}
	}
	
	private IEnumerator PlayPassCheck() {
		
		while ( true ) {
			
			List<Card> selectedCards = GUI_LocalHand.Instance.GetSelectedCards();

			// On the local turn exactly one of Play and Pass is shown, chosen by whether any cards
			// are selected; otherwise neither is. A button is hidden by moving it to z -1000, not
			// by disabling it.
			if ( CurrentNetworkGameState.IsLocalPlayerCurrentPlayer ) {
				
				if ( selectedCards.Count > 0 ) {
					BtnPlay.localPosition = new Vector3(0, 0, 0);
					BtnPass.localPosition = new Vector3(0, 0, -1000);
				} else { // Can pass
					BtnPlay.localPosition = new Vector3(0, 0, -1000);
					BtnPass.localPosition = new Vector3(0, 0, 0);
				}
				
			} else { // Not our turn
				BtnPass.localPosition = new Vector3(0, 0, -1000);
				BtnPlay.localPosition = new Vector3(0, 0, -1000);
			}
			
			yield return new WaitForSeconds(0.25f);
		}
	}
	
	public void SetPlayerName(string name, int seat){
		PlayerSeatText[seat].text = name;
	}
	
	private string GetPlayerName(int seat){
		return PlayerSeatText[seat].text;
	}
	
	public void SetPlayerCash(string amount, int seat){
		PlayerSeatCashText[seat].text = amount;
	}
	
	public void SetActivePlayer(int seat){
		
		SelectedPlayer = seat;
		
		for (int i=0; i < PlayerSeatText.Length; i++){
			
			PlayerSeatText[i].gameObject.renderer.material = FontMaterialWhite;
		}
		
		PlayerSeatText[seat].gameObject.renderer.material = FontMaterialYellow;
		
		// Parenting the arrow to the seat label makes the offsets below relative to that label, so
		// each seat needs its own offset; seat 3 also mirrors the sprite.
		PlayerArrow.transform.parent = PlayerSeatText[seat].transform;
		PlayerArrow.transform.localScale = new Vector3(3.431232f,3.431232f,3.431232f);
		
		//Move the arrow depending on the seat the player is in
		if (seat == 3) {
			PlayerArrow.transform.localPosition = new Vector3(3.699011f,-4.5f,0);
			spriteAnimator.FlipHorizontal = true;
		} else if (seat == 0) {
			PlayerArrow.transform.localPosition = new Vector3(-3.34453f,1.477259f,0);
			spriteAnimator.FlipHorizontal = false;
		} else {
			PlayerArrow.transform.localPosition = new Vector3(-3.34453f,-4.5f,0);
			spriteAnimator.FlipHorizontal = false;
		}

	}
	
}
