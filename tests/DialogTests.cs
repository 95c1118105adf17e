// The dialogs and the ending, through the example's scenes: story sequences in the tellers' bubbles, road
// touches refused while a dialog holds them, a replay cancelling a waiting dialog, the stars and the ending panel.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests : GameTest
{
	// what a teller's bubble shows (God's bubble is a UI object of its own)
	static string Said(string who) => ExampleInput.Find(who == "God" ? who : who + "/CanvasBubble").GetComponentInChildren<Text>().text;
	/// <summary>
	/// Counts the lines in Host.Logs that begin with start. The count covers every line logged so
	/// far, not only lines since the last call.
	/// </summary>
	static int Count(string start) => Host.Logs.Count(l => l.StartsWith(start));

	/// <summary>
	/// Steps single frames until done holds, then asserts it. A condition that never holds fails
	/// the test instead of looping forever.
	/// </summary>
	static void Until(Func<bool> done, float seconds = 30)
	{
		// Allows 60 frames per second of budget. For example, seconds = 5 gives at most 300
		// frames, and the default 30 gives 1800.
		for (int i = 0; i < seconds * 60 && !done(); i++) Host.Frame();
		Assert.True(done());
	}

	[Fact]
	public void QueenLevel_TellersSpeakInTurnInTheirBubbles_ThenSheWalksOff()
	{
		OpenLevel("Chapter2", 2, 3);
		var queen = ExampleInput.Find("Queen").GetComponent<Queen>();
		// At 1.6 seconds the Queen has spoken first while the Player's bubble is still empty.
		// During this line her state is Talk.
		Host.RunSeconds(1.6f);
		Assert.Equal("Who walks in my garden?", Said("Queen"));
		Assert.Equal("", Said("Player"));
		Assert.Equal(CCLife.StatePlayer.Talk, queen.state);
		Host.RunSeconds(2.5f);
		Assert.Equal("I'm only looking for the way home.", Said("Player"));
		Host.RunSeconds(2.5f);
		Assert.Equal("Then follow me, if you can.", Said("Queen"));
		Assert.Equal(new Vector3(1, .5f, 2), queen.transform.position);
		// She stays at (1, .5, 2) through the three lines. Afterwards, within 15 seconds her
		// renderer must be hidden, with her reparented under RoadQ2 at height 3.5.
		Until(() => !queen.GetComponentInChildren<Renderer>().enabled, 15);
		Assert.Equal("RoadQ2", queen.transform.parent.name);
		Assert.Equal(3.5f, queen.transform.position.y, 2);
	}

	[Fact]
	public void WizardLevel_RoadsRefusedWhileHeTalks_HeLeavesInFlames_ThenGoal2Dialog()
	{
		OpenLevel("Chapter4", 4, 5);
		Host.RunSeconds(1);
		// The first tap walks toward NodeGoal1. The wizard's flame and his dialog then start, and
		// the player's position is recorded once the dialog is logged.
		Input("tap NodeGoal1");
		var flame = ExampleInput.Find("Wizard/Flame");
		Until(() => flame.activeSelf);
		Until(() => Logged("Dialog 4061 Wizard"));
		var player = ExampleInput.Find("Player").transform;
		var at = player.position;
		Input("tap NodeGoal2");
		// A tap while the wizard talks is refused and logged. The check after the flames die
		// confirms the player never moved.
		Assert.True(Logged("block while dialog"));
		Until(() => Logged("Dialog 4061 Wizard: Catch me"));
		Host.RunSeconds(2.6f);
		Assert.True(flame.activeSelf);
		Host.RunSeconds(2);
		Assert.False(flame.activeSelf);
		Assert.False(ExampleInput.Find("Wizard/Mesh").GetComponent<Renderer>().enabled);
		// The player stands where he was when the refused tap came. Only the later tap to
		// NodeGoal2 leads to dialog 4081.
		Assert.Equal(at, player.position);
		Input("tap NodeGoal2");
		Until(() => Logged("Dialog 4081 Player"), 5);
		Host.RunSeconds(.6f);
		Assert.Equal("I did it! The way out is open.", Said("Player"));
	}

	[Fact]
	public void Replay_CancelsTheDialogStillWaiting()
	{
		OpenLevel("Chapter1", 1, 1);
		// Clears level 1-1 and presses Replay twice, each time with a dialog still waiting from
		// the clear.
		for (int play = 0; play < 2; play++)
		{
			Host.RunSeconds(1);
			Input("tap NodeGoal");
			Until(() => Active("PanelMissionCompleted"), 10);
			Input("click PanelMissionCompleted/BtnReplay");
		}
		Host.RunSeconds(12);
		// The trailing space keeps "Dialog 101 " from matching lines of other numbers that start
		// with 101, such as 1010.
		Assert.False(Logged("Dialog 101 "));
		Assert.True(Logged("Dialog 1041 God: Swipe"));
	}

	[Fact]
	public void Ending_FirstStarOpensPanel_SavesHoursSinceFirstStart_TellsTheStory_LaterOnlyThatStar()
	{
		// The first start is set five hours back, so the saved CompletedDuration and the reported
		// score both come out as 5.
		string firstStart = DateTime.Now.AddHours(-5).ToString();
		PlayerPrefs.SetString("AppExecutionFirstTime", firstStart);
		// Clearing SplashShown makes Main load as at a first start. The five seconds that follow
		// pass before any star is tapped.
		SceneManager.SplashShown = false;
		Host.LoadScene("Main");
		Host.RunSeconds(5);
		Assert.Equal(firstStart, PlayerPrefs.GetString("AppExecutionFirstTime"));
		Assert.False(PlayerPrefs.HasKey("EndingSceneNo"));
		Input("tap Star1");
		Assert.True(Active("PanelEnding"));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedStarNo"));
		Assert.Equal(5, PlayerPrefs.GetInt("CompletedDuration"));
		Assert.Contains("Social: score 5 reported to YOUR_LEADERBOARD_ID", Host.Logs);
		int ending = PlayerPrefs.GetInt("EndingSceneNo");
		Assert.InRange(ending, 1, 2);
		var text = ExampleInput.Find("PanelEnding/Text").GetComponent<Text>();
		Host.RunSeconds(10.1f);
		for (int n = 1001; n <= 1010; n++, Host.RunSeconds(3))
		{
			Assert.NotEmpty(text.text);
			Assert.Equal(DialogManager.Instance.GetMessage(n > 1005 && ending == 2 ? n + 1000 : n), text.text);
		}
		Host.RunSeconds(7);
		Assert.Equal("E n d", text.text);
		Assert.False(ExampleInput.Find("PanelEnding/BtnBack").activeSelf);
		Host.RunSeconds(3);
		Assert.True(ExampleInput.Find("PanelEnding/BtnShare").activeSelf);
		Input("click PanelEnding/BtnBack");
		Assert.False(Active("PanelEnding"));
		// Once the ending has been seen, tapping Star2 opens no panel and leaves SelectedStarNo at
		// 1.
		Input("tap Star2");
		Assert.False(Active("PanelEnding"));
		Assert.Equal(1, PlayerPrefs.GetInt("SelectedStarNo"));

		// After a reload, only Star1 is active. Opening it again logs no second "Completed
		// Duration" and keeps the saved ending number.
		Host.LoadScene("Main");
		Host.RunSeconds(1);
		Assert.False(Active("Star2"));
		Assert.False(Active("Star3"));
		Input("tap Star1");
		Assert.True(Active("PanelEnding"));
		Assert.Equal(1, Count("Completed Duration"));
		Assert.Equal(ending, PlayerPrefs.GetInt("EndingSceneNo"));
	}

	[Fact]
	public void EndingShare_AfterALevel_IsTheEndingScene()
	{
		PlayerPrefs.SetString("AppExecutionFirstTime", DateTime.Now.ToString());
		OpenLevel("Chapter1", 1, 1);
		Input("click BtnPause");
		Input("click BtnYes");
		Host.RunSeconds(5);
		Input("tap Star1");
		Host.RunSeconds(70);
		Input("click PanelEnding/BtnShare");
		Host.RunSeconds(1);
		Assert.True(Logged("putExtra(\"EXTRA_TITLE\", \"Ending Scene\")"));
	}

	[Fact]
	public void Ending2_TellsItsOwnSecondHalf_WithoutPostingAgain()
	{
		// With EndingSceneNo already saved as 2, the Star3 tap must neither log a duration nor
		// report a score.
		PlayerPrefs.SetInt("EndingSceneNo", 2);
		Host.LoadScene("Main");
		Host.RunSeconds(1);
		Input("tap Star3");
		// 25.1 seconds is 10.1 + 5 × 3, the sixth line of the sequence. For ending 2 that line
		// comes from message 2006.
		Host.RunSeconds(25.1f);
		Assert.Equal("It was still dark outside.", TextOf("PanelEnding"));
		Assert.False(Logged("Completed Duration"));
		Assert.DoesNotContain(Host.Logs, l => l.EndsWith("reported to YOUR_LEADERBOARD_ID"));
	}

	[Fact]
	public void Walker_AtTheFirstMeetingOnly_TalksStandingStill_ThePlayerAnswers()
	{
		OpenLevel("Chapter3", 3, 4);
		Host.RunSeconds(1);
		Input("tap NodeGoal");
		Until(() => Logged("Dialog 3001 People1"));
		Host.RunSeconds(.6f);
		var walker = ExampleInput.Find("People1").transform;
		var at = walker.position;
		Assert.Equal("Hey, you are in my way!", Said("People1"));
		Host.RunSeconds(2.5f);
		Assert.Equal("Sorry, I'm just passing through.", Said("Player"));
		Assert.Equal(at, walker.position);
		// The meeting count is above one, yet sequence 3001 is logged only once, so the walker
		// talks at the first meeting only.
		Assert.True(PlayerPrefs.GetInt("kCntPlayerMetPeople1") > 1);
		Assert.Equal(1, Count("Dialog 3001 People1"));
	}

	[Fact]
	public void Coin101_TenSecondsAfterAClearedLevelIsReplayed_BesideTheLevelDialog()
	{
		OpenLevel("Chapter1", 1, 1);
		Host.RunSeconds(1);
		Input("tap NodeGoal");
		Until(() => Active("PanelMissionCompleted"), 10);
		Input("click PanelMissionCompleted/BtnReplay");
		// Nine seconds after the replay, the level's own dialog 1041 has played and dialog 101 has
		// not. The coin is already hidden at that point.
		Host.RunSeconds(9);
		Assert.True(Logged("Dialog 1041 God: Swipe"));
		Assert.False(Logged("Dialog 101 "));
		Assert.False(Find("Coin").GetComponent<Renderer>().enabled);
		Host.RunSeconds(1.6f);
		Assert.Equal("The coins are gone for today. Come back tomorrow for more.", Said("God"));
	}

	[Fact]
	public void DreamLevels_PlayTheirOwnSequence_NotTheChapterStory_OnlyWhereTheDataHasOne()
	{
		OpenLevel("Dream1", 1, 1);
		Host.RunSeconds(1.6f);
		Assert.Equal("Welcome to the dream. Tap a block to walk there.", Said("God"));
		OpenLevel("Dream1", 1, 4);
		Host.RunSeconds(5);
		// Exactly one line beginning with "Dialog " must be in Host.Logs at this point, and none
		// from the chapter's sequence 1041.
		Assert.Equal(1, Count("Dialog "));
		Assert.False(Logged("Dialog 1041"));
	}

	[Fact]
	public void Baton_PickedUpOnTheWay_PlayerSaysSo()
	{
		OpenLevel("Chapter2", 2, 4);
		Host.RunSeconds(1);
		Input("tap NodeGoal");
		Until(() => Logged("Dialog 2041 Player"), 5);
		Host.RunSeconds(.6f);
		// Reaching the goal picks the baton up on the way. Find gives null for it before the
		// Player's remark is read.
		Assert.Null(Find("Baton"));
		Assert.Equal("A baton! Someone must have dropped it.", Said("Player"));
	}
}
