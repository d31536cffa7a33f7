/*
 * A plain data record for one sign-in award, holding its date, award type, amount and receive
 * status.
 */
using System;
using UnityEngine;
public class SignAward
{

    public DateTime datetime;
    public AwardTypeEnum awardType;
    public int awardNum;
    public ReciveStatuType recieveType;

    /// <summary>
    /// The defaults describe today, with no award, an amount of zero and the status DontFinish.
    /// </summary>
    public SignAward()
    {
        datetime = DateTime.Today;
        awardType = AwardTypeEnum.none;
        awardNum = 0;
        recieveType = ReciveStatuType.DontFinish;
    }

    public SignAward(DateTime datetime, AwardTypeEnum awardType, int awardNum, ReciveStatuType recieveType)
    {
        this.datetime = datetime;
        this.awardType = awardType;
        this.awardNum = awardNum;
        this.recieveType = recieveType;
    }
}
