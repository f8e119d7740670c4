/*
 * When the rematch flag is set at scene start, waits 0.3s, clears the flag and swaps the title
 * screen for the waiting room.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_TitleScreenRematch : MonoBehaviour {

	// Use this for initialization
	IEnumerator Start () 
	{
		if(GameState.IsTitleScreenRematch)
		{
			yield return new WaitForSeconds(0.3f);
			GameState.IsTitleScreenRematch = false;
			GUI_TitleScreenController.Instance.HideScreenForward(GUI_TitleScreenController.Instance.TitleScreenParent);
			GUI_TitleScreenController.Instance.ShowScreenForward(GUI_TitleScreenController.Instance.WaitingRoomParent);
			yield return new WaitForSeconds(0.3f);
		}

	}
}
