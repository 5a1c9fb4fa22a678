/*
 * Builds each scene in code: game scripts are attached to plain objects, and their fields are
 * wired to named children; art, sound and materials are empty objects named for their role.
 * Helpers such as Make, Placed, Fade, Popup and Item create the objects. Fill then supplies
 * engine-typed public fields still left null. BuildLobby and BuildStage call UiRoot first, which
 * also stores the UI camera BuildStage gives to ControlManager, then Common for the objects both
 * share. Objects meant as templates for copies are created inactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The game's scenes, built from its own scripts; art and sound are blank placeholders.
public partial class Host
{
	/// <summary>
	/// Set by UiRoot and read by BuildStage for ControlManager, so UiRoot must run earlier in the
	/// same build.
	/// </summary>
	Camera uiCamera;

	/// <summary>
	/// The parent is set before the local position, so x, y and z are relative to the parent. The
	/// object is switched on or off only after its transform is set.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localScale = Vector3.one;
		g.SetActive(active);
		return g;
	}
	static T Add<T>(GameObject g) where T : Component, new() { return g.AddComponent<T>(); }
	static UILabel Label(string name, GameObject parent) { return Add<UILabel>(Make(name, parent)); }
	static UIButton Button(string name, GameObject parent)
	{
		UIButton button = Add<UIButton>(Make(name, parent));
		button.onClick.Add(new EventDelegate());
		return button;
	}
	/// <summary>
	/// Makes a root-level object on the given layer, with a collider of the given radius and the
	/// requested component. The player, enemies, items and buildings are made this way.
	/// </summary>
	static T Placed<T>(string name, int layer, float radius, float x, float y, float z, bool active = true) where T : Component, new()
	{
		GameObject g = Make(name, null, active, x, y, z);
		g.layer = layer;
		Add<Collider>(g).radius = radius;
		return Add<T>(g);
	}
	static GameObject Fade(string name, GameObject parent, bool active, MonoBehaviour target, string method)
	{
		GameObject g = Make(name, parent, active);
		// When the alpha tween finishes, it calls the named method on target; the lobby's fades
		// hand over control this way.
		Add<TweenAlpha>(g).onFinished.Add(new EventDelegate(target, method));
		return g;
	}

	// Fills the script's unset fields of the engine's and NGUI's types with blank placeholders named after the field.
	static void Fill(MonoBehaviour script)
	{
		// Only public instance fields declared on the script's own class are visited, not
		// inherited ones.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			// A field already set is kept, so Fill has to run after the explicit wiring. Types
			// outside the assembly holding GameObject are skipped.
			if (f.GetValue(script) != null || type.Assembly != typeof(GameObject).Assembly) continue;
			object value;
			// A Material field gets a new material named after the field. A GameObject field gets
			// a child with that name, and a component field gets a child carrying that component.
			// Other engine types stay null.
			if (type == typeof(Material)) value = new Material { name = f.Name };
			else if (type == typeof(GameObject)) value = Make(f.Name, script.gameObject);
			else if (typeof(Component).IsAssignableFrom(type)) value = Make(f.Name, script.gameObject).AddComponent(type);
			else continue;
			// An array field gets a one-element array: a null UILabel[] field called names becomes
			// one child named names holding a UILabel.
			if (f.FieldType.IsArray) { Array a = Array.CreateInstance(type, 1); a.SetValue(value, 0); value = a; }
			f.SetValue(script, value);
		}
	}

	static string AnimalName(int id)
	{
		int[] bounds = { 6, 11, 16, 21, 26, 31, 36, 41, 46, 51 };
		// FindIndex finds the first bound above id. So 0 to 5 give 0, 6 to 10 give 1, and so on up
		// to 46 to 50 giving 9. From 51 on there is no match, and the code uses 10.
		int type = Array.FindIndex(bounds, b => id < b);
		// The name is the ANIMALTYPE value's name plus the id in two digits, so id 7 gives value
		// 1's name followed by 07.
		return (ANIMALTYPE)(type < 0 ? 10 : type) + id.ToString("00");
	}
	static void Animals66(GameObject root)
	{
		// Creates ids 0 to 65, each with an Animation and a skinned renderer whose material
		// carries the object's name.
		for (int i = 0; i < 66; i++)
		{
			GameObject a = Make(AnimalName(i), root);
			Add<Animation>(a);
			Add<SkinnedMeshRenderer>(a).material = new Material { name = a.name };
		}
	}

	GameObject UiRoot()
	{
		GameObject root = Make("UI Root", null, true, 0, -1000, 0);
		// A scale of 2/1080 maps 1080 UI units onto 2 world units, the full height that
		// orthographic size 1 shows. StartLabel at y -400 thus sits about 0.74 world units below
		// the centre.
		root.transform.localScale = Vector3.one * (2f / 1080);
		// The UI camera sits at the root's height, 10 units behind it.
		GameObject camera = Make("UI Camera", null, true, 0, -1000, -10);
		uiCamera = Add<Camera>(camera);
		uiCamera.orthographicSize = 1;
		Add<UICamera>(camera);
		return root;
	}

	static void Common(GameObject ui)
	{
		Add<TextContainer>(Make("TextContainer"));
		Add<MissionManager>(Make("MissionManager"));
		Add<MultiLang>(Label("Title", ui).gameObject).textID = 82;
		SoundManager sound = Add<SoundManager>(Make("SoundManager"));
		string[] effects = { "ItemAppear", "ItemEat", "Boom1", "Boom2", "PoopOut", "PoopIn", "Unbeat", "Firework", "Punch1", "Punch2", "GameStart", "GameOver", "CoinDrop", "ClickButton", "PopupOpen", "Appear" };
		// Each List<GameObject> field of SoundManager gets sounds. listEffect gets the 16 names
		// above. Any other field drops its first four characters and gets two entries, so a field
		// listX gets X1 and X2.
		foreach (FieldInfo f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(List<GameObject>)))
		{
			string[] names = f.Name == "listEffect" ? effects : new[] { f.Name.Substring(4) + "1", f.Name.Substring(4) + "2" };
			// Each sound starts inactive, with an AudioSource and a Sound script.
			f.SetValue(sound, names.Select(n => { GameObject s = Make(n, sound.gameObject, false); Add<AudioSource>(s); Add<Sound>(s); return s; }).ToList());
		}
	}

	void BuildLogo()
	{
		Logo logo = Add<Logo>(Make("Logo"));
		TweenAlpha tween = Add<TweenAlpha>(logo.gameObject);
		// The logo fades over 2 seconds and then calls ChangeMainUI on the Logo script.
		tween.duration = 2;
		tween.onFinished.Add(new EventDelegate(logo, "ChangeMainUI"));
	}

	void BuildLobby()
	{
		GameObject ui = UiRoot();
		Common(ui);
		Add<PlayService>(Make("PlayService"));
		Lobby lobby = Add<Lobby>(Make("Lobby", ui));
		LobbyPopup popup = Add<LobbyPopup>(Make("LobbyPopup", ui));
		// Only fadeOut starts active. Each stage fade and the exit fade start inactive and call
		// their Lobby or LobbyPopup method when done.
		lobby.fadeOut = Fade("fadeOut", ui, true, lobby, "FinishAppear");
		lobby.fadeInBeach = Fade("fadeInBeach", ui, false, lobby, "FinishStartBeach");
		lobby.fadeInStadium = Fade("fadeInStadium", ui, false, lobby, "FinishStartStadium");
		lobby.fadeInStadiumBaseBall = Fade("fadeInStadiumBaseBall", ui, false, lobby, "FinishStartStadiumBaseBall");
		lobby.fadeInGolf = Fade("fadeInGolf", ui, false, lobby, "FinishStartGolf");
		lobby.fadeInExit = Fade("fadeInExit", ui, false, popup, "ExitGame");
		lobby.Waiting = Make("Waiting", ui, false);
		Label("Waiting", lobby.Waiting).text = "Waiting...";
		lobby.BGMSource = Add<AudioSource>(Make("BGM", lobby.gameObject));
		Fill(lobby);
		// The start label sits 400 UI units below centre, with a collider of radius 100 so it can
		// be tapped.
		GameObject start = Make("StartLabel", ui, true, 0, -400);
		Add<MultiLang>(start).textID = 6;
		Add<UILabel>(start);
		Add<Collider>(start).radius = 100;

		string[] panels = { "Base", "gift", "coinGift", "StageSelector", "Message", "Mission", "Shop", "Setup", "Exit", "GoogleService", "FacebookService", "FacebookLeaderboard", "Renrivel", "GoogleLeaderboard", "RankSelector", "Friends" };
		// Each name must match a public LobbyPopup field, or GetField returns null and SetValue
		// throws. The panels start inactive and must exist before the lines below attach labels to
		// them.
		foreach (string panel in panels) typeof(LobbyPopup).GetField(panel).SetValue(popup, Make(panel, popup.gameObject, false));
		popup.giftCamera = Make("giftCamera", popup.gameObject);
		NewAnimal newAnimal = Add<NewAnimal>(Make("NewAnimal", popup.giftCamera));
		newAnimal.model = Make("model", newAnimal.gameObject);
		// WhiteOut starts inactive, and the NewAnimal scale tween starts disabled.
		newAnimal.WhiteOut = Add<TweenAlpha>(Make("WhiteOut", popup.giftCamera, false));
		Add<TweenScale>(newAnimal.gameObject).enabled = false;
		popup.GetCoin = Label("GetCoin", popup.coinGift);
		popup.TotalCoin = new[] { Label("TotalCoin", popup.coinGift) };
		popup.MessageContents = new[] { Label("MessageContents", popup.Message) };
		popup.RankInfo = new[] { Label("RankInfo", popup.GoogleService) };
		popup.MissionScrollGrid = Add<UIGrid>(Make("MissionScrollGrid", popup.Mission));
		// MissionOriginal is the inactive template for a mission row; GoogleOriginal below plays
		// the same role for a leaderboard row.
		GameObject mission = popup.MissionOriginal = Make("MissionOriginal", popup.Mission, false);
		popup.MissionIcon = Add<UISprite>(Make("MissionIcon", mission));
		popup.MissionIconTitle = new[] { Label("MissionIconTitle", mission) };
		popup.MissionContent = new[] { Label("MissionContent", mission) };
		popup.MissionLock = Make("MissionLock", mission);
		popup.MissionNew = Make("MissionNew", mission);
		Label("Lock", popup.MissionLock).text = "locked";
		Label("New", popup.MissionNew).text = "NEW";
		popup.GoogleScrollGrid = Add<UIGrid>(Make("GoogleScrollGrid", popup.GoogleLeaderboard));
		GameObject rank = popup.GoogleOriginal = Make("GoogleOriginal", popup.GoogleLeaderboard, false);
		popup.GoogleRank = new[] { Label("GoogleRank", rank) };
		popup.GoogleName = new[] { Label("GoogleName", rank) };
		popup.GoogleScore = new[] { Label("GoogleScore", rank) };
		popup.GoogleGoldBTN = Button("GoogleGoldBTN", popup.GoogleLeaderboard);
		popup.GoogleScoreBTN = Button("GoogleScoreBTN", popup.GoogleLeaderboard);
		popup.GoogleTimeBTN = Button("GoogleTimeBTN", popup.GoogleLeaderboard);
		// Each setup toggle calls SetSetupValue plus its name on LobbyPopup, passing the toggle
		// itself, and is stored in the field tgl plus that name, such as SetSetupValueBGM and
		// tglBGM.
		foreach (string name in new[] { "BGM", "SOUND", "PUSH", "EFFECT" })
		{
			UIToggle toggle = Add<UIToggle>(Make("tgl" + name, popup.Setup));
			toggle.onChange.Add(new EventDelegate(popup, "SetSetupValue" + name) { parameters = new object[] { toggle } });
			typeof(LobbyPopup).GetField("tgl" + name).SetValue(popup, toggle);
		}
		popup.iap = Add<IAP>(Make("IAP"));
		Fill(popup);

		PopupManager popups = Add<PopupManager>(Make("PopupManager", ui));
		popups.listPopups = new List<GameObject>();
		popups.PopupsRoot = Make("PopupsRoot", ui);
		// The out parameters write the PopupManager's panel, title and content fields directly.
		// The two-button, one-button and no-button popups each get their own set.
		GameObject two = Popup("Popups2Button", popups, out popups.Popups2Button, out popups.Popups2ButtonTitle, out popups.Popups2ButtonContent);
		popups.Popups2ButtonYes = Button("Popups2ButtonYes", two);
		popups.Popups2ButtonYesLabel = new[] { Label("YesLabel", popups.Popups2ButtonYes.gameObject) };
		popups.Popups2ButtonNo = Button("Popups2ButtonNo", two);
		popups.Popups2ButtonNoLabel = new[] { Label("NoLabel", popups.Popups2ButtonNo.gameObject) };
		GameObject one = Popup("Popups1Button", popups, out popups.Popups1Button, out popups.Popups1ButtonTitle, out popups.Popups1ButtonContent);
		popups.Popups1ButtonBTN = Button("Popups1ButtonBTN", one);
		popups.Popups1ButtonBTNLabel = new[] { Label("BTNLabel", popups.Popups1ButtonBTN.gameObject) };
		Popup("Popups0Button", popups, out popups.Popups0Button, out popups.Popups0ButtonTitle, out popups.Popups0ButtonContent);

		Animals animals = Add<Animals>(Make("Animals"));
		animals.animalsRoot = Make("animalsRoot", animals.gameObject);
		Animals66(animals.animalsRoot);
		animals.shadow = Make("shadow", animals.gameObject);
		animals.blackedMat = new Material { name = "blacked" };
		animals.width = 2;
	}

	// A popup template: a panel that fades and slides in, and scales away when it closes.
	static GameObject Popup(string name, PopupManager popups, out UIPanel panel, out UILabel[] title, out UILabel[] content)
	{
		// The panel starts inactive. The alpha and position tweens last 0.3 seconds; the scale
		// tween has the same length but starts disabled.
		GameObject g = Make(name, popups.gameObject, false);
		panel = Add<UIPanel>(g);
		Add<TweenAlpha>(g).duration = 0.3f;
		Add<TweenPosition>(g).duration = 0.3f;
		TweenScale scale = Add<TweenScale>(g);
		scale.duration = 0.3f;
		scale.enabled = false;
		title = new[] { Label("Title", g) };
		content = new[] { Label("Content", g) };
		return g;
	}

	void BuildStage()
	{
		GameObject ui = UiRoot();
		Common(ui);
		// Looked up once, so all five item templates share the Item layer.
		int itemLayer = LayerMask.NameToLayer("Item");
		IGUEvent events = Add<IGUEvent>(Make("IGUEvent", ui));
		events.fadeOut = Add<TweenAlpha>(Make("fadeOut", ui));
		Add<GameManager>(Make("GameManager")).labelScore = new[] { Label("labelScore", ui) };
		TimeManager time = Add<TimeManager>(Make("Time", ui));
		// Each List<GameObject> field of TimeManager gets ten inactive children, named after the
		// field minus its first four characters plus a digit, so a field listX gets X 0 to X 9.
		foreach (FieldInfo f in typeof(TimeManager).GetFields().Where(f => f.FieldType == typeof(List<GameObject>)))
			f.SetValue(time, Enumerable.Range(0, 10).Select(d => Make(f.Name.Substring(4) + " " + d, time.gameObject, false)).ToList());

		ControlManager control = Add<ControlManager>(Make("ControlManager"));
		control.uiCamera = uiCamera;
		// The pad's anchor sits 700 UI units left of and 300 below centre. Its background collider
		// of radius 150 is the touch area.
		GameObject pad = Make("Pad", Make("Anchor", ui, true, -700, -300));
		Add<Collider>(Make("Sprite PADBG", pad)).radius = 150;
		control.PadPoint = Make("PadPoint", pad);

		// The player sits half a unit above the origin on the Player layer, with a collider of
		// radius 0.5.
		Player player = Placed<Player>("Player", LayerMask.NameToLayer("Player"), 0.5f, 0, 0.5f, 0);
		player.agent = Add<NavMeshAgent>(player.gameObject);
		player.foodGage = Add<UISprite>(Make("foodGage", ui));
		player.life = 2;
		player.speed = 6;
		player.growSpeed = 9;
		player.growRate = 2;
		player.Hungry = 40;
		player.noCaptureLength = 1.5f;

		GameObject view = Make("Main Camera", null, true, 0, 20, 0);
		// The camera is 20 units up and turned 90 degrees about x, so it looks straight down, and
		// 180 degrees about y. Orthographic size 7 shows 14 world units of height.
		view.transform.rotation = Quaternion.Euler(90, 180, 0);
		CameraManager cameras = Add<CameraManager>(view);
		cameras.mainCamera = Add<Camera>(view);
		cameras.mainCamera.orthographicSize = 7;
		cameras.Player = player.gameObject;
		MiniMapManager minimap = Add<MiniMapManager>(Make("MiniMap", null, true, 0, 30, 0));
		minimap.Player = player.gameObject;
		minimap.subCamera = Add<Camera>(minimap.gameObject);

		EnemyManager enemies = Add<EnemyManager>(Make("EnemyManager"));
		enemies.waitTime = 2;
		enemies.labelKillNumber = new[] { Label("labelKillNumber", ui) };
		// The enemy template starts inactive and sits at the root, not under EnemyManager.
		Enemy enemy = Placed<Enemy>("Enemy", LayerMask.NameToLayer("Enemy"), 0.5f, 0, 0.5f, 0, false);
		enemy.agent = Add<NavMeshAgent>(enemy.gameObject);
		GameObject capture = Make("Capture", enemy.gameObject);
		capture.layer = LayerMask.NameToLayer("Capture");
		Add<Collider>(capture).radius = 1f;
		// The Capture child, on its own layer with a collider of radius 1, links back to its Enemy
		// through Parent.
		Add<Capture>(capture).Parent = enemy;
		enemies.enemyOriginal = enemy.gameObject;

		PathManager paths = Add<PathManager>(Make("PathManager"));
		// Makes two loops, Path20 and Path14, each with eight Gen points in order around the edge.
		// For size 20, x spans -20 to 20 and z spans -16 to 16, since depth is scaled by 0.8.
		foreach (float size in new[] { 20f, 14f })
		{
			GameObject path = Make("Path" + size, paths.gameObject);
			Add<Paths>(path);
			foreach (Vector3 corner in new[] { new Vector3(1, 0, 1), new Vector3(0, 0, 1), new Vector3(-1, 0, 1), new Vector3(-1, 0, 0), new Vector3(-1, 0, -1), new Vector3(0, 0, -1), new Vector3(1, 0, -1), new Vector3(1, 0, 0) })
				Add<Gen>(Make("Gen", path, true, corner.x * size, 0.5f, corner.z * size * 0.8f));
		}

		PeopleManager people = Add<PeopleManager>(Make("PeopleManager"));
		string[] kinds = { "People", "swimer", "referee", "playerBlue", "playerRed" };
		for (int i = 0; i < kinds.Length; i++)
		{
			// People stand on a circle of radius 5, spaced 1.3 radians apart; i = 1 is at about
			// (1.34, 0.5, 4.82). Only the first one is named plain People.
			People person = Add<People>(Make(kinds[i] == "People" ? "People" : "People " + kinds[i], people.gameObject, true, 5 * (float)Math.Cos(i * 1.3), 0.5f, 5 * (float)Math.Sin(i * 1.3)));
			person.model = Make("model", person.gameObject);
			person.ani = Add<Animation>(person.model);
			person.agent = Add<NavMeshAgent>(person.gameObject);
			Add<Collider>(person.gameObject).radius = 0.5f;
			// Each later person gets the bool field matching its kind, such as swimer, set to
			// true. The first gets none.
			if (i > 0) typeof(People).GetField(kinds[i]).SetValue(person, true);
		}

		CharacterManager characters = Add<CharacterManager>(Make("CharacterManager"));
		// Every field starting with root gets a child named after the rest of its name, and the
		// field list plus that rest gets an empty list. rootAnimals gets all 66 animals; the
		// others get two children with an Animation, named the root plus 1 and 2.
		foreach (FieldInfo f in typeof(CharacterManager).GetFields().Where(f => f.Name.StartsWith("root")))
		{
			GameObject root = Make(f.Name.Substring(4), characters.gameObject);
			f.SetValue(characters, root);
			typeof(CharacterManager).GetField("list" + f.Name.Substring(4)).SetValue(characters, new List<GameObject>());
			if (f.Name == "rootAnimals") Animals66(root);
			else foreach (string n in new[] { "1", "2" }) Add<Animation>(Make(root.name + n, root));
		}

		ItemManager items = Add<ItemManager>(Make("ItemManager"));
		items.waitTime = 5;
		items.coin = Item<Coin>("coin", itemLayer).gameObject;
		items.unbeat = Item<Unbeat>("unbeat", itemLayer).gameObject;
		items.poop = Item<Poop>("poop", itemLayer).gameObject;
		items.bomb = Item<Bomb>("bomb", itemLayer).gameObject;
		items.food = Item<Food>("food", itemLayer).gameObject;
		items.foodModels = Make("foodModels", items.gameObject, false);
		items.unbeatModels = Make("unbeatModels", items.gameObject, false);
		foreach (string n in new[] { "apple", "fish", "bone" }) Make(n, items.foodModels);
		foreach (string n in new[] { "star", "mushroom" }) Make(n, items.unbeatModels);

		EffectManager effects = Add<EffectManager>(Make("EffectManager"));
		// Each GameObject field of EffectManager becomes an inactive object with one child named
		// after the field plus effect.
		foreach (FieldInfo f in typeof(EffectManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			GameObject root = Make(f.Name, effects.gameObject, false);
			Make(f.Name + " effect", root);
			f.SetValue(effects, root);
		}

		BGMManager bgm = Add<BGMManager>(Make("BGMManager"));
		foreach (string n in new[] { "Track1", "Track2", "Track3" }) Add<AudioSource>(Make(n, bgm.gameObject, false));
		Add<MapManager>(Make("MapManager")).whiteBuilding = new Material { name = "whiteBuilding" };
		// Makes two buildings on the Map layer, at x 10 and -12, 2 units up and 6 back, each with
		// a collider of radius 3.
		foreach (float x in new[] { 10f, -12f })
			Placed<MeshRenderer>("Building", LayerMask.NameToLayer("Map"), 3, x, 2, -6).material = new Material { name = "building" };
	}

	static T Item<T>(string name, int layer) where T : ItemBase, new()
	{
		// Item templates start inactive. The look object is the model's first child, and minimap
		// is a separate child.
		T item = Placed<T>(name, layer, 0.5f, 0, 0.5f, 0, false);
		item.model = Make("model", item.gameObject);
		Make(name + " look", item.model);
		item.minimap = Make("minimap", item.gameObject);
		return item;
	}
}
