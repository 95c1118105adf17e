/*
 * Starts the Unity Ads SDK on Awake when the platform supports it and shows video ads from two
 * zones. The rewarded zone grants currency and shows a message when the ad finishes, and the plain
 * zone only logs its result. Both show calls need their zone to be ready and no other ad to be
 * showing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
 
public class ADManager : Singleton<ADManager>
{
	public const int INTERVAL = 4;
	private const string UNITYADS_APP_ID = "YOUR_UNITYADS_APP_ID";

	// 리워드 광고
	const string ZONE_VIDEO = "videoSkipAfter5";
	const string ZONE_VIDEO_REWARDED = "videoRewarded";
	/// <summary>
	/// Passed to Initialize as the test-mode flag.
	/// </summary>
	private bool isTest = false;

	protected ADManager ()
	{
	}

	void Awake()
	{
		if (Advertisement.isSupported)
		{
			Advertisement.allowPrecache = true;
			// This check keeps a second Awake from initializing the SDK again.
			if (!Advertisement.isInitialized)
			{
				Advertisement.Initialize (UNITYADS_APP_ID, isTest);
			}
		}
		else 
		{
			Common.LogErr ("Advertisement is not supported");
		}
	}

	public void ShowRewardedVideo()
	{
		if (Advertisement.isReady (ZONE_VIDEO_REWARDED) && Advertisement.isShowing == false)
		{
			// pause = true pauses the game while the ad plays, and the callback runs once the ad
			// closes.
			Advertisement.Show (ZONE_VIDEO_REWARDED, new ShowOptions (){pause = true, resultCallback = result =>
				{
					Common.Log("ShowRewardedVideo : " + result.ToString());
					// A Skipped or Failed result grants nothing, and only a Finished one calls
					// GetCurrency(3).
					if (result == ShowResult.Finished)
					{
						Singleton<IAPManager>.Instance.GetCurrency(3);

						string sTitle = Singleton<MultiLangManager>.Instance.GetTextWithTag("reward");
						string sMent = Singleton<MultiLangManager>.Instance.GetTextWithTag("gotCoins");
						Singleton<MsgBox>.Instance.Show(sTitle, sMent);
					}
				}
			});
		}
		else 
		{
			// This message appears when the zone is not ready or another ad is already showing.
			string sTitle = Singleton<MultiLangManager>.Instance.GetTextWithTag("waitingForAds");
			string sMent = Singleton<MultiLangManager>.Instance.GetTextWithTag("waitingForAdsMessage");
			Singleton<MsgBox>.Instance.Show(sTitle, sMent);
		}
	}

	public void ShowVideo()
	{
		// Unlike the rewarded call, this one gives no feedback when the ad cannot be shown.
		if (Advertisement.isReady (ZONE_VIDEO) && Advertisement.isShowing == false)
		{
			Advertisement.Show (ZONE_VIDEO, new ShowOptions (){pause = true, resultCallback = result =>
				{
					Common.Log("ShowVideo : " + result.ToString());
				}
			});
		}
	}
}
