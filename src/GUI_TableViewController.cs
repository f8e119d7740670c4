/*
 * Repositions the table camera and HUD for smaller screens. On Start, when resizing is enabled and
 * isHD reports a non-HD screen, it sets a fixed camera field of view and position. It also moves
 * the quit button, the three opponents' name and amount labels, their hand parents and the
 * achievement window to fixed local positions and scales. On HD screens, or with resizing off,
 * every object keeps its scene layout.
 */
using UnityEngine;

public class GUI_TableViewController : MonoBehaviour {

	public static GUI_TableViewController Instance;

	public bool EnableResize;
	
	//Script for 4:3 screen resolutions
	public GameObject TableBtnQuit;
	public Transform PlayerHand01Parent;
	public Transform PlayerHand02Parent;
	public Transform PlayerHand03Parent;
	public Transform TablePlayer01NameText;
	public Transform TablePlayer01AmountText;
	public Transform TablePlayer02NameText;
	public Transform TablePlayer02AmountText;
	public Transform TablePlayer03NameText;
	public Transform TablePlayer03AmountText;
	public Transform AchievementWindow;
	
    private void Awake() {
        Instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_TableViewController>();
    }
	
	
	// Use this for initialization
	void Start () {
	
		// This check runs once in Start, so a later resolution change does not re-apply or undo
		// the layout.
		if  (!isHD() && EnableResize == true) {

			Camera.main.fieldOfView = (float)53.9097;
			
			//resize camera position
			Camera.main.transform.localPosition = new Vector3((float)0,(float)-.3831911,(float)-6.649261);
			
			
			TableBtnQuit.transform.localPosition = new Vector3((float)-4.117852,(float)2.696208,(float)-.07800436);
			  
			TablePlayer01NameText.localPosition = new Vector3((float)-4.363668,(float)2.083899,(float)-.2375569);
			   
			TablePlayer01AmountText.localPosition = new Vector3((float)-3.498692,(float)1.653924,(float)-.2375569);
			
	        TablePlayer02NameText.localPosition = new Vector3((float)-1.541907,(float)2.805786,(float)-.2375569);
	
	        TablePlayer02AmountText.localPosition = new Vector3((float)-0.7297527,(float)2.375436,(float)-.2375569);

	        TablePlayer03NameText.localPosition = new Vector3((float)4.40171,(float)2.083899,(float)-.2375569);
	
	        TablePlayer03AmountText.localPosition = new Vector3((float)4.01448,(float)1.670565,(float)-.2375569);		
			
			
			// Hands 1 and 3 are moved and scaled to 0.8, while hand 2 is only moved.
			PlayerHand01Parent.localPosition = new Vector3((float)-6.064358,(float)2.138302,(float)3.908026);
			PlayerHand01Parent.localScale = new Vector3((float)0.8,(float)0.8,(float)0.8);
			
			PlayerHand02Parent.localPosition = new Vector3((float)-1.930778,(float)3.345361,(float)4.271121);

			
			PlayerHand03Parent.localScale = new Vector3((float)0.8,(float)0.8,(float)0.8);			
			PlayerHand03Parent.localPosition = new Vector3((float)6.019994,(float)2.138302,(float)3.908026);
			
			
			AchievementWindow.localScale = new Vector3((float)0.5,(float)0.5,(float)0.5);
		
		
		}
		
		
		
	}
	
	
	/// <summary>
	/// A screen counts as non-HD only when both sides are small: 800x600 returns false, while
	/// 1024x600 or 800x768 returns true.
	/// </summary>
	public bool isHD() {
		
		//Not HD when both width and height are below 1024 x 768
		if (Screen.width < 1024 && Screen.height < 768) {
			return false;
		}
		else {
			return true;
		}
	}
		
}
