using UnityEngine;

/// <summary>
/// The sign-in award, offered once (SubscriptionCtrl decides when): the day's coins shown on the
/// reward panel, which grants them. The component marks the popup's place in the main menu; the
/// call is static.
/// </summary>
public class SignAwardCtrl : MonoBehaviour
{
    public static int signAwardCoin = 200;

    public static void Show()
    {
        MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.SignIn, RewardGood.coin, signAwardCoin);
    }
}
