using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Draws the current table hand each time TableHandId advances, flying the cards in from the seat
/// that threw them.
/// </summary>
public class GUI_TableHand : MonoBehaviour {
	
	//Management Empty
	public GameObject CamView;
	public GameObject TableCardPoint;
	public GameObject TableCardPivot;
	public GameObject CardTrail;
	
	//Cards
	public GameObject[] PlayerCardPivot = new GameObject[4];
	public GameObject[] PlayerCardParent = new GameObject[4];
	
	//Network
	private long prevTableHandId = -1;
	
    private IEnumerator Start() {
		
    	yield return StartCoroutine(GameState.Instance.WaitFor(GameStateTypes.Start));
    	
    	StartCoroutine(DrawLoop());
    }
	

	private IEnumerator DrawLoop() {
		
		while (true) {
			
    	yield return new WaitForSeconds(0.1f);
			
		// A hand is drawn once per TableHandId. A hand whose cards are null is skipped without
		// recording its id, so it is retried on the next poll.
		if (prevTableHandId < CurrentNetworkGameState.State.TableHandId && CurrentNetworkGameState.State.TableHand.Cards != null) { 
					
			Debug.Log("Draw seq: " + CurrentNetworkGameState.State.TableHandId);
			
			prevTableHandId = CurrentNetworkGameState.State.TableHandId;
			// Old cards are cleared first so only the latest hand stays on the table.
			RemoveCardsFromTable();
			
			// This is the fan angle. Card i is turned by spreadRotation - 14i; for example, 3
			// cards give 18.6, 4.6 and -9.4 degrees.
			float spreadRotation = CurrentNetworkGameState.State.TableHand.Cards.Count * 6.2f;
			
			//Slam = nice slam, for more than 3 cards
			if (CurrentNetworkGameState.State.TableHand.Cards.Count > 3) {
				SoundController.Instance.PlayCardSlam();
				GUI_TableCracks.Instance.AddTableDamage();
			}
			//Slam weak = clunk, for 1 to 3 cards
			else if (4 > CurrentNetworkGameState.State.TableHand.Cards.Count && CurrentNetworkGameState.State.TableHand.Cards.Count > 0) {
				SoundController.Instance.PlayCardSlamWeak();
			}
			
			for ( int i = 0; i < CurrentNetworkGameState.State.TableHand.Cards.Count; i++ ) {
				
				Card card = CurrentNetworkGameState.State.TableHand.Cards[i];
				
				// Other players
				if ( GUI_TableController.Instance.SelectedPlayer == 1 || GUI_TableController.Instance.SelectedPlayer == 2 || GUI_TableController.Instance.SelectedPlayer == 3 ) {
					
					GameObject guiCard = (GameObject)Instantiate( GUI_Card.Instance.GetCard(card.Number, card.Suit), new Vector3(0,0,0), Quaternion.identity );
					
					//Reset the player card parent location, used for positioning when cards are dealt
					PlayerCardParent[GUI_TableController.Instance.SelectedPlayer].transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
					
					guiCard.transform.parent = PlayerCardParent[GUI_TableController.Instance.SelectedPlayer].transform;
					guiCard.transform.localRotation = Quaternion.identity;
					// Each card sits 0.9 further along and slightly offset on z so that
					// overlapping cards do not share a depth.
					guiCard.transform.localPosition = new Vector3((i * 0.9f),0,(i * -0.006f));
					
					guiCard.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
					
					// Reset this parent card position so that cards are ALWAYS positioned correctly around our player.
					float playerCardParentX = 0.0f;
				
					if ( GUI_TableController.Instance.SelectedPlayer == 1 ) {
						playerCardParentX = 5.06939f;
					} else if ( GUI_TableController.Instance.SelectedPlayer == 2 ) { 
						playerCardParentX = -0.01820793f;
					} else if ( GUI_TableController.Instance.SelectedPlayer == 3 ) {
						playerCardParentX = -5.025977f;
					}
					
					// Move the players cards back depending on the number of cards played.
					playerCardParentX += (CurrentNetworkGameState.State.TableHand.Cards.Count * -0.4f);
					
					PlayerCardParent[GUI_TableController.Instance.SelectedPlayer].transform.localPosition = new Vector3(playerCardParentX, 
						PlayerCardParent[GUI_TableController.Instance.SelectedPlayer].transform.localPosition.y, 
						PlayerCardParent[GUI_TableController.Instance.SelectedPlayer].transform.localPosition.z);	
					
					GameObject cardTrail = (GameObject)Instantiate(CardTrail, new Vector3(0,0,0), Quaternion.identity);
					cardTrail.transform.parent = guiCard.transform;
					cardTrail.transform.localPosition = new Vector3(0,0,0);
				}
				
				//Local player
				else if ( GUI_TableController.Instance.SelectedPlayer == 0 ) {
				
					// Each local card gets its own pivot, which starts at local z -8 and is
					// tweened to z 0 so the card drops onto the table.
					GameObject cardPivot = (GameObject)Instantiate(TableCardPivot, TableCardPoint.transform.position, Quaternion.identity);
					cardPivot.transform.parent = TableCardPoint.transform;
					cardPivot.transform.localRotation = Quaternion.identity;
					cardPivot.transform.localPosition = new Vector3(cardPivot.transform.localPosition.x, cardPivot.transform.localPosition.y, -8.0f);  // flying point
					
					GameObject guiCard = (GameObject)Instantiate( GUI_Card.Instance.GetCard(card.Number, card.Suit), new Vector3(cardPivot.transform.position.x, cardPivot.transform.position.y, cardPivot.transform.position.z + (i * -0.006f)), Quaternion.identity );
					guiCard.transform.parent = cardPivot.transform;
					guiCard.transform.localRotation = Quaternion.identity;
					
					guiCard.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
					
					// The card sits 3.5 along the pivot's local y, so rotating the pivot swings
					// the card around TableCardPoint.
					guiCard.transform.localPosition = new Vector3(guiCard.transform.localPosition.x, 3.5f, guiCard.transform.localPosition.z);

					cardPivot.transform.Rotate(0.0f, 0.0f, spreadRotation + (i * -14));  // final spot
					
					GameObject cardTrail = (GameObject)Instantiate(CardTrail, new Vector3(0,0,0), Quaternion.identity);
					cardTrail.transform.parent = guiCard.transform;
					cardTrail.transform.localPosition = new Vector3(0,0,0);
				
					iTween.MoveTo(cardPivot, iTween.Hash("isLocal", true, "time" , 0.2f, "z" , 0));  // final height
				
				}
			}

			
				// An empty hand skips the hand-turning and camera shake. Only seats 1 to 3 have
				// their hand pivot turned and their card count refreshed.
				if ( CurrentNetworkGameState.State.TableHand.Cards.Count > 0 ) {
					
					// PrevPlayerId must be in the seat map, or this lookup throws.
					int lastPlayerSeat = GUI_TableController.Instance.GetSeatForPlayerId(CurrentNetworkGameState.State.PrevPlayerId);	
					int cardsLeft = CurrentNetworkGameState.State.PlayerHands[GUI_TableController.Instance.GetPlayerIdAtSeat(lastPlayerSeat)].Cards.Count;
					
					Debug.Log("AAAAAAAAAAA selected player: " + lastPlayerSeat + " cards left: " + cardsLeft);
					Debug.Log(CurrentNetworkGameState.State.ToJson());

					// Rotate the cards for the player playing so that they are ALWAYS face-up in our view.
					if ( lastPlayerSeat == 1) {
						
						//Set back to horizontal
						PlayerCardPivot[lastPlayerSeat].transform.localRotation = Quaternion.Euler(new Vector3(16f,0,90f));
						//Rotate Player 1 (right) cards to face Player 0 (bottom) to god's view
						iTween.RotateAdd(PlayerCardPivot[lastPlayerSeat], iTween.Hash("z",-90,"time",0.2f));
					
						// Current player cards left to show
						GUI_PlayerHands.instance.SetCards(lastPlayerSeat, cardsLeft);
					
					} else if ( lastPlayerSeat == 2 ) {
						
						//Set back to horizontal
						PlayerCardPivot[lastPlayerSeat].transform.localRotation = Quaternion.Euler(new Vector3(90f,0,0));
						//Rotate Player 2 (top) cards to face Player 0 (bottom) to god's view
						iTween.RotateAdd(PlayerCardPivot[lastPlayerSeat], iTween.Hash("x",-74,"time",0.2f));
					
						// Current player cards left to show
						GUI_PlayerHands.instance.SetCards(lastPlayerSeat, cardsLeft);
					
					} else if ( lastPlayerSeat == 3 ) {
						
						//Set back to horizontal
						PlayerCardPivot[lastPlayerSeat].transform.localRotation = Quaternion.Euler(new Vector3(16f,0,-90f));
						//Rotate Player 3 (left) cards to face Player 0 (bottom) to god's view
						iTween.RotateAdd(PlayerCardPivot[lastPlayerSeat], iTween.Hash("z",90,"time",0.2f));
					
						// Current player cards left to show
						GUI_PlayerHands.instance.SetCards(lastPlayerSeat, cardsLeft);
					
					}

					//Shake camera
					iTween.ShakePosition(CamView, iTween.Hash("y",0.2f,"time",0.2f, "delay", 0.15f));
					
				}
			
			}
		}
	}

	/// <summary>
	/// Seat 0 cards live under TableCardPoint, which is why the loop over PlayerCardParent starts
	/// at 1.
	/// </summary>
	private void RemoveCardsFromTable() {
		
		foreach (Transform child in TableCardPoint.transform) {
			Destroy(child.gameObject);
		}
		
		for (int i = 1; i < 4; i++) {
			foreach (Transform child in PlayerCardParent[i].transform) {
				Destroy(child.gameObject);
			}
		}
	}
	
}
