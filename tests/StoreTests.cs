// The store and the services, through the example's scenes: coins, coin packs, restore, no-ads, rewarded video,
// the character store, video recording, screenshot share, social, the billing service.
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
	// one input line as the example runs it: the action, then three frames
	static void Do(string line) { Input(line); Host.RunFrames(3); }
	static int Coins => IAPManager.Instance.GetUserCoins();
	/// <summary>
	/// False when the path is not found as well as when the object is inactive in the hierarchy.
	/// </summary>
	static bool Shown(string path) => ExampleInput.Find(path)?.activeInHierarchy == true;

	// Main as the app's start makes it. The store stand-in lives for the whole process and IAPManager.Start initializes
	// it only once, so it is started again here for this test's PlayerPrefs: the new player's coins, the restore, boy1.
	static void LoadMain()
	{
		Host.LoadScene("Main");
		Host.Frame();
		// Re-initializing with CCAssets applies this test's PlayerPrefs before the 1.2 seconds of
		// startup run.
		SoomlaStore.Initialize(new CCAssets());
		Host.RunSeconds(1.2f);
	}

	static void OpenStore(int swipes = 0)
	{
		Do("click BtnCharacters");
		// Each step is a 50-pixel leftward swipe that moves the selector one character on. For
		// example, swipes = 12 sends "swipe Selector -600 0".
		if (swipes != 0) Do("swipe Selector " + (-50 * swipes) + " 0");
	}

	[Fact]
	public void CoinStore_NewPlayerGetsTenOnce_EachPackAnsweredUnpaid()
	{
		LoadMain();
		Assert.Equal("10", TextOf("TextCoin"));
		string[] packs = { "20 coins", "50 coins", "110 coins", "240 coins", "420 coins" };
		for (int k = 1; k <= 5; k++)
		{
			Do("click BtnShop");
			Do("click BtnCoin" + k);
			// An unpaid answer must close both the IAP panel and the busy indicator, leaving only
			// the cancel message.
			Assert.False(Shown("PanelIAP") || Shown("PanelIndicator"));
			Assert.Equal("Purchase cancelled: " + packs[k - 1], TextOf("TextContent"));
		}
		LoadMain();
		// Loading Main again must not grant the ten starting coins a second time.
		Assert.Equal("10", TextOf("TextCoin"));
	}

	[Fact]
	public void Level_CollectedCoinShowsPlusOne_CompletionBanksItAndReports()
	{
		OpenLevel("Chapter1", 1, 1);
		Host.RunSeconds(1);
		Input("tap NodeGoal");
		string shown = null;
		// Polls up to 300 frames for the coin text to show a pending " +1" suffix before
		// completion banks it.
		for (int i = 0; i < 300 && shown == null; i++)
		{
			Host.Frame();
			if (TextOf("TextCoin").EndsWith(" +1")) shown = TextOf("TextCoin");
		}
		Assert.NotNull(shown);
		Host.RunSeconds(3);
		Assert.True(Shown("PanelMissionCompleted"));
		// If the pending text was "10 +1", the split gives "10", so the banked text must read
		// "11".
		Assert.Equal((int.Parse(shown.Split(' ')[0]) + 1).ToString(), TextOf("TextCoin"));
		Assert.True(Logged("achievement YOUR_ACHIEVEMENT_ID_R1") && Logged("score 1 reported to YOUR_LEADERBOARD_ID_TOP_LEVEL")
			&& Logged("reported to YOUR_LEADERBOARD_ID_REPLAYS"));
	}

	[Fact]
	public void Restore_ShowsRestored_RemoveAdsAsksMarketForNoAdsItem()
	{
		LoadMain();
		Do("click BtnShop");
		Do("click BtnRestore");
		Assert.False(Shown("PanelIndicator"));
		Assert.Equal("Your purchases are restored.", TextOf("TextContent"));
		Do("click BtnShop");
		Do("click BtnRemoveAds");
		// Remove Ads goes to the market with the no-ads lifetime product ID.
		Assert.True(Logged("market purchase: " + CCAssets.NO_ADS_LIFETIME_PRODUCT_ID));
		Assert.Equal("Purchase cancelled: No Ads", TextOf("TextContent"));
	}

	[Fact]
	public void NoAdsItem_Bought_NoAdsInLevelsStartedAfterwards()
	{
		LoadMain();
		// Makes the market answer purchases as paid; the finally block restores unpaid answers for
		// later steps even if a click throws.
		Market.Paid = true;
		try { Do("click BtnShop"); Do("click BtnRemoveAds"); }
		finally { Market.Paid = false; }
		Assert.Equal("Ads are removed. Thank you!", TextOf("TextContent"));
		OpenLevel("Chapter1", 1, 1);
		// Moving on to the next level must show no ad once no-ads is owned.
		LevelManager.Instance.GoNext();
		Assert.Equal(2, SceneManager.currentLevel);
		Assert.False(Logged("ad shown"));
	}

	[Fact]
	public void RewardedVideo_Plays_Gives3Coins_AndRewardMessage()
	{
		LoadMain();
		Do("click BtnShop");
		Do("click BtnRewardedVideo");
		Assert.True(Logged("ad shown: videoRewarded"));
		// A finished video raises the ten starting coins to 13.
		Assert.Equal("13", TextOf("TextCoin"));
		Assert.Equal("You got 3 coins.", TextOf("TextContent"));
		// a video not watched to its end (skipped, as failed) gives nothing
		Input("click PanelMsgBox/BtnBack");
		// A skipped result must give no coins and show no message box; the finally block restores
		// Finished for other tests.
		Advertisement.Result = ShowResult.Skipped;
		try { Do("click BtnShop"); Do("click BtnRewardedVideo"); }
		finally { Advertisement.Result = ShowResult.Finished; }
		Assert.Equal(13, Coins);
		Assert.False(Shown("PanelMsgBox"));
	}

	[Fact]
	public void RewardedVideo_NoAdReady_WaitingMessage_NoCoins()
	{
		LoadMain();
		// With no ad filled, the player is told to wait, and the balance stays at ten.
		Advertisement.Filled = false;
		try { Do("click BtnShop"); Do("click BtnRewardedVideo"); }
		finally { Advertisement.Filled = true; }
		Assert.Equal("Please wait", TextOf("TextTitle"));
		Assert.Equal(10, Coins);
	}

	[Fact]
	public void CharacterStore_CoinCharacterPaidFromBalance_OwnedOneIsPlayerAtNextLevel()
	{
		LoadMain();
		// 10 starting coins plus 15 gives 25. Buying boy 2 for 20 leaves 5.
		IAPManager.Instance.GetCurrency(15);
		OpenStore();
		Assert.Equal(32, Find("Characters").transform.childCount);
		Assert.Equal("boy 1", TextOf("characterName"));
		Assert.Equal("Play", TextOf("BtnBuy"));
		Do("swipe Selector -50 0");
		Assert.Equal("boy 2", TextOf("characterName"));
		Assert.Equal("20 Coins", TextOf("BtnBuy"));
		Do("click BtnBuy");
		Assert.Equal(5, Coins);
		// Once owned, the character's renderer uses its own boy2 material.
		Assert.Equal("boy2", ExampleInput.Find("Characters/boy2").GetComponentInChildren<Renderer>().sharedMaterial.name);
		Assert.Equal("Play", TextOf("BtnBuy"));
		Do("click BtnBuy");
		Assert.False(Shown("StoreCharacters") || Shown("PanelCharacters"));
		OpenLevel("Chapter1", 1, 1);
		// The character picked with Play becomes the player model in the next level.
		Assert.Equal("boy2", ExampleInput.Find("Player/Mesh/Model").GetComponent<Renderer>().sharedMaterial.name);
	}

	[Fact]
	public void CoinCharacter_ShortOfCoins_OffersCoinStore_StaysUnowned()
	{
		LoadMain();
		OpenStore(1);
		Do("click BtnBuy");
		Assert.Equal("Not enough coins", TextOf("TextTitle"));
		// With only ten coins the 20-coin character is refused, the balance is unchanged and boy2
		// is not selected.
		Assert.Equal(10, Coins);
		Assert.True(Shown("StoreCharacters"));
		Assert.NotEqual("boy2", PlayerPrefs.GetString("CurrentPlayerName"));
		// Confirming the message leads to the coin store.
		Do("click PanelMsgBox/BtnOk");
		Assert.True(Shown("PanelIAP"));
	}

	[Fact]
	public void MarketCharacter_AnsweredUnpaid_StaysUnowned()
	{
		LoadMain();
		// Twelve swipes from boy 1 reach MovieStar, which is sold through the market, not for
		// coins.
		OpenStore(12);
		Assert.Equal("MovieStar", TextOf("characterName"));
		Assert.Equal("$0.99", TextOf("BtnBuy"));
		Do("click BtnBuy");
		Assert.True(Logged("market purchase: wm_boymoviestar"));
		Assert.Equal("Purchase cancelled: MovieStar", TextOf("TextContent"));
		Assert.False(Shown("PanelIndicator"));
		// After the cancel the button still shows the price, so the character stays unowned.
		Assert.Equal("$0.99", TextOf("BtnBuy"));
	}

	[Fact]
	public void Recording_PanelButtons_RecordBlinks_StopSavesMetadata_FaceCamAsksThenToggles()
	{
		OpenLevel("Chapter1", 1, 3);
		Do("click BtnEveryplay");
		Assert.True(Shown("BtnRecord") && Shown("BtnShareVideo") && Shown("BtnFaceCam"));
		var face = Find("BtnFaceCam").GetComponent<Image>();
		// The first press asks for camera permission. Later presses toggle the face camera session
		// and swap the button sprite.
		Do("click BtnFaceCam");
		Assert.True(Logged("face camera permission granted"));
		Do("click BtnFaceCam");
		Assert.Equal("icFaceCameraNot", face.sprite.name);
		Do("click BtnFaceCam");
		Assert.Equal("icFaceCamera", face.sprite.name);
		Assert.True(Logged("face camera session stopped"));

		Do("click BtnRecord");
		// Sharing is hidden while recording.
		Assert.False(Shown("BtnShareVideo"));
		var img = Find("BtnRecord").GetComponent<Image>();
		bool red = false, white = false;
		// Over 90 frames the record button must show both red and white, which shows that it
		// blinks.
		for (int i = 0; i < 90; i++) { Host.Frame(); red |= img.color.Equals(Color.red); white |= img.color.Equals(Color.white); }
		Assert.True(red && white);
		Do("click BtnRecord");
		// Stopping the recording logs the stage, level, coin and move metadata.
		Assert.True(Logged("metadata stage=1") && Logged("metadata level=3") && Logged("metadata coin=") && Logged("metadata move=10"));
		Assert.True(Shown("BtnShareVideo"));
		Do("click BtnOpenEveryplay");
		Do("click BtnEditVideo");
		Do("click BtnShareVideo");
		Assert.True(Logged("Everyplay: show") && Logged("play last recording") && Logged("sharing modal"));
	}

	[Fact]
	public void ShotShare_FlashShutterPng_IntentTitledWithLevel_PlayResumes()
	{
		OpenLevel("Chapter1", 1, 2);
		var light = Find("Directional light").GetComponent<Light>();
		Input("click BtnShot");
		Host.Frame();
		// The flash sets the light to 8 and pauses play. It falls back to 1 within 0.3 seconds.
		Assert.Equal(8, light.intensity);
		Assert.False(LevelManager.isGamePlaying);
		Assert.True(Logged("PlayOneShot: auCameraShutter"));
		Host.RunSeconds(0.3f);
		Assert.Equal(1, light.intensity);
		// Bytes 1 to 3 of a PNG file are the ASCII letters "PNG". The file is found by its
		// _ScreenShot.png suffix in dataPath, and Single requires exactly one match.
		Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(Directory.GetFiles(dataPath, "*_ScreenShot.png").Single()), 1, 3));
		Assert.True(Logged(": play in Stage1-2\")") && Logged("startActivity(android.content.Intent.createChooser())"));
		// The share intent must be started exactly once.
		Assert.Single(Host.Logs, l => l.Contains(".startActivity("));
		Assert.True(LevelManager.isGamePlaying);
	}

	[Fact]
	public void Social_LeaderboardAndAchievementButtons_ReachSignIn()
	{
		LoadMain();
		Assert.True(Logged("Social: signed in"));
		Do("click BtnLeaderboard");
		Do("click BtnAchievement");
		Assert.True(Logged("Social: leaderboard shown") && Logged("Social: achievements shown"));
	}

	[Fact]
	public void BillingService_RunsWhileMenuLives_IndicatorSpinsDuringPurchase()
	{
		LoadMain();
		Assert.True(Logged("IAB service started"));
		Do("click BtnShop");
		int from = Host.Logs.Count;
		Do("click BtnCoin2");
		var log = Host.Logs.Skip(from).ToList();
		int start = log.IndexOf("Handheld.StartActivityIndicator"), buy = log.FindIndex(l => l.StartsWith("market purchase")),
			stop = log.IndexOf("Handheld.StopActivityIndicator");
		// The indicator starts before the market purchase and stops after it.
		Assert.True(start >= 0 && start < buy && buy < stop);
		Assert.False(Logged("IAB service stopped"));
		OpenLevel("Chapter1", 1, 1);
		// The billing service runs while Main is open and is stopped when a level is loaded.
		Assert.True(Logged("IAB service stopped"));
	}
}
