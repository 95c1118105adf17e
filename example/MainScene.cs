// The "Main" (menu) scene built in code: the objects, names, tags, layers and inspector values the menu's scripts
// read, and the Button clicks and TouchButton targets a designer would wire.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static SceneKit;

public static class MainScene
{
	// store characters by price group (prefabs named after the character keys)
	public static readonly string[] Gold = { "boy1", "boy2", "boy3", "boystudy", "boymohican", "boyfashion", "girl1", "girl2", "girl3",
		"girlteacher", "girlgovernment", "girlyoga" };
	public static readonly string[] LowPrice = { "boymoviestar", "boysinger", "boyartist", "boyfootball", "boypolice", "boychef", "boydiver",
		"boygagman", "girluniversity", "girlstewardess", "girlmodel", "girlarmy", "girlwife", "girldesigner" };
	/// <summary>
	/// The three lists hold 12, 14 and 6 keys; their total of 32 sets the store camera's pan range
	/// in BuildCharacterStore.
	/// </summary>
	public static readonly string[] HighPrice = { "boydoctor", "boypolitician", "boyjudge", "girlnice", "girlanchor", "girlleader" };

	/// <summary>
	/// Loads from a Sounds folder under Resources; a missing clip, or an asset of another type,
	/// gives null.
	/// </summary>
	static AudioClip Clip(string name) { return Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip; }

	static HJCamTrans Cam(float size, float x, float y, float z, float rx, float ry = 0)
	{
		// Only the x and y rotations are given, so z stays 0.
		return new HJCamTrans { size = size, position = new Vector3(x, y, z), rotationV3 = new Vector3(rx, ry, 0) };
	}

	static Vector3[] Row(float y)
	{
		var v = new Vector3[5];
		// For example, Row(-300) gives x = 200, 400, 600, 800 and 1000 at y -300.
		for (int i = 0; i < 5; i++) v[i] = new Vector3(200 + 200 * i, y, 0);
		return v;
	}


	public static void Build()
	{
		// camera, light, event system, canvas
		var camPR = new[] {
			Cam(8, 96, -98, -20, 5),                                                    // 0 chapter select
			Cam(4, 90, -99, -10, 5), Cam(4, 94, -99, -10, 5), Cam(4, 98, -99, -10, 5),  // 1-3 chapters
			Cam(6, 102, -94, 5, 20),                                                    // 4 chapter 4: the castle
			Cam(8, 0, -98, -20, 5),                                                     // 5 dream view
			Cam(4, -9, -99, -10, 5), Cam(4, -6, -99, -10, 5), Cam(4, -3, -99, -10, 5),  // 6-10 dreams 1-5
			Cam(4, 0, -99, -10, 5), Cam(4, 3, -99, -10, 5),
			Cam(10, 10, 30, 0, 90) };                                                   // 11 the 3D dream map
		// The camera starts at entry 5, the dream view, with its size of 8; its rotation is not
		// set here.
		var camObj = Obj("Main Camera", null, camPR[5].position, "MainCamera");
		var cam = camObj.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = camPR[5].size;
		camObj.AddComponent<CameraTouchMoveUpDown>();
		Obj("Directional light").AddComponent<Light>();
		Obj("EventSystem").AddComponent<EventSystem>();
		var canvas = UI("Canvas", null).transform;
		// The canvas scales against a 1280 x 720 reference.
		canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);

		// managers
		Managers();
		Manager<SoomlaIABServiceTrigger>();
		Add<PlayMusic>(Obj("PlayMusic"), "clipMain", Clip("WMBG"));
		var mm = Manager<MenuManager>();
		var iap = Manager<IAPManager>();

		// splash and logo
		var logo = Label("Logo", canvas);
		var splash = Img("PanelSplash", canvas);
		// The logo label made just above goes to the splash, along with fades of 3 seconds in and
		// 1 second out.
		Add<SplashScreen>(splash.gameObject, "childImage", Img("ImageSplash", splash.transform), "txt", Label("TextSplash", splash.transform, "presents"),
			"logo", logo.transform, "fadeInDuration", 3f, "fadeOutDuration", 1f);

		// reality: chapters (3D, TouchButton) and the castle of chapter 4
		var chapts = Obj("BtnChapts");
		// The chapter cubes stand at x 90, 94, 98 and 102, y -100, the same x values as camPR
		// entries 1 to 4. Each cube sends TouchChapt to the MenuManager.
		for (int i = 1; i <= 4; i++) Add<TouchButton>(Cube("BtnChapt" + i, chapts.transform, new Vector3(86 + 4 * i, -100, 0)), "target", mm.transform, "methodName", "TouchChapt");
		// The castle stands 20 units behind chapter 4's cube.
		var castle = Cube("Castle", null, new Vector3(102, -100, 20));
		// dream: the dream buttons (3D, TouchButton)
		var dreams = Obj("BtnDreams");
		string[] dreamNames = { "dream1", "dream2", "dream3", "dream4", "dream5", "dream6", "dreamNext" };
		// The dream cubes stand from x -9 to 9 in steps of 3, and the first five match the x of
		// camPR entries 6 to 10. Each cube sends TouchMenu to the MenuManager.
		for (int i = 0; i < dreamNames.Length; i++) Add<TouchButton>(Cube(dreamNames[i], dreams.transform, new Vector3(-9 + 3 * i, -100, 0)), "target", mm.transform, "methodName", "TouchMenu");

		// menu buttons
		Btn("BtnReality", canvas, () => mm.TouchMenu("reality"), "Reality");
		Btn("BtnDream", canvas, () => mm.TouchMenu("dream"), "Dream");
		var levels = UI("BtnLevels", canvas).transform;
		for (int i = 1; i <= 5; i++)
		{
			// n is declared inside the loop body, so each click passes its own name, BtnLevel01
			// through BtnLevel05.
			string n = string.Format("BtnLevel{0:00}", i);
			// i.ToString() is evaluated immediately, so the labels read 1 to 5.
			Btn(n, levels, () => mm.TouchLevel(n), i.ToString());
		}
		UI("ButtonLevelsInDream", canvas);
		// The level button template sits under a prefab root and reaches MenuManager as
		// prefBtnLevel.
		var prefBtnLevel = UI("BtnLevel", Prefab("BtnLevelPrefab").transform);
		prefBtnLevel.AddComponent<Image>();
		prefBtnLevel.AddComponent<Button>();
		Label("Text", prefBtnLevel.transform);
		var btnTurnLeft = Btn("BtnTurnLeft", canvas, () => mm.TouchTurnLeft());
		var btnBack = Btn("BtnBackToChapters", canvas, () => mm.TouchBackToChapters());
		var btnAbout = Btn("BtnAbout", canvas, () => mm.TouchAbout());
		var btnSetting = Btn("BtnSetting", canvas, () => mm.TouchSetting());
		Add<ButtonLeaderboard>(Btn("BtnLeaderboard", canvas).gameObject);
		Add<ButtonAchievement>(Btn("BtnAchievement", canvas).gameObject);

		// about overlay
		var about = UI("MenuAbout", canvas, false).transform;
		Add<TextMultiLang>(Label("aboutText", about).gameObject);
		Btn("BtnFacebook", about, () => mm.Facebook());
		Btn("BtnTwitter", about, () => mm.Twitter());
		Btn("BtnNanoo", about, () => mm.Nanoo());
		Btn("BtnBackAbout", about, () => mm.TouchBack());

		// setting overlay
		var setting = UI("MenuSetting", canvas, false).transform;
		// Each of the four names gets its own label with a TextMultiLang.
		foreach (var tag in new[] { "settingTitle", "soundLabel", "musicLabel", "debugLabel" }) Add<TextMultiLang>(Label(tag, setting).gameObject);
		Btn("BtnSoundOn", setting, () => mm.Sound(true));
		Btn("BtnSoundOff", setting, () => mm.Sound(false));
		Btn("BtnMusicOn", setting, () => mm.Music(true));
		Btn("BtnMusicOff", setting, () => mm.Music(false));
		Btn("BtnDebugOn", setting, () => mm.Debug(true));
		Btn("BtnDebugOff", setting, () => mm.Debug(false));
		Add<ButtonQuality>(Btn("BtnQuality", setting, null, "").gameObject);
		Add<ButtonRate>(Btn("BtnRate", setting, null, "Rate").gameObject);
		var rateCoins = Label("getCoinsWhenRate", setting);
		Add<TextMultiLang>(rateCoins.gameObject);
		Add<OnEnableGetCoinsWhenRate>(rateCoins.gameObject);
		Btn("BtnBackSetting", setting, () => mm.TouchBack());

		// coin store
		var txtCoin = Label("TextCoin", canvas, "0");
		var panelIAP = UI("PanelIAP", canvas, false);
		Add<TextMultiLang>(Label("shopTitle", panelIAP.transform).gameObject);
		// k copies i for the closure; a for loop's own variable is shared by all closures, so
		// every button would otherwise pass the value i has after the loop, 6.
		for (int i = 1; i <= 5; i++) { int k = i; Btn("BtnCoin" + i, panelIAP.transform, () => iap.Buy(k)); }
		Btn("BtnRestore", panelIAP.transform, () => iap.Restore());
		Btn("BtnRemoveAds", panelIAP.transform, () => iap.RemoveAds());
		Btn("BtnRewardedVideo", panelIAP.transform, () => Singleton<ADManager>.Instance.ShowRewardedVideo());
		Btn("BtnCloseIAP", panelIAP.transform, () => panelIAP.SetActive(false));
		// The coin store opens from BtnShop and closes from BtnCloseIAP.
		Btn("BtnShop", canvas, () => panelIAP.SetActive(true));
		var indicator = UI("PanelIndicator", canvas, false);
		indicator.AddComponent<PanelIndicator>();
		Add<IAPManager>(iap.gameObject, "txtCoin", txtCoin, "panelIAP", panelIAP, "panelIndicator", indicator);

		// character store: the characters stand in a row at y -40; the store camera pans along x carrying the selector
		BuildCharacterStore(canvas, camObj);

		// ending: the stars and the panel
		var panelEnding = Img("PanelEnding", canvas);
		Add<PanelEnding>(panelEnding.gameObject, "auDialog", Clip("auDialog"), "auEnding", Clip("WMEnding"));
		Label("Text", panelEnding.transform);
		Img("Image", panelEnding.transform);
		Btn("BtnBack", panelEnding.transform, () => panelEnding.gameObject.SetActive(false));
		Btn("BtnShare", panelEnding.transform).gameObject.AddComponent<ShotShare>();
		for (int i = 1; i <= 3; i++)
		{
			// The stars stand at x 0, 4 and 8, y -94, and each gets its number from 1 to 3 and the
			// ending panel.
			var star = Cube("Star" + i, null, new Vector3(-4 + 4 * i, -94, 0));
			star.AddComponent<SelfRotate>();
			Add<ButtonStar>(star, "auButton", Clip("auButton"), "panelEnding", panelEnding, "star", i);
		}
		// The panel is hidden only after the stars hold a reference to it.
		panelEnding.gameObject.SetActive(false);

		MessageBox(canvas);

		// the 3D dream map: five prefabs of level buttons (a cube with a label), laid out by MakeMainButtons
		var s = new GameObject[5];
		// Builds five template prefabs, LevelButtonS1 to LevelButtonS5, each with a mesh, a
		// self-rotation, ButtonMainLevel and a text label on its own canvas; MakeMainButtons gets
		// them as s1 to s5.
		for (int i = 0; i < 5; i++)
		{
			var p = Prefab("LevelButtonS" + (i + 1));
			p.AddComponent<MeshFilter>();
			p.AddComponent<MeshRenderer>();
			p.AddComponent<SelfRotate>();
			p.AddComponent<ButtonMainLevel>();
			Label("Text", UI("LabelCanvas", p.transform).transform);
			s[i] = p;
		}
		Add<MakeMainButtons>(Obj("MakeMainButtons"), "s1", s[0], "s2", s[1], "s3", s[2], "s4", s[3], "s5", s[4]);

		// MenuManager is wired last, once every object it references exists. The chapter rows of
		// level buttons step down by 20, from y -300 for chapter 1 to y -360 for chapter 4.
		Add<MenuManager>(mm.gameObject, "btnTurnLeft", btnTurnLeft, "castle", castle, "cameraObj", camObj, "camPR", camPR,
			"posCh1BtnLevels", Row(-300), "posCh2BtnLevels", Row(-320), "posCh3BtnLevels", Row(-340), "posCh4BtnLevels", Row(-360),
			"menuAbout", about, "menuSetting", setting, "btnBack", btnBack, "btnAbout", btnAbout, "btnSetting", btnSetting,
			"cameraSmooth", 3f, "prefBtnLevel", prefBtnLevel);
	}

	static void BuildCharacterStore(Transform canvas, GameObject mainCam)
	{
		var store = Obj("StoreCharacters");
		var characters = Obj("Characters", store.transform);
		// The store camera stands at (0,-40,-10), level with the character row at y -40, with an
		// orthographic size of 4.
		var storeCam = Obj("StoreCamera", store.transform, new Vector3(0, -40, -10), "MainCamera");
		var c = storeCam.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = 4;
		// MAX_X = 5 * (32 - 1) = 155, which leaves room for one 5-unit step per character after
		// the first.
		Add<CameraTouchMoveLeftRight>(storeCam, "MIN_X", 0f, "MAX_X", 5f * (Gold.Length + LowPrice.Length + HighPrice.Length - 1));
		// As a child placed 10 units in front of the store camera, the selector trigger moves with
		// every pan.
		var selector = Obj("Selector", storeCam.transform, new Vector3(0, 0, 10));
		selector.AddComponent<BoxCollider>().isTrigger = true;
		Add<SelectCharacterCollision>(selector, "auCollision", Clip("auCollision"), "characters", characters.transform);

		var panel = UI("PanelCharacters", canvas);
		Label("characterName", panel.transform);
		var buy = Btn("BtnBuy", panel.transform, null, "");
		// ButtonBuyCharacter gets the store root and the menu camera.
		var bbc = Add<ButtonBuyCharacter>(buy.gameObject, "StoreCharacters", store, "mainCam", mainCam.GetComponent<Camera>());
		Btn("BtnCloseCharacters", panel.transform, () => bbc.CloseThisPanel());
		Add<LoadCharacters>(characters, "panelCharacters", panel);
		characters.AddComponent<BuyChararcter>();
		// Each price group becomes an array of prefabs in the same order as its list.
		Add<PlayerManager>(Obj("PlayerManager"), "charactersGold", Characters(Gold), "charactersLowPrice", Characters(LowPrice),
			"charactersHighPrice", Characters(HighPrice));
		// Opening the store hides the menu camera and shows the store and its panel; the button
		// carries EnableIfCoins.
		Btn("BtnCharacters", canvas, () => { mainCam.SetActive(false); store.SetActive(true); panel.SetActive(true); }).gameObject.AddComponent<EnableIfCoins>();
		panel.SetActive(false);
		// The store, together with its camera and selector, starts inactive after all its children
		// have been wired.
		store.SetActive(false);
	}

	// a store character: an Animator and a body with a renderer, named after its key
	public static GameObject[] Characters(string[] keys)
	{
		// Makes one prefab per key, in the same order, each with an Animator on the root and a
		// Body child with a mesh renderer.
		return Array.ConvertAll(keys, k =>
		{
			var p = Prefab(k);
			p.AddComponent<Animator>();
			var body = Obj("Body", p.transform);
			body.AddComponent<MeshFilter>();
			body.AddComponent<MeshRenderer>();
			return p;
		});
	}
}
