// Stands in for the Unity player (builds the game's scenes as their scene files would, runs frames,
// turns typed lines into touches and keys, prints the screen). This file holds the scenes: their
// objects and parents, then the /GlobalScripts components, each empty reference field given a blank
// placeholder named after the field (missing art). It does the host's part and no more.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes {
	/// <summary>The fields of GUI_TitleScreenController that are screens, in the order `show` lists them.</summary>
	public static readonly string[] ScreenFields = ("TitleScreenParent LoginScreenParent ChooseUserNameParent NewGameInviteParent WaitingRoomParent " +
		"SearchUserParent LeaderboardParent AlertboxParent DecisionBoxParent WaitIndicatorParent").Split(' ');

	static readonly Dictionary<string, string> Components = new Dictionary<string, string> {
		{ "Title", "GUI_TitleScreenController GUI_TitleScreenGenerateButtons GUI_InputFieldController GUI_WelcomeScreen GUI_RequiredVersion " +
			"GUI_TitleScreenRematch GUI_TitleInvitePopController GUI_TitleViewController GUI_ViewOrientation GUI_WaitingRoomController " +
			"GUI_WaitingRoomChatController GUI_WaitingRoom_LoadMainOnStart GUI_InvitationCreateList GUI_InvitationGroupController " +
			"GUI_FriendListCreate GUI_SearchController GUI_LeaderboardController AchievementsManager KeyboardDeviceInput CheckConnection " +
			"VALRIVIAAccountSettings CurrentNetworkGameState" },
		{ "Main", "GameState CurrentNetworkGameState GUI_TableController GUI_LocalHand GUI_Card GUI_PlayerHands GUI_TableHand GUI_TableWin " +
			"GUI_TableChatController GUI_StatusMessage GUI_TableCracks GUI_TableViewController GUI_RematchDialog GUI_TitleScreenController " +
			"GUI_InputFieldController GUI_ViewOrientation AchievementsManager KeyboardDeviceInput CheckConnection AudioSource SoundController AddPlayCount" },
		{ "Reconnect", "CheckConnection GUI_NoInternetViewController" },
	};

	// "parent: child child ..." per scene, in the scene's order; '#' stands for 0..3. Objects without an
	// entry sit under the scene's group object (GUI_Title, GUI_Table, GUI_NoInternet).
	static readonly string[] Shared = {
		"AlertboxParent: AlertTitleParent AlertMsgParent AlertTitle AlertMsg AlertWindowBtnOK",
		"DecisionBoxParent: DecisionTitleParent DecisionMsgParent DecisionBtnOKParent DecisionBtnCancelParent DecisionTitle DecisionMessage",
		"WaitIndicatorParent: WaitIndicatorHearts WaitIndicatorSpades WaitIndicatorDiamonds WaitIndicatorClubs",
		"AchievementWindow: Message",
	};
	static readonly Dictionary<string, string[]> Layout = new Dictionary<string, string[]> {
		{ "Title", Shared.Concat(new[] {
			"TitleScreenParent: TitleScreenLogo TitleScreenWelcomeParent TitleScreenMainNavBG btnPlay TitleScreenSubMenu TitleScreenSubMenuBG TitleScreenCopyright TitleScreenAchievementParent btnLogout",
			"TitleScreenSubMenu: btnHowTo btnLeaderboard btnMoreGames btnAbout btnAchievements",
			"TitleScreenWelcomeParent: WelcomeMessage",
			"LoginScreenParent: userInputLoginEmailTransform btnLoginConnect btnLoginCancel",
			"ChooseUserNameParent: userInputLoginUsernameTransform btnUsernameNext btnUsernameCancel",
			"NewGameJoinGameParent: LabelParent InviteScrollView InvitationGroupParent btnInvitationCreate btnInvitationCancel",
			"WaitingRoomParent: NameSlotParent0 StatusParent0 NameSlotParent1 StatusParent1 NameSlotParent2 StatusParent2 NameSlotParent3 StatusParent3 " +
				"BtnEditParent0 BtnEditParent1 BtnEditParent2 BtnEditParent3 btnWaitingRoomStart btnWaitingRoomLeave ChatBG ChatTextParent " +
				"userInputWaitingRoomChatTransform WaitingRoomDefaultInputMessage BtnChatInputField btnWaitingRoomChatSend",
			"BtnEditParent1: btnWaitingRoomAddSlot02 btnWaitingRoomDeleteSlot02",
			"BtnEditParent2: btnWaitingRoomAddSlot03 btnWaitingRoomDeleteSlot03",
			"BtnEditParent3: btnWaitingRoomAddSlot04 btnWaitingRoomDeleteSlot04",
			"SearchUserParent: SearchLabelParent userInputSearchUsernameTransform btnSearchUser LabelFriendsAvailableParent FriendListScrollView FriendsGroupParent btnSearchBack",
			"LeaderboardParent: LabelParent0 LabelParent1 LabelParent2 btnLeaderboardScrollView ItemsParent btnLeaderboardBack",
			"GUI_Title: InvitePopParent",
			"InvitePopParent: InvitePopChild",
		}).ToArray() },
		{ "Main", Shared.Concat(new[] {
			"GUI_Table: PlayerSeatText# PlayerSeatCashText#",
			"GUI_Table: StatusText StatusMessageWindowParent ChatTextParent BtnChatInputField BtnChatSend BtnMenu BtnPlay BtnPass MyHandParent",
			"StatusMessageWindowParent: StatusMessageText",
			"PlayerCardPivot#: PlayerCardParent#",
		}).ToArray() },
		{ "Reconnect", new string[0] },
	};

	// field (or field + slot) -> the object the scene gives it.
	static readonly Dictionary<string, string> Alias = Pairs("NewGameInviteParent=NewGameJoinGameParent InvitationScrollView=InviteScrollView " +
		"btnAlertOK=AlertWindowBtnOK BtnStart=btnWaitingRoomStart TitleScreenPlayBtn=btnPlay LogoutBtn=btnLogout TitleParent=TitleScreenParent " +
		"BtnAdd1=btnWaitingRoomAddSlot02 BtnAdd2=btnWaitingRoomAddSlot03 BtnAdd3=btnWaitingRoomAddSlot04 " +
		"BtnDelete1=btnWaitingRoomDeleteSlot02 BtnDelete2=btnWaitingRoomDeleteSlot03 BtnDelete3=btnWaitingRoomDeleteSlot04 " +
		"HideObjects0=btnAchievements HideObjects1=btnLeaderboard HideObjects2=btnMoreGames " +
		"TableBtnQuit=BtnMenu PlayerHand01Parent=PlayerCardParents1 PlayerHand02Parent=PlayerCardParents2 PlayerHand03Parent=PlayerCardParents3 " +
		"TablePlayer01NameText=PlayerSeatText1 TablePlayer02NameText=PlayerSeatText2 TablePlayer03NameText=PlayerSeatText3 " +
		"TablePlayer01AmountText=PlayerSeatCashText1 TablePlayer02AmountText=PlayerSeatCashText2 TablePlayer03AmountText=PlayerSeatCashText3");
	static readonly Dictionary<string, string> ArrayLength = Pairs("LabelParent=3 HideObjects=3");

	// Fields the scripts fill at run time, and the local seat, which has no face-down cards.
	static readonly HashSet<string> Skip = new HashSet<string>(("CurrentScreen PreviousScreenForeground PreviousScreenForegroundForAlertWindow " +
		"DecisionOkText DecisionCancelText NameText StatusText0 StatusText1 StatusText2 StatusText3 card PlayerCardParents0").Split(' '));

	static readonly HashSet<string> Prefabs = new HashSet<string>(("NameSlotText StatusSlotText chatLabel ChatText SearchLabel InvitationLabel " +
		"LeaderboardLabel DecisionButtonText FriendsGroup InvitationGroup LeaderboardGroup CardBackSide CoinOne CoinTwo CoinThree PlayerArrow " +
		"CardTrail TableCardPivot").Split(' ').Concat(Enumerable.Range(1, 13).SelectMany(n => "SCDH".Select(s => Rank(n) + s))));
	static readonly Dictionary<string, string> PrefabComponents = Pairs("FriendsGroup=GUI_FriendListGroup InvitationGroup=GUI_InvitationGroup " +
		"LeaderboardGroup=GUI_LeaderboardGroup CoinOne=GUI_Coins CoinTwo=GUI_Coins CoinThree=GUI_Coins PlayerArrow=MeshFilter,SpriteAnimator");
	static readonly HashSet<string> Colliders = new HashSet<string> { "UserNameButton", "AcceptButton", "InvitePopChild" };

	static Dictionary<string, string> Pairs(string text) {
		return text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')).ToDictionary(p => p[0], p => p[1]);
	}

	public static string Rank(int number) {
		return number == 1 ? "A" : number == 11 ? "J" : number == 12 ? "Q" : number == 13 ? "K" : number.ToString();
	}

	public static string CardName(Card card) {
		return Rank(card.Number) + card.Suit.ToString()[0];
	}

	public static void Register(bool android) {
		foreach (string scene in Components.Keys) {
			string name = scene;
			Engine.RegisterScene(name, () => Build(name, android));
		}
	}

	static void Build(string scene, bool android) {
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		if (scene == "Title") {
			foreach (string path in new[] { "GUI_FriendsGroup/CameraScroll_FriendsList", "GUI_InvitationGroup/CameraScroll_Invitation" }) {
				string[] parts = path.Split('/');
				GameObject cam = new GameObject(parts[1]);
				cam.transform.parent = new GameObject(parts[0]).transform;
				cam.AddComponent<Camera>();
			}
		}
		Builder b = new Builder(new GameObject(scene == "Main" ? "GUI_Table" : scene == "Title" ? "GUI_Title" : "GUI_NoInternet"), Layout[scene]);
		GameObject global = new GameObject("GlobalScripts");
		List<string> types = Components[scene].Split(' ').ToList();
		if (scene == "Title" && android) {
			types.Add("GUI_AndroidHide");
		}
		foreach (string typeName in types) {
			Type type = typeof(GUI_Title).Assembly.GetType(typeName) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + typeName);
			if (type == null) {
				Engine.Log("scene " + scene + ": no class " + typeName);
				continue;
			}
			b.Fill(global.AddComponent(type));
		}
		if (scene == "Title") {
			b.Obj("InvitePopChild").AddComponent(typeof(GUI_Title_BtnInvitePop));
		}
		if (scene == "Main") {
			b.Obj("MyHandParent").transform.localPosition = new Vector3(-4.8f, -2.5f, 0);
			// The crack plane's material starts with the first cracks.
			b.Obj("CrackPlane").renderer.material.mainTexture = global.GetComponent<GUI_TableCracks>().Cracks01;
		}
		// Every screen but the title screen starts hidden: behind the camera and transparent.
		foreach (GameObject screen in ScreenObjects()) {
			if (scene != "Title" || screen != b.Obj("TitleScreenParent")) {
				screen.transform.localPosition = new Vector3(0, 0, -20);
				SetAlpha(screen, 0);
			}
		}
	}

	static void SetAlpha(GameObject go, float alpha) {
		Renderer r = go.GetComponent<Renderer>();
		if (r != null) {
			Color c = r.material.color;
			c.a = alpha;
			r.material.color = c;
		}
		foreach (Transform child in go.transform) {
			SetAlpha(child.gameObject, alpha);
		}
	}

	/// <summary>The screens of the loaded scene, found on its GUI_TitleScreenController.</summary>
	public static List<GameObject> ScreenObjects() {
		List<GameObject> screens = new List<GameObject>();
		GameObject global = GameObject.Find("/GlobalScripts");
		GUI_TitleScreenController controller = global == null ? null : global.GetComponent<GUI_TitleScreenController>();
		if (controller != null) {
			foreach (string field in ScreenFields) {
				GameObject screen = (GameObject)typeof(GUI_TitleScreenController).GetField(field).GetValue(controller);
				if (screen != null && !screens.Contains(screen)) {
					screens.Add(screen);
				}
			}
		}
		return screens;
	}

	/// <summary>Makes the objects of one scene (or one prefab) by name, each once.</summary>
	class Builder {
		readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
		readonly Dictionary<string, string> parents = new Dictionary<string, string>();
		readonly GameObject group;

		// Knows the layout, then makes its objects in the order it lists them.
		public Builder(GameObject group, string[] layout) {
			this.group = group;
			objects[group.name] = group;
			List<string> order = new List<string>();
			foreach (string line in layout) {
				string[] parts = line.Split(':');
				for (int i = 0; i < (line.Contains('#') ? 4 : 1); i++) {
					foreach (string child in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
						order.Add(child.Replace("#", i.ToString()));
						parents[order[order.Count - 1]] = parts[0].Replace("#", i.ToString());
					}
				}
			}
			foreach (string name in order) {
				Obj(name);
			}
		}

		public GameObject Obj(string name) {
			name = Alias.GetValueOrDefault(name, name);
			if (objects.TryGetValue(name, out GameObject go)) {
				return go;
			}
			go = Prefabs.Contains(name) ? Engine.CreatePrefab(name) : new GameObject(name);
			if (!Prefabs.Contains(name)) {
				go.transform.parent = parents.TryGetValue(name, out string parent) ? Obj(parent).transform : group.transform;
				go.transform.localPosition = Vector3.zero;
			}
			objects[name] = go;
			go.AddComponent<MeshRenderer>();
			if (Colliders.Contains(name)) {
				go.AddComponent<BoxCollider>();
			}
			if (Prefabs.Contains(name) && PrefabComponents.TryGetValue(name, out string types)) {
				Builder inside = new Builder(go, new string[0]);
				foreach (string typeName in types.Split(',')) {
					Type type = typeof(GUI_Title).Assembly.GetType(typeName) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + typeName);
					inside.Fill(go.AddComponent(type));
				}
			}
			return go;
		}

		object Ref(string name, Type type) {
			if (type == typeof(GameObject)) {
				return Obj(name);
			}
			if (type == typeof(Transform)) {
				return Obj(name).transform;
			}
			if (typeof(Component).IsAssignableFrom(type)) {
				GameObject go = Obj(name);
				return go.GetComponent(type) ?? go.AddComponent(type);
			}
			ConstructorInfo make = type.GetConstructor(Type.EmptyTypes);
			if (make == null || type.IsAbstract) {
				return null;
			}
			Object asset = (Object)make.Invoke(null);
			asset.name = name;
			return asset;
		}

		/// <summary>Gives each empty reference field of the component what the scene gives it.</summary>
		public void Fill(Component component) {
			foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				Type type = field.FieldType;
				if (type == typeof(bool) && field.Name == "EnableResize") {
					field.SetValue(component, true);
				}
				if (Skip.Contains(field.Name)) {
					continue;
				}
				if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType())) {
					Array slots = (Array)field.GetValue(component);
					if (slots == null) {
						slots = Array.CreateInstance(type.GetElementType(), int.Parse(ArrayLength.GetValueOrDefault(field.Name, "4")));
						field.SetValue(component, slots);
					}
					for (int i = 0; i < slots.Length; i++) {
						string name = field.Name + i;
						if (slots.GetValue(i) == null && !Skip.Contains(name)) {
							slots.SetValue(Ref(CardSlot(field.Name, i) ?? name, type.GetElementType()), i);
						}
					}
				} else if (typeof(Object).IsAssignableFrom(type) && field.GetValue(component) == null) {
					// A component the holder's own object carries (its AudioSource) is the one given.
					object own = typeof(Component).IsAssignableFrom(type) && type != typeof(Transform) ? component.GetComponent(type) : null;
					field.SetValue(component, own ?? Ref(field.Name, type));
				}
			}
		}

		static string CardSlot(string field, int i) {
			return field == "Clubs" || field == "Spades" || field == "Diamonds" || field == "Hearts" ? Rank(i + 1) + field[0] : null;
		}
	}
}
