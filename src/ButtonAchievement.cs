/*
 * Opens the achievements view through the social manager when clicked.
 */
using UnityEngine;

public class ButtonAchievement : HJButton
{
    public override void OnClicked()
    {
        Singleton<SocialManager>.Instance.ShowAchievement();
    }
}
