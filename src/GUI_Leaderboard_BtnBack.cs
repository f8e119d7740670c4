/*
 * Back on the leaderboard: brings the title screen back and moves the leaderboard out, both in the
 * backward direction.
 */
using UnityEngine;

public class GUI_Leaderboard_BtnBack : PSBase_Button
{	
	protected override void PSOnButtonPressed()
	{
		GUI_TitleScreenController.Instance.ShowScreenBackward(GUI_TitleScreenController.Instance.TitleScreenParent);
		GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.LeaderboardParent);
	}
}
