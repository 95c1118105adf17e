// The levels, through the example's level scenes: open, walk, move roads, pads, the goal, failing.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests the level rules: walking by tap, road swipes and their move cost, pads, the goal and its
/// panel, failing and replay. Pos uses GameTest.Find, which matches exact names, while On accepts
/// paths.
/// </summary>
public class LevelTests : GameTest
{
	static Vector3 Pos(string name) => Find(name).transform.position;
	static bool On(string path) => ExampleInput.Find(path)?.activeInHierarchy == true;
	/// <summary>
	/// Takes doubles so tests can write plain literals, and uses Near's .01 tolerance.
	/// </summary>
	static void At(double x, double y, double z, string name) => Near(new Vector3((float)x, (float)y, (float)z), Pos(name));
	static void Near(Vector3 a, Vector3 b, float d = .01f) => Assert.True((a - b).magnitude < d, a + " " + b);
	/// <summary>
	/// Reads the moves label as shown; a non-numeric label throws.
	/// </summary>
	static int Moves => int.Parse(TextOf("TextMoves"));
	static int Coins => IAPManager.Instance.GetUserCoins();
	static int Count(string part) => Host.Logs.Count(l => l.Contains(part));
	static void Run(string line, float seconds) { Input(line); Host.RunSeconds(seconds); }
	/// <summary>
	/// Takes the whole balance and then grants n, so the balance is exactly n whatever it was
	/// before.
	/// </summary>
	static void SetCoins(int n) { IAPManager.Instance.TakeCurrency(Coins); IAPManager.Instance.GetCurrency(n); }

	// a level opened as the menu does, once its player has found its roads
	static void Open(string scene, int stage, int level) { OpenLevel(scene, stage, level); Host.RunSeconds(1); }

	[Fact]
	public void Open_ShowsThatLevelOnly_SpawnsSavedPlayer_CameraMusicWeatherMoves()
	{
		Open("Chapter4", 4, 3);
		// Only the opened level's object is active; the other levels in the scene are not tagged
		// Level or are gone.
		Assert.True(Active("Level03"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Level"));
		// With no choice saved the player is boy1, spawned at (-2,.5,0) with the camera at the
		// usual offset and ten moves.
		Assert.Equal("boy1", PlayerPrefs.GetString("CurrentPlayerName"));
		At(-2, .5, 0, "Player");
		Near(Pos("Player") + new Vector3(10, 7, 10), Pos("Main Camera"));
		Assert.Equal("10", TextOf("TextMoves"));
		Host.RunSeconds(6);
		Assert.Equal("Sparkles1", Find("Environment").GetComponent<ParticleSystemRenderer>().sharedMaterial.name);
		var music = Find("AudioManager").GetComponentsInChildren<AudioSource>()[1];
		Assert.True(music.isPlaying && music.clip.name == "WMWierd");
		Run("tap NodePad", 2);
		// After walking onto the pad the camera still sits 10 along x from the player, to within
		// .3, so it follows.
		Assert.Equal(Pos("Player").x + 10, Pos("Main Camera").x, 0.3f);

		// The saved player name picks the model's material on the next open.
		PlayerPrefs.SetString("CurrentPlayerName", "girl2");
		Open("Chapter1", 1, 1);
		Assert.Equal("girl2", ExampleInput.Find("Player/Mesh/Model").GetComponent<Renderer>().sharedMaterial.name);
	}

	[Fact]
	public void Walk_UnreachableNodeLeavesPlayer_BlockStopsShort_ThenWalksLinkedRoads()
	{
		Open("Chapter1", 1, 1);
		// An unreachable node leaves the player at its spawn.
		Run("tap NodeHigh", 2);
		At(0, .5, 0, "Player");
		// The block stops the player one unit short at x 1 and plays auBlocked.
		Run("tap NodeBlocked", 3);
		At(1, .5, 0, "Player");
		Assert.True(Logged("auBlocked"));
		Run("tap NodeGoal", 3);
		Assert.Equal(3, Pos("Player").x, 0.01f);
		// The player ends up parented to the road it stands on.
		Assert.Equal("RoadB", Find("Player").transform.parent.name);
	}

	[Fact]
	public void Walk_BackToTheNodeLeft_ThenANewPath_GoesAllTheWay()
	{
		Open("Chapter1", 1, 1);
		Run("tap NodeGoal", 0.25f);
		// a tap on the node just left (the player stands between it and the camera): the player walks back to it
		PlayerManager.Instance.scPlayer.StartMoving(Find("RoadA").GetComponent<Road>().nodes[0]);
		Host.RunFrames(3);
		// After three frames the player is between x .3 and .45, walking back to node 0.
		Assert.InRange(Pos("Player").x, 0.3f, 0.45f);
		// a new path ends that walk, which no longer stops the player on the way
		Run("tap NodeGoal", 3);
		Assert.Equal("RoadB", Find("Player").transform.parent.name);
	}

	[Fact]
	public void Swipe_TurnsAroundPlayer_SenseByTouchSide_RaisesAndLinks_EachUsesAMove()
	{
		Open("Chapter1", 1, 2);
		// A leftward swipe on NodeR2 turns the road counter-clockwise about the player, taking
		// NodeR2 from (0,0,2) to (2,0,0).
		Run("swipe NodeR2 -100 0", 3);
		Assert.True(Logged("auRotateCCW"));
		At(2, 0, 0, "NodeR2");
		At(0, .5, 0, "Player");
		Run("tap NodeR2", 2);
		At(2, .5, 0, "Player");
		Host.Logs.Clear();
		Run("swipe NodeR0 100 0", 3);
		// A rightward swipe on the other side of the pivot does not play the clockwise sound;
		// NodeR0 ends at (2,0,2).
		Assert.False(Logged("auRotateCW"));
		At(2, 0, 2, "NodeR0");
		Run("swipe NodeR1 0 100", 2);
		// Three swipes cost three of the ten moves: 7 left, with RoadR raised to 1.
		Assert.Equal((1f, 7), (Pos("RoadR").y, Moves));
		Run("tap NodeGoal", 5);
		Assert.Equal("Stage 2 Clear!", TextOf("PanelMissionCompleted"));
	}

	[Fact]
	public void Swipe_IntoBlockOrBoundary_GoesBackWithSpark_CostsOneMove()
	{
		Open("Chapter1", 1, 2);
		// Turning into a block plays auCollide and spawns a spark; the road goes back to its start
		// and the move is still spent (9).
		Input("swipe NodeR2 100 0");
		Host.RunSeconds(1);
		Assert.True(Logged("auCollide"));
		Assert.NotNull(Find("Spark(Clone)"));
		Host.RunSeconds(2);
		At(0, 0, 2, "NodeR2");
		Assert.Equal(Quaternion.identity, Find("RoadR").transform.rotation);
		Assert.Equal(9, Moves);
		Run("swipe NodeR1 0 -100", 2);
		// The second swipe down, from -1, meets the boundary: the floor shows, the road stays at
		// -1, and both swipes are paid for (7).
		Run("swipe NodeR1 0 -100", .2f);
		Assert.True(Find("BoundaryFloor").GetComponent<Renderer>().enabled);
		Host.RunSeconds(2);
		Assert.Equal(-1, Pos("RoadR").y);
		Assert.Equal(7, Moves);
	}

	[Fact]
	public void NoMovesLeft_FailedMovePanel_BuyFiveMovesForFiveCoins_OrCoinStore()
	{
		Open("Chapter1", 1, 2);
		// Five swipes up and five down use all ten moves and leave RoadR at 0.
		for (int i = 0; i < 10; i++) Run(i % 2 == 0 ? "swipe NodeR1 0 100" : "swipe NodeR1 0 -100", 1);
		Assert.Equal(0, Moves);
		// With no moves the swipe is refused: the panel opens, the road stays and time stops.
		Run("swipe NodeR1 0 100", 1);
		Assert.True(Active("PanelFailedMove"));
		Assert.Equal(0, Pos("RoadR").y);
		Assert.Equal(0, Time.timeScale);
		SetCoins(4);
		// Four coins fall short of the five-coin price, and confirming the message opens the coin
		// store.
		Input("click BtnBuyMoves");
		Assert.Equal("Not enough coins", TextOf("TextTitle"));
		Input("click PanelMsgBox/BtnOk");
		Assert.True(Active("PanelIAP"));
		Input("click BtnCloseIAP");
		IAPManager.Instance.GetCurrency(1);
		Input("click BtnBuyMoves");
		// With five coins the purchase gives five moves and empties the balance.
		Assert.Equal((5, 0), (Moves, Coins));
		Assert.False(Active("PanelFailedMove"));
		Input("click PanelBoughtMove/BtnOk");
		// Time runs again only after the bought-move box is dismissed.
		Assert.Equal(1, Time.timeScale);
		Run("swipe NodeR1 0 100", 1);
		Assert.Equal((1f, 4), (Pos("RoadR").y, Moves));
	}

	[Fact]
	public void Pad_PlayerStandingOnIt_RaisesItsRoadOnce()
	{
		Open("Chapter1", 1, 3);
		Run("tap NodePad", 4);
		// Standing on the pad raises RoadP to 1 and the player with it, to 1.5.
		Assert.Equal(1, Pos("RoadP").y);
		At(0, 1.5, 0, "Player");
		Assert.Equal(9, Moves);
		Run("tap NodeGoal", 3);
		Assert.Equal("Stage 3 Clear!", TextOf("PanelMissionCompleted"));
	}

	[Fact]
	public void Goal_BanksCoinsSavesTimeReportsUnlocks_GoNextPlaysNext()
	{
		Open("Chapter1", 1, 1);
		SetCoins(10);
		Run("tap NodeGoal", 6);
		Assert.Equal("Stage 1 Clear!", TextOf("PanelMissionCompleted"));
		Assert.True(On("PanelMissionCompleted/BtnGoNext") && On("PanelMissionCompleted/BtnReplay") && On("PanelMissionCompleted/BtnMainMenu"));
		// Ten coins plus two from the level gives 12.
		Assert.Equal(12, Coins);
		Assert.NotEmpty(PlayerPrefs.GetString("R1-1"));
		// Clearing 1-1 unlocks 1-2 only.
		Assert.False(LevelLockManager.IsLock(1, 2));
		Assert.True(LevelLockManager.IsLock(1, 3));
		Assert.True(Logged("Social: score 1 reported"));
		// Time is stopped while the completed panel shows, and GoNext starts it again on level 2.
		Assert.Equal(0, Time.timeScale);
		Run("click BtnGoNext", 1);
		Assert.Equal(2, SceneManager.currentLevel);
		Assert.True(Active("Level02") && !Active("Level01") && !Active("PanelMissionCompleted"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GoNext_CameraFollowsTheNextLevelsPlayer()
	{
		Open("Chapter1", 1, 1);
		Run("tap NodeGoal", 6);
		Run("click BtnGoNext", 3);
		Run("swipe NodeR1 0 100", 3);
		// The swipe on the next level raises its player to 1.5, and the camera keeps its offset to
		// that player.
		At(0, 1.5, 0, "Player");
		Near(Pos("Player") + new Vector3(10, 7, 10), Pos("Main Camera"));
	}

	[Fact]
	public void Goal_LastLevel_AllStagesClearWithoutGoNext()
	{
		// Level 40 is the last, so the panel reads All Stages Clear! and offers replay but not
		// GoNext.
		Open("Dream1", 1, 40);
		Run("swipe NodeR1 0 100", 2);
		Run("tap NodeGoal", 5);
		Assert.Equal("All Stages Clear!", TextOf("PanelMissionCompleted"));
		Assert.False(On("PanelMissionCompleted/BtnGoNext"));
		Assert.True(On("PanelMissionCompleted/BtnReplay"));
	}

	[Fact]
	public void Goal_Chapter4Level5_SinksToWizard_ThenGameEndShowsFineAndPauses()
	{
		Open("Chapter4", 4, 5);
		Run("tap NodeGoal1", 10);
		// Reaching goal 1 sinks RoadP to -50 without completing the level; the wizard's dialog
		// comes within the next ten seconds.
		Assert.Equal(-50, Pos("RoadP").y);
		Assert.False(Active("PanelMissionCompleted"));
		Host.RunSeconds(10);
		Assert.True(Logged("Dialog 4061 Wizard"));
		Host.RunSeconds(10);
		Run("tap NodeGoal2", 4);
		Assert.True(Logged("Dialog 4081"));
		Run("click BtnGameEnd", 2);
		Assert.True(Active("PanelGameFine"));
		// The fine panel leaves time running for about a second, then stops it and plays auFailed.
		Assert.Equal(1, Time.timeScale);
		Host.RunSeconds(1.1f);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Logged("auFailed"));
	}

	[Fact]
	public void Fail_PanelFadesInAndBlocksPlay_ReplayFreeOrForCoins_AdEveryFourth()
	{
		Open("Chapter1", 1, 5);
		SetCoins(10);
		int ads = 0;
		for (int i = 0; i < 4; i++)
		{
			// Level 1-5 fails by itself within 12 seconds each time.
			Host.RunSeconds(12);
			Assert.True(Active("PanelMissionFailed"));
			// Ads are counted before the log is cleared; of four failures, exactly one shows the
			// video.
			ads += Count("ad shown: videoSkipAfter5");
			Host.Logs.Clear();
			if (i == 0)
			{
				Assert.True(Find("PanelMissionFailed").GetComponent<UnityEngine.UI.Image>().color.a >= .8f);
				Assert.False(LevelManager.isGamePlaying);
				// While the failed panel shows, play is stopped and a tap on a node gets no touch
				// sound.
				Run("tap NodeP1", 1);
				Assert.False(Logged("auTouch"));
			}
			Input("click PanelMissionFailed/BtnReplay");
			Assert.False(Active("PanelMissionFailed"));
		}
		Assert.Equal(1, ads);
		// The four free replays cost no coins.
		Assert.Equal(10, Coins);
		Host.RunSeconds(12);
		Input("click BtnReplayCoins");
		// The first paid replay costs three: 10 becomes 7, and the replay count is 1.
		Assert.Equal((7, 1), (Coins, LevelManager.Instance.replayCounts));
		Assert.False(Active("PanelMissionFailed"));
		Host.RunSeconds(12);
		SetCoins(2);
		Host.Logs.Clear();
		// With two coins the paid replay is refused, the balance stays at 2 and the video ad is
		// shown.
		Input("click BtnReplayCoins");
		Assert.True(Active("PanelNotEnoughCoins"));
		Assert.Equal(2, Coins);
		Assert.True(Logged("ad shown: videoSkipAfter5"));
	}

	[Fact]
	public void Replay_CompletedLevel_PlayerBackAtSpawn_CoinHiddenUntilStageExpires()
	{
		Open("Chapter1", 1, 1);
		SetCoins(10);
		Run("tap NodeGoal", 6);
		Run("click PanelMissionCompleted/BtnReplay", 1);
		At(0, .5, 0, "Player");
		// The clear just saved keeps the coin hidden on replay, so the second clear adds only one:
		// 10+2+1 = 13.
		Assert.False(Find("Coin").GetComponent<Renderer>().enabled);
		Run("tap NodeGoal", 6);
		Assert.Equal(13, Coins);
		// Backdating the clear by two days makes the coin show again on the next replay.
		PlayerPrefs.SetString("R1-1", System.DateTime.Now.AddDays(-2).ToString("yyyy-MM-dd HH:mm:ss"));
		Run("click PanelMissionCompleted/BtnReplay", 1);
		Assert.True(Find("Coin").GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void Fail_ReplayShortOfCoins_KeepsTheFailedLevelClosed()
	{
		Open("Chapter1", 1, 8);
		SetCoins(0);
		// Turning the road into the walker fails level 1-8 within six seconds.
		Run("swipe NodeR2 -100 0", 6);
		Input("click BtnReplayCoins");
		Input("click PanelNotEnoughCoins/BtnClose");
		// Refusing the paid replay leaves the failed panel up, and a swipe gets no auMoveUp, so
		// the level stays shut.
		Assert.True(Active("PanelMissionFailed"));
		Run("swipe NodeR1 0 100", 3);
		Assert.False(Logged("auMoveUp"));
	}

	[Fact]
	public void Hide_RoadThePlayerStandsOn_HidesEachNode()
	{
		Open("Chapter1", 1, 1);
		var road = Find("Player").transform.parent.GetComponent<Road>();
		// Hiding the road the player stands on turns off every node's renderer.
		road.Hide();
		Assert.All(road.nodes, node => Assert.False(node.GetComponent<Renderer>().enabled));
	}

	[Fact]
	public void Tap_GoalOnAMovableRoad_ThrowsNothing()
	{
		Open("Chapter1", 1, 1);
		// A tap on the goal object itself, rather than on a node, must not log an exception.
		Input("tap Goal");
		Assert.False(Logged("Exception"));
	}
}
