// Pause, stage info, the growing text panel, EnableIfCoins, and the sample components of the "Samples" scene.
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelAndSampleTests : GameTest
{
	// the quit panel as the designer sets it up: PauseGamePlay, and the panel fitted to StageInfo (Add keeps one already there)
	static RectTransform QuitPanel()
	{
		var quit = Find("PanelQuit");
		SceneKit.Add<PauseGamePlay>(quit);
		SceneKit.Add<UIAutoResizeFromUIElement>(quit, "text", Find("StageInfo").GetComponent<Text>());
		return (RectTransform)quit.transform;
	}

	/// <summary>
	/// Counts exact matches only. A log line that merely contains the string is not counted.
	/// </summary>
	static int Count(string line) => Host.Logs.Count(l => l == line);

	[Fact]
	public void Pause_QuitPanelStopsPlayAndTaps_NoResumes()
	{
		OpenLevel("Chapter1", 1, 1);
		var quit = QuitPanel();
		// Lets the level run for six seconds before pausing.
		Host.RunSeconds(6);
		Input("click BtnPause");
		Host.Frame();
		Assert.False(LevelManager.isGamePlaying);
		Assert.Equal("Stage 1 - 1\r\nQuit?", TextOf("StageInfo"));
		// The panel height follows the line count of StageInfo. Compared with the one-line Dream
		// case (14 + 10), each text line adds 14 over a base of 10, so two lines give 38.
		Assert.Equal(2 * 14 + 10, quit.sizeDelta.y);
		// While paused, a tap on the goal must not complete the mission, even after eight seconds.
		Input("tap NodeGoal");
		Host.RunSeconds(8);
		Assert.False(Active("PanelMissionCompleted"));
		// BtnNo resumes play, and the same tap then completes the stage.
		Input("click BtnNo");
		Assert.True(LevelManager.isGamePlaying);
		Input("tap NodeGoal");
		Host.RunSeconds(8);
		Assert.Equal("Stage 1 Clear!", TextOf("PanelMissionCompleted"));
	}

	[Fact]
	public void StageInfo_DreamHasNoQuit_PanelFitsOneLine()
	{
		OpenLevel("Dream2", 2, 3);
		var quit = QuitPanel();
		Input("click BtnPause");
		Host.Frame();
		Assert.Equal("Stage 2 - 3", TextOf("StageInfo"));
		// A Dream level shows the stage only, with no "Quit?" line, so the panel fits a single
		// line.
		Assert.Equal(14 + 10, quit.sizeDelta.y);
	}

	[Fact]
	public void QuitYes_BackToMenuPlayingWithoutErrors()
	{
		OpenLevel("Chapter1", 1, 1);
		QuitPanel();
		Input("click BtnPause");
		Input("click BtnYes");
		// After quitting, Main must reset gameplay to running and timeScale to 1, and must log no
		// exception.
		Host.RunFrames(3);
		Assert.Equal("Main", Host.SceneName);
		Assert.True(LevelManager.isGamePlaying);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Logged("Exception"));
	}

	[Fact]
	public void MovesRunOut_BuyingAndOkResumeTimeAndSwipes()
	{
		OpenLevel("Chapter1", 1, 2);
		Host.RunSeconds(6);
		// Gives the player currency_cc so the BtnBuyMoves purchase can be paid.
		StoreInventory.GiveItem("currency_cc", 5);
		// With no moves left, the next swipe opens PanelFailedMove and freezes time.
		RoadManager.Instance.totalMovements = 0;
		Input("swipe NodeR2 -200 0");
		Assert.True(Active("PanelFailedMove"));
		Assert.Equal(0, Time.timeScale);
		Input("click BtnBuyMoves");
		Input("click PanelBoughtMove/BtnOk");
		Assert.Equal(1, Time.timeScale);
		var node = ExampleInput.Find("NodeR2").transform;
		var before = node.position;
		Input("swipe NodeR2 -200 0");
		Host.RunSeconds(3);
		Assert.Equal("4", TextOf("TextMoves"));
		// The node must actually move (more than 0.5 units) after the purchase.
		Assert.True((node.position - before).magnitude > .5f);
	}

	[Fact]
	public void EnableIfCoins_HiddenAtZero_ShownOnceCoinsCome()
	{
		PlayerPrefs.SetInt("DefaultCoins", 1);
		Host.LoadScene("Main");
		Host.RunSeconds(1.5f);
		var btn = Find("BtnCharacters");
		// Checks that the Button and the Image are both disabled, not merely one of them.
		Assert.False(btn.GetComponent<Button>().enabled || btn.GetComponent<Image>().enabled);
		Input("click BtnShop");
		// The rewarded video brings coins, and EnableIfCoins then enables both components.
		Input("click BtnRewardedVideo");
		Input("click BtnCloseIAP");
		Host.RunSeconds(1);
		Assert.True(btn.GetComponent<Button>().enabled && btn.GetComponent<Image>().enabled);
	}

	[Fact]
	public void Samples_KeysDriveTriggersAndStates()
	{
		Input("scene Samples");
		var ani = Find("StateCharacter").GetComponent<Animator>();
		Input("key w");
		Assert.True(Logged("pressed w"));
		Assert.Equal(1, ani.GetInteger("state"));
		Input("key y");
		// Key y sets the Animator's "state" integer to 5, where key w set it to 1.
		Assert.Equal(5, ani.GetInteger("state"));
	}

	[Fact]
	public void Samples_PointerEventsDontClick_SubmitClicksBackToNormal()
	{
		Input("scene Samples");
		Input("key h");
		Input("key p");
		Input("key r");
		// Keys h, p and r (pointer events) must not log NormalState; only s (submit) returns the
		// button to normal.
		Assert.Equal(0, Count("NormalState"));
		Input("key s");
		Assert.Equal(1, Count("NormalState"));
	}

	[Fact]
	public void Samples_InterfaceBirthsBothLives()
	{
		Input("scene Samples");
		Host.Frame();
		// Two ExLife objects each log Birth() once after the first frame.
		Assert.Equal(2, Count("ExLife:Birth()"));
	}

	[Fact]
	public void Samples_RotatorCirclesItsAxis()
	{
		Input("scene Samples");
		Host.RunSeconds(9);
		var p = Find("Rotator").transform.position;
		// After nine seconds the rotator sits at x = -4 and z = 0, within two decimal places.
		Assert.Equal(-4, p.x, 2);
		Assert.Equal(0, p.z, 2);
	}

	[Fact]
	public void Samples_OutlineWhilePressed()
	{
		Input("scene Samples");
		var mat = Find("Outlined").GetComponent<Renderer>().material;
		// Presses at the screen point of world position (3, 0, 0), where the outlined object is
		// expected.
		Host.TouchDown(0, Host.WorldToScreen(new Vector3(3, 0, 0)));
		Host.Frame();
		Assert.Equal("Toon/Basic Outline", mat.shader.name);
		Assert.Equal(Color.green, mat.GetColor("_OutlineColor"));
		Host.TouchUp(0);
		Host.Frame();
		// Releasing the touch restores the plain diffuse shader.
		Assert.Equal("Mobile/Diffuse", mat.shader.name);
	}

	[Fact]
	public void Samples_ToggleFlipsObject()
	{
		Input("scene Samples");
		Input("click BtnToggle");
		// Each click inverts the active state of Toggled, so two clicks return it to active.
		Assert.False(Active("Toggled"));
		Input("click BtnToggle");
		Assert.True(Active("Toggled"));
	}
}
