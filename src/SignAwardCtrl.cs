using System;
using UnityEngine;

/// <summary>
/// The sign-in award, offered once (SubscriptionCtrl decides when): the row of the player's login
/// day (the streak LogicAccDayCtrl keeps; past the table's end its last row) shown on the reward
/// panel, which grants it. The component marks the popup's place in the main menu; the call is
/// static.
/// </summary>
public class SignAwardCtrl : MonoBehaviour
{
    public static void Show()
    {
        SignAward signAward = GetTodayAward();
        MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.SignIn, GetRewardGood(signAward.awardType), signAward.awardNum);
    }

    static SignAward GetTodayAward()
    {
        SignAwardConfigure[] rows = MyInfoData.gameData._SignAwardConfigure;
        SignAwardConfigure row = rows[Mathf.Min(MyAchievementData.Instance.MyAccLoginDay.Value, rows.Length) - 1];
        return new SignAward(DateTime.Today, (AwardTypeEnum)Enum.Parse(typeof(AwardTypeEnum), row.AwardType), int.Parse(row.AwardNum), ReciveStatuType.Finished);
    }

    static RewardGood GetRewardGood(AwardTypeEnum awardType)
    {
        switch (awardType)
        {
            case AwardTypeEnum.Diamond:
                return RewardGood.gem;
            case AwardTypeEnum.TankSkin:
                return RewardGood.tankSkin;
            default:
                return RewardGood.coin;
        }
    }
}
