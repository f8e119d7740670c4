/*
 * Draws immediate-mode text fields over world-space placeholder objects, so typed input appears in
 * the scene's 3D layout. Each visibility flag selects one field. OnGUI draws only the first
 * flagged field each pass, in this order: login email, login username, waiting-room chat, user
 * search, table chat. Field rectangles come from projecting each placeholder's renderer bounds
 * through the main camera into pixels measured from the top-left corner. Typed text is kept in the
 * public string fields, where other scripts can read or clear it.
 */
using UnityEngine;

public class GUI_InputFieldController : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake from the component on /GlobalScripts.
	/// </summary>
	public static GUI_InputFieldController Instance;
	public GUISkin guiSkin;
	
	public Transform userInputLoginEmailTransform;
	public Transform userInputLoginUsernameTransform;
	public Transform userInputWaitingRoomChatTransform;
	public Transform userInputSearchUsernameTransform;

	public bool LoginScreenVisible;
	public bool LoginUsernameVisible;
	public bool WaitingRoomVisible;
	public bool SearchUserScreenVisible;
	public bool TableScreenChatInputVisible;
	public Transform userInputTableChatInputTransform;
	
	public GameObject WaitingRoomDefaultInputMessage;
	public GameObject TableDefaultInputMessage;
	
	// Use this for initialization
	void Awake() {
		// SINGLETON
		Instance = GameObject.Find ("/GlobalScripts").GetComponent<GUI_InputFieldController>();
	}
	void Start () {
	}
	
	/// <summary>
	/// Hides the login, username, waiting-room and search fields by clearing their flags.
	/// </summary>
	public void ClearGUI() {
		// Hide GUI
		this.LoginScreenVisible = false;
		this.LoginUsernameVisible = false;
		this.WaitingRoomVisible = false;
		this.SearchUserScreenVisible = false;
	}
	public string userInputLoginEmail = string.Empty;
	public string userInputLoginUsername = string.Empty;
	public string userInputWaitingRoomChat = string.Empty;
	public string userInputSearchUsername = string.Empty;
	public string userInputTableChatInput = string.Empty;
	
	void OnGUI () {
		GUI.skin = guiSkin; // Apply skin.
		// The flags are tested in order, so if several are true, only the first matching field is
		// drawn.
		if (this.LoginScreenVisible) {
			userInputLoginEmail = GUI.TextField(new Rect(GUIScreenPixelPosition(this.userInputLoginEmailTransform).x, 
				GUIScreenPixelPosition(this.userInputLoginEmailTransform).y, 
				GUIInputWidth(this.userInputLoginEmailTransform), GUIInputHeight(this.userInputLoginEmailTransform)), 
				userInputLoginEmail, 100); // Email text field.
		}
		else if (this.LoginUsernameVisible) {
			userInputLoginUsername = GUI.TextField(new Rect(GUIScreenPixelPosition(this.userInputLoginUsernameTransform).x, 
				GUIScreenPixelPosition(this.userInputLoginUsernameTransform).y, 
				GUIInputWidth(this.userInputLoginUsernameTransform), GUIInputHeight(this.userInputLoginUsernameTransform)), 
				userInputLoginUsername, 100); //login username text field
		}
		else if (this.WaitingRoomVisible) {
			// In the editor only, the placeholder hint is pushed back to z -1000 once text is
			// entered. It is returned to its resting z while the field is empty.
			if (Application.isEditor) {
				if (this.userInputWaitingRoomChat != string.Empty) {
					WaitingRoomDefaultInputMessage.transform.localPosition = new Vector3 (
						WaitingRoomDefaultInputMessage.transform.localPosition.x, WaitingRoomDefaultInputMessage.transform.localPosition.y, -1000);
				}
				else {
					WaitingRoomDefaultInputMessage.transform.localPosition = new Vector3 (
						WaitingRoomDefaultInputMessage.transform.localPosition.x, WaitingRoomDefaultInputMessage.transform.localPosition.y, -0.8512719f);
				}
			}
			// Chat input is capped at 75 characters, the same limit as table chat.
			userInputWaitingRoomChat = GUI.TextField(new Rect(GUIScreenPixelPosition(this.userInputWaitingRoomChatTransform).x, 
				GUIScreenPixelPosition(this.userInputWaitingRoomChatTransform).y, 
				GUIInputWidth(this.userInputWaitingRoomChatTransform), GUIInputHeight(this.userInputWaitingRoomChatTransform)), 
				userInputWaitingRoomChat, 75); //waiting room chat text field
		}
		else if (this.SearchUserScreenVisible) {
			// Search input allows up to 255 characters.
			userInputSearchUsername = GUI.TextField(new Rect(GUIScreenPixelPosition(this.userInputSearchUsernameTransform).x, 
				GUIScreenPixelPosition(this.userInputSearchUsernameTransform).y, 
				GUIInputWidth(this.userInputSearchUsernameTransform), GUIInputHeight(this.userInputSearchUsernameTransform)), 
				userInputSearchUsername, 255);
		}
		else if (this.TableScreenChatInputVisible) {
			if (Application.isEditor) {
				if (this.userInputTableChatInput != string.Empty) {
					// Same hint handling as in the waiting room, but the table message uses a
					// fixed x and y.
					TableDefaultInputMessage.transform.localPosition = new Vector3 (0.08916681f, -3.461923f, -1000f);
				}
				else {
					TableDefaultInputMessage.transform.localPosition = new Vector3 (0.08916681f, -3.461923f, -0.07800397f);
				}
			}
			userInputTableChatInput = GUI.TextField(new Rect(GUIScreenPixelPosition(this.userInputTableChatInputTransform).x, 
				GUIScreenPixelPosition(this.userInputTableChatInputTransform).y, 
				GUIInputWidth(this.userInputTableChatInputTransform), GUIInputHeight(this.userInputTableChatInputTransform)), 
				userInputTableChatInput, 75); //table chat text field
		}
	}
	
	// Calculates from the top-left corner of the field's bounds
	Vector2 GUIScreenPixelPosition(Transform field) {
		// The left edge comes from bounds.min.x and the top edge from bounds.max.y. Viewport y
		// grows upward while GUI y grows downward, hence 1 minus y. For example, viewport (0.25,
		// 0.8) on an 800 by 600 screen gives pixel (200, 120). Needs a renderer on the field and a
		// main camera.
		float X = Camera.main.WorldToViewportPoint(new Vector3(field.renderer.bounds.min.x, 
			field.position.y, field.position.z)).x * Screen.width;
		float Y = (1-Camera.main.WorldToViewportPoint(new Vector3(field.position.x, 
			field.renderer.bounds.max.y, field.position.z)).y) * Screen.height;
		return new Vector2(X, Y);
	}
	
	float GUIInputWidth(Transform field) {
		// Both edges go through the same 1 minus x mapping, so the difference is the width in
		// pixels. Edges at viewport 0.25 and 0.75 on an 800-wide screen give X2 = 600 and X1 =
		// 200, so the width is 400.
		float X1 = (1-Camera.main.WorldToViewportPoint(new Vector3(field.renderer.bounds.max.x, 
			field.position.y, field.position.z)).x) * Screen.width;
		float X2 = (1-Camera.main.WorldToViewportPoint(new Vector3(field.renderer.bounds.min.x, 
			field.position.y, field.position.z)).x) * Screen.width;
		return (X2 - X1);
	}
	
	float GUIInputHeight(Transform field) {
		// The top edge (max.y) maps to the smaller Y1, so Y2 minus Y1 is positive. Edges at
		// viewport 0.8 and 0.7 on a 600-high screen give 180 minus 120, so the height is 60.
		float Y1 = (1-Camera.main.WorldToViewportPoint(new Vector3(field.position.x, 
			field.renderer.bounds.max.y, field.position.z)).y) * Screen.height;
		float Y2 = (1-Camera.main.WorldToViewportPoint(new Vector3(field.position.x, 
			field.renderer.bounds.min.y, field.position.z)).y) * Screen.height;
		return (Y2 - Y1);
	}
	
	int GUIInputFontSize(Transform field) {
		float Y1 = (1-Camera.main.WorldToViewportPoint(new Vector3(field.position.x, 
			field.renderer.bounds.max.y, field.position.z)).y) * Screen.height;
		float Y2 = (1-Camera.main.WorldToViewportPoint(new Vector3(field.position.x, 
			field.renderer.bounds.min.y, field.position.z)).y) * Screen.height;
		// Half the field's pixel height, truncated: a 45-pixel field gives 22.
		return (int)((Y2 - Y1)*0.5f);
	}
}
