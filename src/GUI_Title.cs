/*
 * Makes the title and login buttons clickable at start by giving each assigned button a
 * BoxCollider and then its own behaviour component.
 */
using UnityEngine;

public class GUI_Title : MonoBehaviour {
	//VARIABLE
	public GameObject btnPlay;
	public GameObject btnHowTo;
	public GameObject btnMoreGames;
	public GameObject btnAbout;
	public GameObject btnLoginCancel;
	public GameObject btnLoginConnect;



	// Use this for initialization
	void Start () {
		btnPlay.AddComponent (typeof (BoxCollider));
		btnHowTo.AddComponent (typeof (BoxCollider));
		btnMoreGames.AddComponent (typeof (BoxCollider));
		btnAbout.AddComponent (typeof (BoxCollider));

		// Each button gets a different component type; an unassigned field throws here and stops
		// the rest of Start.
		btnPlay.AddComponent (typeof (GUI_Title_BtnPlay));
		btnHowTo.AddComponent (typeof (GUI_Title_BtnHowTo));
		btnMoreGames.AddComponent (typeof (GUI_Title_BtnMoreGames));
		btnAbout.AddComponent (typeof (GUI_Title_BtnAbout));

		//btnLogin
		btnLoginCancel.AddComponent(typeof(BoxCollider));
		btnLoginConnect.AddComponent(typeof(BoxCollider));

		btnLoginCancel.AddComponent(typeof(GUI_Login_BtnCancel));
		btnLoginConnect.AddComponent(typeof(GUI_Login_BtnConnect));


	}
	

}
