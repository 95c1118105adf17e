/*
 * Shows every leaderboard through the SocialManager singleton when clicked.
 */
using UnityEngine;

public class ButtonLeaderboard : HJButton
{
	public override void OnClicked ()
	{
		Singleton<SocialManager>.Instance.ShowAllLeaderboards();
	}
}
