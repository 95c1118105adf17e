// The menus, through the example's Main scene: splash, menus, dream map, settings, texts and boxes, music.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests the Main scene: splash, chapter and dream menus, locks, drag limits, settings, localized
/// texts and music. Each loads Main afresh and lets it run a few seconds before the input.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// These message tags must each resolve to non-empty text, in English and in Korean.
	/// </summary>
	static readonly string[] Tags = { "appExit", "chooseAgain", "getCoinsWhenRate", "gotCoins", "gotNoAdsItem", "gotNoAdsItemMsg",
		"newMap", "notEnoughCoins", "notEnoughCoinsGoIAP", "purchaseCancel", "restored", "reward", "rewardedTitle", "waitingForAds",
		"waitingForAdsMessage" };

	static void LoadMain(float seconds = 5) { Host.LoadScene("Main"); Host.RunSeconds(seconds); }
	static bool On(string path) => ExampleInput.Find(path)?.activeInHierarchy == true;
	static Button Btn(string path) => ExampleInput.Find(path).GetComponent<Button>();
	/// <summary>
	/// Whether the button's number label is enabled, which locked levels keep off.
	/// </summary>
	static bool NumberShown(string path) => ExampleInput.Find(path).GetComponentInChildren<Text>().enabled;
	/// <summary>
	/// The music is the second AudioSource under AudioManager.
	/// </summary>
	static AudioSource Music => Find("AudioManager").GetComponentsInChildren<AudioSource>()[1];

	[Fact]
	public void Splash_ShownOncePerRun_ThenLogo()
	{
		// The base sets SplashShown to true, so it is cleared here to get the splash.
		SceneManager.SplashShown = false;
		LoadMain(1);
		Assert.True(On("PanelSplash"));
		Assert.False(On("Logo"));
		Assert.True(PlayerPrefs.HasKey("AppExecutionFirstTime"));
		Host.RunSeconds(3.2f);
		Assert.False(On("PanelSplash"));
		Assert.True(On("Logo"));
		// SplashShown stays set for the rest of the run, so a second load skips the splash.
		LoadMain(0.1f);
		Assert.False(On("PanelSplash"));
	}

	[Fact]
	public void Menus_Chapter4TurnsLeftAroundCastle_BackOverlaysAndDream6()
	{
		LoadMain(2);
		Input("click BtnReality");
		Host.RunSeconds(2);
		Assert.True(On("BtnChapts/BtnChapt4"));
		Assert.False(On("BtnDreams/dream1"));
		Input("click BtnChapt4");
		Host.RunSeconds(3);
		Assert.True(On("BtnTurnLeft"));
		Assert.True(On("BtnLevels/BtnLevel01"));
		var cam = Find("Main Camera").transform;
		Input("click BtnTurnLeft");
		Host.RunSeconds(4);
		// Turning left puts the camera at yaw 90, 15 units across from (102,20), where the second
		// level's button shows instead of the first.
		Assert.Equal(90, cam.eulerAngles.y, 1);
		Assert.Equal(15, (cam.position.XZ() - new Vector2(102, 20)).magnitude, 1);
		Assert.False(On("BtnLevels/BtnLevel01"));
		Assert.True(On("BtnLevels/BtnLevel02"));
		Input("click BtnBackToChapters");
		Host.RunSeconds(1);
		Assert.True(On("BtnChapts/BtnChapt1"));
		Assert.False(On("BtnLevels/BtnLevel02"));
		Input("click BtnAbout");
		Assert.True(On("MenuAbout"));
		Input("click BtnBackAbout");
		Input("click BtnSetting");
		// Opening Setting leaves About closed.
		Assert.False(On("MenuAbout"));
		Assert.True(On("MenuSetting"));
		Input("click BtnDream");
		Host.RunSeconds(1);
		Input("click dream6");
		// The sixth dream is not open yet and answers with a message.
		Assert.Equal("A new map is coming soon.", TextOf("TextContent"));
	}

	[Fact]
	public void Menus_TouchedWhileTheCameraMoves_TheLastTouchWins()
	{
		LoadMain(2);
		var cam = Find("Main Camera").transform;
		// Main starts on the dream view, so this is the position the camera must return to.
		Vector3 dreamView = cam.position;
		// the camera goes to the view last asked for
		Input("click BtnReality");
		Host.RunSeconds(0.2f);
		Input("click BtnDream");
		Host.RunSeconds(4);
		Assert.Equal(dreamView, cam.position);
	}

	[Fact]
	public void Locks_NumberHiddenUntilCompleted_DebugOpensAll_OpenButtonLoadsLevel()
	{
		LoadMain();
		Input("click BtnReality");
		Host.RunSeconds(1);
		// Completing 1-1 unlocks 1-2 with its number shown, while 1-3 stays locked with no number.
		LevelLockManager.Completed(1, 1);
		Input("click BtnChapt1");
		Host.RunSeconds(1);
		Assert.True(Btn("BtnLevels/BtnLevel02").interactable && NumberShown("BtnLevels/BtnLevel02"));
		Assert.False(Btn("BtnLevels/BtnLevel03").interactable || NumberShown("BtnLevels/BtnLevel03"));
		Input("click BtnBackToChapters");
		Input("click BtnSetting");
		// Debug opens every level, so 2-5 can be pressed; its scene loads within two frames with
		// currentLevel 5.
		Input("click BtnDebugOn");
		Host.RunSeconds(1);
		Input("click BtnChapt2");
		Host.RunSeconds(1);
		Assert.True(Btn("BtnLevels/BtnLevel05").interactable && NumberShown("BtnLevels/BtnLevel05"));
		Input("click BtnLevels/BtnLevel05");
		Host.RunFrames(2);
		Assert.Equal("Chapter2", Host.SceneName);
		Assert.Equal(5, SceneManager.currentLevel);
	}

	[Fact]
	public void DreamMap_FiveStagesOf40_PressOpenSparklesAndLoads()
	{
		LoadMain();
		Input("click dreamNext");
		Host.RunSeconds(4);
		// 200 buttons: five stages of 40.
		Assert.Equal(200, Find("MakeMainButtons").transform.childCount);
		Assert.Equal("40", TextOf("5-40"));
		Assert.NotEqual(Find("1-1").GetComponent<Renderer>().material.color, Find("1-2").GetComponent<Renderer>().material.color);
		Input("tap 1-2");
		// Taps on locked dream levels answer with a message and load nothing.
		Input("tap 3-1");
		Assert.Equal("Preparing...", TextOf("TextTitle"));
		Assert.Equal("Main", Host.SceneName);
		var b = Find("1-1").transform.position;
		// A press on an open button shows the rising spark at that button, and only the release
		// loads the level.
		Host.TouchDown(0, Host.WorldToScreen(b));
		Host.Frame();
		Assert.True(Active("FxSparkRising"));
		Assert.Equal(b, Find("FxSparkRising").transform.position);
		Host.TouchUp(0);
		Host.Frame();
		Assert.Equal("Dream1", Host.SceneName);
		Assert.Equal(1, SceneManager.currentStage);
		Assert.Equal(1, SceneManager.currentLevel);
	}

	[Fact]
	public void Drag_PansCamerasWithinLimits_OpensNothing()
	{
		LoadMain();
		Input("click dreamNext");
		Host.RunSeconds(4);
		var cam = Find("Main Camera").transform;
		Input("swipe 1-1 0 -200");
		// A drag pans within limits and opens nothing; large drags stop at z -4.5 and 150.
		Assert.InRange(cam.position.z, 1f, 149f);
		Assert.False(Active("FxSparkRising"));
		Assert.Equal("Main", Host.SceneName);
		Input("swipe 1-1 0 600");
		Assert.Equal(-4.5f, cam.position.z);
		Input("swipe 1-1 0 -9000");
		Assert.Equal(150f, cam.position.z);
		Assert.Equal("Main", Host.SceneName);
		IAPManager.Instance.GetCurrency(1); // the store button needs coins (the first-start gift comes once per process)
		Host.RunSeconds(1.1f);
		Input("click BtnCharacters");
		Host.Frame();
		var store = Find("StoreCamera").transform;
		Input("swipe Selector 300 0");
		// The store camera is clamped the same way along x, to 0 and 155.
		Assert.Equal(0f, store.position.x);
		Input("swipe Selector -9000 0");
		Assert.Equal(155f, store.position.x);
	}

	[Fact]
	public void Settings_SoundMusicDebugShadowsRateOnceAndLinks()
	{
		LoadMain();
		Input("click BtnSetting");
		Host.Frame();
		Input("click BtnSoundOff");
		Input("click BtnMusicOff");
		Input("click BtnDebugOn");
		// Off is stored as -1 and Debug on as 1.
		Assert.Equal(new[] { -1, -1, 1 }, new[] { "Sound", "Music", "Debug" }.Select(k => PlayerPrefs.GetInt(k)));
		Input("click BtnQuality");
		Assert.Equal("Shadow On", TextOf("BtnQuality"));
		// Shadow On selects quality level 2.
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Input("click BtnQuality");
		Assert.Equal("Shadow Off", TextOf("BtnQuality"));
		int coins = int.Parse(TextOf("TextCoin"));
		Input("click BtnRate");
		Assert.True(Logged("Application.OpenURL: market://details?id=com.zalmenix.wm"));
		// Rating opens the store page once and gives ten coins; after that the button and its
		// label stay hidden.
		Assert.Equal(coins + 10, int.Parse(TextOf("TextCoin")));
		Assert.Equal("Rate the game and get 10 coins!", TextOf("TextContent"));
		Input("click BtnBackSetting");
		Input("click BtnSetting");
		Assert.False(On("BtnRate") || On("getCoinsWhenRate"));
		Input("click BtnBackSetting");
		Input("click BtnAbout");
		foreach (var b in new[] { "Facebook", "Twitter", "Nanoo" }) Input("click Btn" + b);
		// The three links each open an https address.
		Assert.Equal(3, Host.Logs.Count(l => l.StartsWith("Application.OpenURL: https://")));
	}

	[Fact]
	public void Texts_EveryTagAndLabel_EscapeAsks_BackStays_OkQuits()
	{
		LoadMain();
		foreach (var tag in Tags) Assert.NotEmpty(MultiLangManager.Instance.GetTextWithTag(tag));
		foreach (var b in new[] { "BtnAbout", "BtnSetting", "BtnShop" }) Input("click " + b);
		Host.Frame();
		var labels = Host.SceneObjects().Where(o => o.GetComponent<TextMultiLang>() != null).ToList();
		// Each label with TextMultiLang shows the text tagged with its object's name.
		Assert.All(labels, o => Assert.Equal(MultiLangManager.Instance.GetTextWithTag(o.name), o.GetComponent<Text>().text));
		Assert.All(labels, o => Assert.NotEmpty(o.GetComponent<Text>().text));
		Input("key Escape");
		Assert.Equal("Quit the game?", TextOf("TextContent"));
		Assert.True(On("PanelMsgBox/BtnOk"));
		Input("click PanelMsgBox/BtnBack");
		// Back closes the quit question without quitting; Escape then Ok requests a quit.
		Assert.False(On("PanelMsgBox") || Host.QuitRequested);
		Input("key Escape");
		Input("click BtnOk");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void Texts_KoreanMachine_ReadsKoreanFile()
	{
		// The private static text table is cleared so that the next load reads the file for the
		// new culture. It is cleared again at the end so that later tests read English.
		var menu = (Dictionary<string, string>)typeof(MultiLangManager).GetField("menu", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		menu.Clear();
		CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
		try
		{
			LoadMain(1);
			foreach (var tag in Tags) Assert.NotEmpty(MultiLangManager.Instance.GetTextWithTag(tag));
			Input("click BtnSetting");
			Host.Frame();
			Assert.Equal("설정", TextOf("settingTitle"));
		}
		finally
		{
			menu.Clear();
		}
	}

	[Fact]
	public void TextContainer_SavedTextsLoadBack()
	{
		var saved = new MultiLangTextContainer();
		saved.texts.Add("settingTitle", "설정");
		// The ampersand and the non-ASCII text check that both survive a save and reload, from
		// file and from text.
		saved.texts.Add("reward", "Reward & more");
		string path = System.IO.Path.Combine(dataPath, "texts.xml");
		saved.Save(path);
		Assert.Equal(saved.texts, MultiLangTextContainer.Load(path).texts);
		Assert.Equal(saved.texts, MultiLangTextContainer.LoadFromText(System.IO.File.ReadAllText(path)).texts);
	}

	[Fact]
	public void Music_MenuFadesIn_LevelByStageAndLevel_ButtonSoundsUnlessOff()
	{
		LoadMain(1.5f);
		Assert.Equal("WMBG", Music.clip.name);
		// After 1.5 seconds the menu music is partway through its fade, and at 4 seconds it is at
		// full volume.
		Assert.InRange(Music.volume, 0.05f, 0.5f);
		Host.RunSeconds(2.5f);
		Assert.Equal(1f, Music.volume);
		Host.Logs.Clear();
		Input("click BtnSetting");
		Assert.True(Logged("AudioSource.PlayOneShot: auButton"));
		Input("click BtnSoundOff");
		Host.Logs.Clear();
		Input("click BtnBackSetting");
		// With sound off, buttons play nothing.
		Assert.False(Logged("PlayOneShot"));
		OpenLevel("Chapter2", 2, 3);
		Host.RunSeconds(7.5f);
		// Level 2-3 of Chapter2 plays its own track.
		Assert.Equal("WMMountainNight", Music.clip.name);
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void MusicOff_StopsAndStaysOffOnReload_OnFadesBackIn()
	{
		LoadMain();
		Input("click BtnSetting");
		Input("click BtnMusicOff");
		Assert.False(Music.isPlaying);
		LoadMain(3);
		// The off setting survives a reload of Main.
		Assert.False(Music.isPlaying);
		Input("click BtnSetting");
		Input("click BtnMusicOn");
		Host.Frame();
		// Switching music on restarts it below .1 volume, and it reaches full volume within 2.5
		// seconds.
		Assert.True(Music.isPlaying && Music.volume < 0.1f);
		Host.RunSeconds(2.5f);
		Assert.Equal(1f, Music.volume);
	}
}
