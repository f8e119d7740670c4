/*
 * Drives the title-screen menus by tweening whole screen GameObjects on local z and alpha with
 * iTween. A show fades a screen in and moves it to z 0, and when that move completes, ScreenToGUI
 * turns on the matching flag of the GUI_InputFieldController. A hide fades the screen out while
 * sliding it to z 5 (forward) or -5 (backward), then snaps it to z -20. Shows set CurrentScreen
 * and hides record PreviousScreenForeground or PreviousScreenForegroundForAlertWindow, fields this
 * class only writes. Instance is set in Awake, so it is usable from other scripts' Start onward;
 * the wait indicator spins four objects in a loop while active.
 */
using UnityEngine;

public class GUI_TitleScreenController : MonoBehaviour {
	public static GUI_TitleScreenController Instance;
	//GameObject
	public GameObject Background;
	/// <summary>
	/// The z recorded in Awake, which BackgroundMoveToInitialPosition returns to after forward and
	/// backward steps.
	/// </summary>
	private float BackgroundInitialZPosition;
	public GameObject TitleScreenParent;
	public GameObject LoginScreenParent;
	public GameObject ChooseUserNameParent;
	public GameObject NewGameInviteParent;
	public GameObject WaitingRoomParent;
	public GameObject SearchUserParent;
	public GameObject LeaderboardParent;

	public GameObject CurrentScreen;
	public GameObject PreviousScreenForeground;
	public GameObject PreviousScreenForegroundForAlertWindow;

	public GameObject AlertboxParent;
	public Transform AlertTitleParent;
	public Transform AlertMsgParent;
	public TextMesh AlertTitle;
	public TextMesh AlertMsg;

	public GameObject DecisionBoxParent;
	public Transform DecisionTitleParent;
	public Transform DecisionMsgParent;
	public Transform DecisionBtnOKParent;
	public Transform DecisionBtnCancelParent;
	public TextMesh DecisionTitle;
	public TextMesh DecisionMessage;
	public TextMesh DecisionButtonText;
	public TextMesh DecisionOkText;
	public TextMesh DecisionCancelText;

	public GameObject Table_StatusMessageParent;

	public GameObject WaitIndicatorParent;
	public GameObject WaitIndicatorHearts;
	public GameObject WaitIndicatorSpades;
	public GameObject WaitIndicatorDiamonds;
	public GameObject WaitIndicatorClubs;
	private bool WaitIndicatorActive;
	// A cycle is under way, and its end calls WaitIndicatorAnimate again.
	private bool WaitIndicatorCycling;
	private GUI_InputFieldController GUIInputFieldController;

	private void Awake()
	{
		// Instance is the component found on /GlobalScripts, not necessarily this object.
		Instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_TitleScreenController>();

		if(Background)
		{
			BackgroundInitialZPosition = Background.transform.localPosition.z;
			iTween.MoveAdd(Background, iTween.Hash("islocal",true,"time",1f,"z",0f));
		}
	}


	void Start () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			Debug.Log ("initializing chart boost android");

			ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID","YOUR_CHARTBOOST_APP_SIGNATURE");
			ChartBoostAndroid.showInterstitial(null);
		}
		
		
		// Looked up in Start; ClearScreenGUI checks it for null but ScreenToGUI does not, so
		// ScreenToGUI needs /GlobalScripts to carry this component.
		GUIInputFieldController = GameObject.Find("/GlobalScripts").GetComponent<GUI_InputFieldController>();


		//ALERTBOX
		if(AlertTitle)
		{
			AlertTitle.transform.parent = AlertTitleParent;
			AlertMsg.transform.parent = AlertMsgParent;
			AlertTitle.transform.localPosition = new Vector3(0f,0f,0f);
			AlertMsg.transform.localPosition = new Vector3(0f,0f,0f);
		}


		//DECISION BOX
		if(DecisionBoxParent)
		{
			DecisionBtnOKParent.gameObject.AddComponent(typeof(BoxCollider));
			DecisionBtnCancelParent.gameObject.AddComponent(typeof(BoxCollider));

			DecisionTitle.transform.parent = DecisionTitleParent;
			DecisionMessage.transform.parent = DecisionMsgParent;
			DecisionTitle.transform.localPosition = new Vector3(0f,0f,0f);
			DecisionMessage.transform.localPosition = new Vector3(0f,0f,0f);
			
			TextMesh buttonText;
			// DecisionButtonText is only a template: two clones become the YES and NO labels, and
			// the clones, not the template, are kept in DecisionOkText and DecisionCancelText.
			buttonText = ((TextMesh)Instantiate(DecisionButtonText, new Vector3(0f,0f,0f),Quaternion.identity));
			buttonText.text = "YES";
			buttonText.transform.parent = DecisionBtnOKParent;
			buttonText.transform.localPosition = new Vector3(0f,-0.05f,-0.03f);
			buttonText.transform.localScale = new Vector3(0.09f,0.09f,0.09f);
			DecisionOkText = buttonText;

			buttonText = ((TextMesh)Instantiate(DecisionButtonText, new Vector3(0f,0f,0f),Quaternion.identity));
			buttonText.text = "NO";
			buttonText.transform.parent = DecisionBtnCancelParent;
			buttonText.transform.localPosition = new Vector3(0f,-0.03f,0.1f);
			buttonText.transform.localScale = new Vector3(0.09f,0.09f,0.09f);
			DecisionCancelText = buttonText;
		}
	}
	
	public void WaitIndicatorStart()
	{
		WaitIndicatorActive = true;
		// Only starts a cycle if none is running, so repeated starts don't stack extra rotation
		// tweens.
		if(!WaitIndicatorCycling)
			WaitIndicatorAnimate();

		if(Background)
			iTween.FadeTo(Background,iTween.Hash("alpha",0.1f,"time",0.1f));
	}

	public void WaitIndicatorStop()
	{
		WaitIndicatorActive = false;

		if(Background)
			iTween.FadeTo(Background,iTween.Hash("alpha",1f,"time",0.1f));
	}

	private void WaitIndicatorAnimate()
	{
		// Recorded before the check, so a call from the last tween while inactive clears the flag
		// and ends the loop.
		WaitIndicatorCycling = WaitIndicatorActive;
		if(WaitIndicatorActive)
		{
			// One cycle lasts 5s: hearts 0-2s, spades 1-3s, diamonds 2-3.5s, clubs 3-5s. The clubs
			// tween then calls this method again. Stopping only ends the loop after the current
			// cycle finishes, and a start before then keeps that cycle going.
			iTween.RotateAdd(WaitIndicatorHearts,iTween.Hash("y",360,"time",2f));
			iTween.RotateAdd(WaitIndicatorSpades,iTween.Hash("y",360,"time",2f,"delay",1f));
			iTween.RotateAdd(WaitIndicatorDiamonds,iTween.Hash("y",360,"time",1.5f,"delay",2f));
			iTween.RotateAdd(WaitIndicatorClubs,iTween.Hash("y",360,"time",2f,"delay",3f,"oncomplete","WaitIndicatorAnimate","oncompletetarget",gameObject));
		}
	}

	private void ClearScreenGUI()
	{
		if(GUIInputFieldController)
			GUIInputFieldController.ClearGUI();
	}

	private void ScreenToGUI(GameObject screen)
	{
		// Called by iTween with the screen from oncompleteparams; the title and leaderboard
		// screens match no branch and set no flag.
		if(screen.Equals(LoginScreenParent))
		{
			GUIInputFieldController.LoginScreenVisible = true;
		}
		else if(screen.Equals(ChooseUserNameParent))
		{
			GUIInputFieldController.LoginUsernameVisible = true;
		}
		else if(screen.Equals(WaitingRoomParent))
		{
			GUIInputFieldController.WaitingRoomVisible = true;
		}
		else if(screen.Equals(SearchUserParent))
		{
			GUIInputFieldController.SearchUserScreenVisible = true;
		}
	}

	public void BackgroundMoveBackwards()
	{
		if(Background)
		{
			// Each step adds 0.7 and the check is before the step, so from z 13.5 one more step
			// reaches 14.2 and later calls stop.
			if(Background.transform.localPosition.z < 14f)
			{
				iTween.MoveAdd(Background, iTween.Hash("islocal",true,"time",0.5f,"z",0.7f));
			}
		}
	}

	public void BackgroundMoveForward()
	{
		if(Background)
		{
			// Unlike moving backwards, this has no bound on how far z can drop.
			iTween.MoveAdd(Background, iTween.Hash("islocal",true,"time",0.5f,"z",-0.7f));
		}
	}

	public void BackgroundMoveToInitialPosition()
	{
		if(Background)
		{
			iTween.MoveTo(Background, iTween.Hash("islocal",true,"time",0.5f,"z",BackgroundInitialZPosition));
		}
	}

	public void ShowScreenForward(GameObject screen)
	{
		//set current screen
		CurrentScreen = screen;

		//clear screen input field before show up
		ClearScreenGUI();

		//z axis
		screen.transform.localPosition = new Vector3(0f,0f,-20f);

		iTween.FadeTo(screen,iTween.Hash("alpha",1f,"time",0.1f,"includechildren",true));
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0.1f,"z",0f,"oncomplete","ScreenToGUI","oncompletetarget",gameObject,"oncompleteparams",screen));
	}

	public void HideScreenForward(GameObject screen)
	{
		SetPreviousScreen(screen);

		iTween.FadeTo(screen,iTween.Hash("alpha",0f,"time",0.1f,"includechildren",true));
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0.1f,"z",5f));
		// With delay 0.1, equal to the fade and slide time, the snap to z -20 runs once the screen
		// is invisible.
		iTween.MoveTo(screen,iTween.Hash("delay",0.1f,"islocal",true,"time",0f,"z",-20f));
	}

	public void HideScreenForwardInstant(GameObject screen)
	{
		SetPreviousScreen(screen);

		// Same moves as HideScreenForward with zero times and delay, so the screen vanishes at
		// once.
		iTween.FadeTo(screen,iTween.Hash("alpha",0f,"time",0,"includechildren",true));
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0,"z",5f));
		iTween.MoveTo(screen,iTween.Hash("delay",0,"islocal",true,"time",0f,"z",-20f));
	}

	public void HideScreenForwardForAlertBox(GameObject screen)
	{
		SetPreviousScreenForAlertBox(screen);

		iTween.FadeTo(screen,iTween.Hash("alpha",0f,"time",0.1f,"includechildren",true));
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0.1f,"z",5f));
		iTween.MoveTo(screen,iTween.Hash("delay",0.1f,"islocal",true,"time",0f,"z",-20f));
	}

	public void ShowScreenBackward(GameObject screen)
	{
		//set current screen
		CurrentScreen = screen;

		//clear screen input field before show up
		ClearScreenGUI();

		// Alpha is snapped to 0 before fading in; the z move starts from wherever the screen is,
		// as no start z is set.
		iTween.FadeTo(screen,iTween.Hash("alpha",0f,"time",0f,"includechildren",true));
		iTween.FadeTo(screen,iTween.Hash("alpha",1f,"time",0.1f,"includechildren",true));
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0.1f,"z",0f,"oncomplete","ScreenToGUI","oncompletetarget",gameObject,"oncompleteparams",screen));
	}

	/// <summary>
	/// Unlike ShowScreenBackward, CurrentScreen is left unchanged, and the background is sent back
	/// to its Awake z.
	/// </summary>
	public void ShowTitleScreenBackward(GameObject screen)
	{
		//clear screen input field before show up
		ClearScreenGUI();

		iTween.FadeTo(screen,iTween.Hash("alpha",0f,"time",0f,"includechildren",true));
		iTween.FadeTo(screen,iTween.Hash("alpha",1f,"time",0.1f,"includechildren",true));
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0.1f,"z",0f,"oncomplete","ScreenToGUI","oncompletetarget",gameObject,"oncompleteparams",screen));

		BackgroundMoveToInitialPosition();
	}

	public void HideScreenBackward(GameObject screen)
	{
		SetPreviousScreen(screen);
		//z axis
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0.1f,"z",-5f));
		iTween.FadeTo(screen,iTween.Hash("alpha",0f,"time",0.1f,"includechildren",true));
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0f,"z",-20f,"delay",0.1f));
	}

	public void HideScreenBackwardForAlertBox(GameObject screen)
	{
		SetPreviousScreenForAlertBox(screen);
		//z axis
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0.1f,"z",-5f));
		iTween.FadeTo(screen,iTween.Hash("alpha",0f,"time",0.1f,"includechildren",true));
		iTween.MoveTo(screen,iTween.Hash("islocal",true,"time",0f,"z",-20f,"delay",0.1f));
	}

	private void SetPreviousScreen(GameObject screen)
	{
		// Hiding the alert box or wait indicator leaves the last recorded screen in place.
		if(screen != AlertboxParent && screen != WaitIndicatorParent)
			PreviousScreenForeground = screen;
	}

	private void SetPreviousScreenForAlertBox(GameObject screen)
	{
		// Only the wait indicator is excluded here, so an alert box can be recorded for the alert
		// window.
		if(screen != WaitIndicatorParent)
			PreviousScreenForegroundForAlertWindow = screen;
	}
}
