// The level scenes (Chapter1-4, Dream1-5) built in code when the game loads them: camera, managers, panels, dialog
// bubbles, weather and decor, boundaries, and the 40 levels of the stage (objects tagged "Level", "Level01".."Level40",
// copies of the layouts in LevelLayouts). Which level shows what: level n of every scene plays layout (n-1) % 8 below,
// except the story levels named after the list. Every level has 10 moves; level 40 shows "All Stages Clear!".
//   1 Walk     tap NodeGoal: the player walks over two linked roads, picks up courage and a coin, reaches the goal
//              (Chapter1 1: "Stage 1 Clear!"). NodeHigh can't be reached; NodeBlocked lies behind a Static block: the
//              player stops short.
//   2 Rotate   swipe NodeR2 left: the road turns a quarter around the player; swipe NodeR1 up: it rises a step and
//              links to NodeGoal's road. Swipe NodeR2 right: it hits BlockR and turns back with a spark; swipe NodeR1
//              down twice: the second move hits BoundaryFloor, which flashes, and the road goes back.
//   3 Pad      tap NodePad: the player stops on the pad, which raises its road a step, linking it to NodeGoal's road.
//   4 Walker   People1 (Enemy1) walks the roads and turns at their ends; meeting the player blocks both (dialog 3001).
//   5 Pursuer  People2 (Enemy2) chases the player over linked roads and fails the level on contact; swipe NodeP2 up to
//              break the link, then tap NodeGoal.
//   6 Ghosts   Ghost2 (a pursuer) fails the level on contact, so does Ghost1 (a walker: tap NodeEnd to meet it first);
//              Ghost3 (particles) walks.
//   7 Cannons  CannonSide stands linked to the player's road; swipe NodeC1 down: it fires along its open side (a hit
//              stuns People1, a hit on the player fails the level) and CannonTop, now linked, fires from above. Tap
//              NodeSafe or NodeGoal to get out of the line of fire.
//   8 Crush    swipe NodeR2 left: the road turns into People1 below, who falls; swipe NodeR1 down: it crushes People3;
//              either fails the level. Swipe NodeR1 up, then tap NodeGoal.
// Story levels: the Queen (she talks, walks to NodeQueenTarget and raises her road) in Chapter2 3 and 5, Chapter3 5 and
// Chapter4 4; Chapter2 4: a Baton on the way to NodeGoal (dialog 2041); Chapter2 6: People3 stands by the road;
// Chapter4 5: tap NodeGoal1, the road sinks to the deep roads, the Wizard appears in flames and talks (4061), tap
// NodeGoal2 (4081), BtnGameEnd ends the story. Dream1 1 and 2 show the turn and zoom guides; in Dream5 the
// RocketLauncher fires at the player every 10 s. Weather (Environment): Chapter4 and the dreams (not Dream1 1-10),
// in levels 3-5 and 8-10 of every ten.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static SceneKit;

public static class LevelScene
{
	static GameObject Panel(string name, Transform canvas, string text = null)
	{
		var p = Img(name, canvas).gameObject;
		p.AddComponent<PausePlay>();
		if (text != null) Label("Text", p.transform, text);
		p.SetActive(false);
		return p;
	}

	public static void Build(string sceneName)
	{
		bool dream = sceneName.StartsWith("Dream");
		var players = Prefabs.Players();

		// managers
		Managers();
		Manager<GoalManager>();
		Manager<TouchRoadWithRay>();
		var iap = Manager<IAPManager>();
		Manager<PlayerManager>("players", players, "charactersGold", new GameObject[0], "charactersLowPrice", new GameObject[0],
			"charactersHighPrice", new GameObject[0]);
		var rm = Manager<RoadManager>("movements", 10, "rotateGuider", Obj("RotateGuider"), "spark", Prefabs.Spark);
		var start = Obj("Start");
		start.transform.rotation = Quaternion.Euler(0, 90, 0);
		rm.start = start.transform;
		var lm = Manager<LevelManager>();
		Obj("EventSystem").AddComponent<EventSystem>();

		// camera: follows the player from (10, 7, 10); two-finger turn and pinch; background planes
		var camObj = Obj("Main Camera", null, new Vector3(10, 7, 10), "MainCamera");
		camObj.transform.rotation = Quaternion.LookRotation(new Vector3(-10, -7, -10));
		var cam = camObj.AddComponent<Camera>();
		cam.orthographic = true;
		Add<CameraFollowPlayer>(camObj, "smooth", 3f);
		Add<Camera2TouchMovement>(camObj, "minSize", 2f, "maxSize", 8f);
		Add<PinchCamera2>(camObj, "minSize", 2f, "maxSize", 8f, "orthoZoomSpeed", .001f);
		var bg2 = Obj("BackgroundPlane2", camObj.transform);
		var bg3 = Obj("BackgroundPlane3", camObj.transform);
		foreach (var bg in new[] { bg2, bg3 })
		{
			bg.AddComponent<MeshFilter>();
			bg.AddComponent<MeshRenderer>();
		}
		var sky = new Color(.2f, .3f, .8f);
		Add<BackgroundPlane2>(bg2, "colorTopLeft", sky, "colorTopRight", sky, "colorBottomLeft", Color.black, "colorBottomRight", Color.black);
		Add<BackgroundPlane3>(bg3, "colorTopLeft", Color.white, "colorTopRight", Color.white, "colorBottomLeft", Color.clear, "colorBottomRight", Color.clear);

		// weather, decor, boundaries
		var env = Obj("Environment");
		env.AddComponent<ParticleSystem>();
		env.AddComponent<ParticleSystemRenderer>();
		env.AddComponent<Environment>();
		var decor = Obj("Decor");
		decor.AddComponent<CombineMeshes>();
		for (int i = 0; i < 3; i++)
		{
			var star = Obj("FallingStar", decor.transform);
			star.AddComponent<TrailRenderer>();
			star.AddComponent<FallingStar>();
		}
		var flare = Obj("MovingFlare", decor.transform);
		flare.AddComponent<LensFlare>();
		Add<MovingFlare>(flare, "flares", new[] { Resources.Load("Flares/Sun", typeof(Flare)) as Flare });
		var bounds = Obj("Boundaries");
		var floor = Prefabs.Box("BoundaryFloor", bounds.transform, new Vector3(0, -2.5f, 0), new Vector3(40, 1, 40), "Boundary", true);
		floor.AddComponent<ObjectFadeInOut>();
		Add<DrawBoundary>(bounds, "boundaryCF", floor.transform);

		// UI: moves and coins, panels, the coin store, the message box, the God bubble, the touch guides
		var canvas = UI("Canvas", null).transform;
		canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
		LevelServices.Add(canvas);
		rm.textMovements = Label("TextMoves", canvas, "10");
		var txtCoin = Label("TextCoin", canvas, "0");
		var completed = Panel("PanelMissionCompleted", canvas, "");
		Btn("BtnGoNext", completed.transform, () => lm.GoNext(), "Go next");
		Btn("BtnReplay", completed.transform, () => lm.Replay(), "Replay");
		Btn("BtnMainMenu", completed.transform, () => lm.GotoMain(), "Main menu");
		var failed = Panel("PanelMissionFailed", canvas, "Failed");
		Btn("BtnReplay", failed.transform, () => lm.Replay(), "Replay");
		Btn("BtnReplayCoins", failed.transform, () => lm.Replay(3), "Replay now (3 coins)");
		Btn("BtnMainMenu", failed.transform, () => lm.GotoMain(), "Main menu");
		var fine = Panel("PanelGameFine", canvas, "Fine");
		Btn("BtnMainMenu", fine.transform, () => lm.GotoMain(), "Main menu");
		var failedMove = Panel("PanelFailedMove", canvas, "No moves left");
		Btn("BtnBuyMoves", failedMove.transform, () => iap.BuyMove(), "5 moves for 5 coins");
		Btn("BtnReplay", failedMove.transform, () => { failedMove.SetActive(false); lm.Replay(); }, "Replay");
		Btn("BtnMainMenu", failedMove.transform, () => lm.GotoMain(), "Main menu");
		var boughtMove = Panel("PanelBoughtMove", canvas, "+5 moves");
		Btn("BtnOk", boughtMove.transform, () => { boughtMove.SetActive(false); lm.Pause(false); }, "OK");
		var panelIAP = Panel("PanelIAP", canvas, "Coins");
		for (int i = 1; i <= 5; i++) { int k = i; Btn("BtnCoin" + i, panelIAP.transform, () => iap.Buy(k)); }
		Btn("BtnCloseIAP", panelIAP.transform, () => panelIAP.SetActive(false), "Close");
		var noCoins = Panel("PanelNotEnoughCoins", canvas, "Not enough coins");
		Btn("BtnCoinStore", noCoins.transform, () => { noCoins.SetActive(false); panelIAP.SetActive(true); }, "Coin store");
		Btn("BtnClose", noCoins.transform, () => noCoins.SetActive(false), "Close");
		var indicator = UI("PanelIndicator", canvas, false);
		indicator.AddComponent<PanelIndicator>();
		var quit = Panel("PanelQuit", canvas);
		quit.AddComponent<PauseGamePlay>();
		var info = Label("StageInfo", quit.transform);
		info.gameObject.AddComponent<StageInfo>();
		((RectTransform)quit.transform).sizeDelta = new Vector2(200, 100);
		Add<UIAutoResizeFromUIElement>(quit, "text", info);
		Btn("BtnYes", quit.transform, () => lm.GotoMain(), "Yes");
		Btn("BtnNo", quit.transform, () => quit.SetActive(false), "No");
		Btn("BtnPause", canvas, () => quit.SetActive(true), "II");
		if (sceneName == "Chapter4") Btn("BtnGameEnd", canvas, () => lm.GameEnd(), "The End");
		var guide = UI("PanelTouchesGuide", canvas);
		var turnGuide = Label("RotationGuide", guide.transform, "Turn with two fingers").gameObject;
		var zoomGuide = Label("ZoomGuide", guide.transform, "Pinch to zoom").gameObject;
		turnGuide.SetActive(false);
		zoomGuide.SetActive(false);
		Add<PanelTouchesGuide>(guide, "rotationGuide", turnGuide, "zoomGuide", zoomGuide);
		var god = UI("God", canvas);
		god.AddComponent<Animator>();
		Label("Text", god.transform);
		god.AddComponent<CanvasDialog>();
		MessageBox(canvas);
		Add<IAPManager>(iap.gameObject, "txtCoin", txtCoin, "panelIAP", panelIAP, "panelBoughtMove", boughtMove,
			"panelNotEnoughCoins", noCoins, "panelIndicator", indicator, "panelFailedMove", failedMove);

		// the rocket launcher (firing only in Dream5: elsewhere its interval outlasts any level)
		var rocket = Add<RocketLauncher>(Obj("RocketLauncher"), "prefabsBullet", Prefabs.Rocket, "interval", sceneName == "Dream5" ? 10 : 36000);
		Add<LevelManager>(lm.gameObject, "panelMissionCompleted", completed, "panelMissionFailed", failed, "panelGameFine", fine,
			"panelFailedMove", failedMove, "panelTouchesGuide", guide, "panelNotEnoughCoins", noCoins, "rocketLauncher", rocket);

		// the 40 levels
		for (int i = 1; i <= 40; i++)
			LevelLayouts.Build(sceneName, i, Obj(string.Format("Level{0:00}", i), null, Vector3.zero, "Level").transform);
	}
}
