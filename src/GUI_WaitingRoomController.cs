/*
 * Drives the four-slot waiting room, where each slot shows a player name and status, and the host
 * also gets per-slot add and delete buttons plus edit and start buttons. Start clones the name,
 * status and chat label text meshes into their parents, then launches four endless coroutines
 * reading CurrentNetworkGameState: statuses every 0.5 s, names every 2 s, host controls every 2 s,
 * and a 0.5 s check that returns to the title when the local account is no longer among the
 * players. Slots follow PlayerSeatOrdering by index, and each slot past the seat count is reset to
 * empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Statuses shown per slot; AccountGamePresence maps account ids to these values, and Ready is the
/// one GUI_WaitingRoom_BtnStart requires of every player.
/// </summary>
public enum WaitingRoomPlayerState { Empty, Ready, InAnotherGame, Waiting };

public class GUI_WaitingRoomController : MonoBehaviour {
    public static GUI_WaitingRoomController Instance;

    public Transform ChatBG;
    public TextMesh chatLabel;
    /// <summary>
    /// Per-slot arrays are indexed by seat position 0 to 3.
    /// </summary>
    public Transform[] StatusParent = new Transform[4];
    public TextMesh StatusSlotText;
    public TextMesh[] StatusText = new TextMesh[4];
    public Transform[] NameSlotParent = new Transform[4];
    public TextMesh NameSlotText;
    public TextMesh[] NameText = new TextMesh[4];
    public Transform[] BtnDelete = new Transform[4];
    public Transform[] BtnAdd = new Transform[4];
    public Transform BtnStart;
    public Transform[] BtnEditParent = new Transform[4];
	
    /// <summary>
    /// Instance is the component on /GlobalScripts, looked up by path, which the slot buttons use
    /// to update slots directly.
    /// </summary>
    private void Awake() {
        Instance = GameObject.Find("/GlobalScripts").GetComponent<GUI_WaitingRoomController>();
    }
	
    // Use this for initialization
    private void Start () {
        for (int i = 0; i < 4; i++) {
            NameText[i] = (TextMesh) Instantiate(NameSlotText, new Vector3(0,0,0), Quaternion.identity);
            NameText[i].transform.parent = NameSlotParent[i];
            NameText[i].transform.localPosition = new Vector3(0.02150297f, -0.06415085f, -0.7252488f);
            NameText[i].transform.localScale = new Vector3(0.2093261f, 0.2093261f, 0.2093261f);
            NameText[i].text = "[Empty]";
        }
        for (int i = 0; i < 4; i++) {
            StatusText[i] = (TextMesh) Instantiate(StatusSlotText, new Vector3(0,0,0), Quaternion.identity);
            StatusText[i].transform.parent = StatusParent[i];
            StatusText[i].transform.localPosition = new Vector3(0.3862433f, 0.005782808f, -0.4139858f);
            StatusText[i].transform.localScale = new Vector3(0.2093261f, 0.2093261f, 0.2093261f);
            StatusText[i].text = string.Empty;
        }
        // chatLabel is replaced by its own clone, so after Start the field refers to the instance
        // under ChatBG rather than the prefab.
        chatLabel = (TextMesh) Instantiate(chatLabel, new Vector3(0, 0, 0), Quaternion.identity);
        chatLabel.transform.parent = ChatBG;
        chatLabel.transform.localPosition = new Vector3(-0.4342326f, 1.543853f, -1.15021f);
        chatLabel.transform.localScale = new Vector3(0.1542033f, 0.1542033f, 0.1542033f);
        chatLabel.text = "Chat";

        StartCoroutine(UpdateUserStates());
        StartCoroutine(UpdateUserNames());
        StartCoroutine(SetHostClientButtons());
        StartCoroutine(LeaveWhenKickedOutLoop());
    }

    private IEnumerator UpdateUserStates() {
        while (true) {
            if (CurrentNetworkGameState.HasState) {
                for (int i = 0; i < CurrentNetworkGameState.State.PlayerSeatOrdering.Count; i++) {
                    long id = CurrentNetworkGameState.State.PlayerSeatOrdering[i];
                    // A seated player with no presence entry is shown as Not Ready.
                    if (CurrentNetworkGameState.State.AccountGamePresence.ContainsKey(id)) {
                        SetPlayerStatus(CurrentNetworkGameState.State.AccountGamePresence[id], i);
                    } else {
                        SetPlayerStatus(WaitingRoomPlayerState.Waiting, i);
                    }
                }
                // With two seated players, slots 2 and 3 are cleared on every pass, so a player
                // who left does not stay listed.
                for (int i = CurrentNetworkGameState.State.PlayerSeatOrdering.Count; i < 4; i++) {
                    SetPlayerStatus(WaitingRoomPlayerState.Empty, i);
                }
            }

            yield return new WaitForSeconds(.5f);
        }
    }

    private IEnumerator UpdateUserNames() {
        while (true) {
            if (CurrentNetworkGameState.HasState) {
                for (int i = 0; i < CurrentNetworkGameState.State.PlayerSeatOrdering.Count; i++) {
                    long id = CurrentNetworkGameState.State.PlayerSeatOrdering[i];
                    string userName = CurrentNetworkGameState.State.PlayerUserNameMap[id];
                    SetPlayerName(userName, i);
                }
                for (int i = CurrentNetworkGameState.State.PlayerSeatOrdering.Count; i < 4; i++) {
                    SetPlayerName("[Empty]", i);
                }
            }
            yield return new WaitForSeconds(2f);
        }
    }

    private IEnumerator SetHostClientButtons() {
        // Fixed positions for the host controls; hidden controls are parked at x = -1000 instead
        // of being disabled.
        Vector3 HostBtnStart = new Vector3(5.218396f, 1.711551f, -1.30192f);
        // Only indexes 1 to 3 are set; this loop never moves slot 0's edit parent.
        Vector3[] HostEditPosition = new Vector3[4];
        HostEditPosition[1] = new Vector3(-5.913245f, 1.990452f, -1.301909f);
        HostEditPosition[2] = new Vector3(-5.913245f, 1.128296f, -1.301909f);
        HostEditPosition[3] = new Vector3(-5.913245f, 0.2894686f, -1.301909f);

        // Everything starts hidden until the first pass shows whether this client is host.
        BtnEditParent[1].localPosition = new Vector3(-1000, 0, 0);
        BtnEditParent[2].localPosition = new Vector3(-1000, 0, 0);
        BtnEditParent[3].localPosition = new Vector3(-1000, 0, 0);
        BtnStart.localPosition = new Vector3(-1000, 0, 0);

        while (true) {
            if (CurrentNetworkGameState.HasState) {
                // For the host, seated slots get a delete button and empty slots an add button;
                // for non-hosts the edit and start controls are parked off-screen again on every
                // pass.
                if (CurrentNetworkGameState.IsHost()) {

                    for (int i = 0; i < CurrentNetworkGameState.State.PlayerSeatOrdering.Count; i++) {
                        SetPlayerDeletable(true, i);
                    }
                    for (int i = CurrentNetworkGameState.State.PlayerSeatOrdering.Count; i < 4; i++) {
                        SetPlayerDeletable(false, i);
                    }

                    BtnEditParent[1].localPosition = HostEditPosition[1];
                    BtnEditParent[2].localPosition = HostEditPosition[2];
                    BtnEditParent[3].localPosition = HostEditPosition[3];
                    BtnStart.localPosition = HostBtnStart;
                } else {
                    BtnEditParent[1].localPosition = new Vector3(-1000, 0, 0);
                    BtnEditParent[2].localPosition = new Vector3(-1000, 0, 0);
                    BtnEditParent[3].localPosition = new Vector3(-1000, 0, 0);
                    BtnStart.localPosition = new Vector3(-1000, 0, 0);
                }
            }
            yield return new WaitForSeconds(2f);
        }
    }

    public void SetPlayerName(string playerName, int slotIndex) {
        NameText[slotIndex].text = playerName;
    }

    /// <summary>
    /// Each status maps to a fixed label; Empty clears the text.
    /// </summary>
    public void SetPlayerStatus(WaitingRoomPlayerState statusMode, int slotIndex) {
        switch(statusMode) {
            case WaitingRoomPlayerState.Empty:
                StatusText[slotIndex].text = string.Empty;
                break;  
            case WaitingRoomPlayerState.Ready:
                StatusText[slotIndex].text = "Ready";
                break;
            case WaitingRoomPlayerState.InAnotherGame:
                StatusText[slotIndex].text = "...is in another game";
                break;   
            case WaitingRoomPlayerState.Waiting:
                StatusText[slotIndex].text = "Not Ready";
                break;
        }
    }


    /// <summary>
    /// Does nothing for non-hosts. A z of -1000 marks a hidden button, so each branch swaps only
    /// while the button it would hide is still visible; on a seated slot whose add button is at z
    /// 0, add moves to z -1000 and delete to the origin.
    /// </summary>
    public void SetPlayerDeletable(bool isDeletable, int slotIndex) {
        if (CurrentNetworkGameState.IsHost()) {
            if (isDeletable && BtnAdd[slotIndex] != null && BtnAdd[slotIndex].localPosition.z != -1000) {
                BtnAdd[slotIndex].localPosition = new Vector3(0, 0, -1000);
                BtnDelete[slotIndex].localPosition = new Vector3(0, 0, 0);
            } else if(!isDeletable && BtnDelete[slotIndex] != null && BtnDelete[slotIndex].localPosition.z != -1000) {
                BtnDelete[slotIndex].localPosition = new Vector3(0, 0, -1000);
                BtnAdd[slotIndex].localPosition = new Vector3(0, 0, 0);
            }
        }
    }
    
    /// <summary>
    /// Every 0.5 s, once the state no longer lists this account, local game state is cleared and
    /// the screens slide back to the title.
    /// </summary>
    private IEnumerator LeaveWhenKickedOutLoop() {
        while (true) {
            if (CurrentNetworkGameState.HasState) {
                if (!CurrentNetworkGameState.State.PlayerIds.Contains(VALRIVIAAccountSettings.Id)) {
                    CurrentNetworkGameState.Clear();
                    GUI_TitleScreenController.Instance.HideScreenBackward(GUI_TitleScreenController.Instance.WaitingRoomParent);
                    GUI_TitleScreenController.Instance.ShowTitleScreenBackward(GUI_TitleScreenController.Instance.TitleScreenParent);
                }
            }

            yield return new WaitForSeconds(0.5f);
        }
    }
}
