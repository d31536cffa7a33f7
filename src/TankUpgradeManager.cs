/*
 * Tracks each tank's upgrade level, the start time of upgrades in progress and the tanks whose
 * finished upgrade is still to be shown, saving all three with ES2 under fixed keys. Init must run
 * first: it loads or creates the collections, subscribes UpgradeEvent to the tank-upgrade event
 * and recomputes the reactive isShowPoint flag on every coin change. Completion arrives through
 * that event, raised by the countdown in MonoCtl or by RefleshTankUpgrade, and OnCloseGame writes
 * the state back.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UnityEngine.Events;

public class TankUpgradeManager : Singleton<TankUpgradeManager>
{
    string dicTankLevel_key = "TankUpgradeManager_dicTankLevel";
    string dicTankUpgradeInfo_key = "TankUpgradeManager_dicTankUpgradeInfo";
    string tankUpgradeAniLis_key = "TankUpgradeManager_tankUpgradeAniLis";

    #region 记录坦克的等级
    /// <summary>
    /// 坦克的等级记录
    /// </summary>
    public Dictionary<int, int> dicTankLevel;
    #endregion
    #region 进行升级的坦克记录
    /// <summary>
    /// 正在升级的坦克 key为坦克Id 值为开始升级的时间 用于退出游戏 时间记录
    /// </summary>
    public Dictionary<int, System.DateTime> dicTankUpgradeInfo;
    /// <summary>
    /// 升级成功的坦克 用于升级成功ov 连续登陆
    /// </summary>
    public List<int> tankUpgradeAniLis;

    public static ReactiveProperty<bool> isShowPoint;
    #endregion
    TankUpgradeManager() { }
    /// <summary>
    /// 初始化方法 从ES2获取信息
    /// </summary>
    public void Init()
    {
        isShowPoint = new ReactiveProperty<bool>();
        if (ES2.Exists(dicTankLevel_key))
        {
            dicTankLevel = ES2.LoadDictionary<int, int>(dicTankLevel_key);
        }
        else { dicTankLevel = new Dictionary<int, int>(); dicTankLevel.Add(1, 0); }
        if (ES2.Exists(tankUpgradeAniLis_key))
        {
            tankUpgradeAniLis = ES2.LoadList<int>(tankUpgradeAniLis_key);
        }
        else { tankUpgradeAniLis = new List<int>(); }
        if (ES2.Exists(dicTankUpgradeInfo_key))
        {
            dicTankUpgradeInfo = ES2.LoadDictionary<int, System.DateTime>(dicTankUpgradeInfo_key);
        }
        else { dicTankUpgradeInfo = new Dictionary<int, System.DateTime>(); }
        GameEvent.eventTankUpgradeSuccess.AddListener(UpgradeEvent);
        GlobalPersistanceData.Instance.MyCoin.Subscribe(xx=> SetIsShowPoint());
        SetIsShowPoint();
    }
    /// <summary>
    /// 通过坦克Id得到坦克的升级信息
    /// </summary>
    /// <param name="tankId"></param>
    /// <returns></returns>
    public TankUpgradeConfig GetTankUpgradeConfig(int tankId)
    {
        // Ids above 1000 are reduced by integer division, so 3002 becomes tank 3. The level then
        // indexes that tank's config list, and an unknown tank gives null.
        if (tankId > 1000)
        {
            tankId /= 1000;
        }
        if (dicTankLevel.ContainsKey(tankId))
        {
            return MyInfoData.getTankUpgradeConfig(tankId)[dicTankLevel[tankId]];
        }
        else
        {
            return null;
        }

    }
    public void UpgradeEvent(int tankId,TankUpgradeState tankUpgradeState)
    {
        if (tankUpgradeState != TankUpgradeState.UpgradeSuccess)
        {
            return;
        }
        if (tankId > 1000)
        {
            tankId /= 1000;
        }
        // The pending-upgrade record and the show list are updated before the level check, so they
        // change even when the tank is already at the top level.
        dicTankUpgradeInfo.Remove(tankId);
        if (!tankUpgradeAniLis.Contains(tankId))
        {
            tankUpgradeAniLis.Add(tankId);
        }
        if (dicTankLevel.ContainsKey(tankId))
        {
            // Level 9 is the cap: a tank at 9 only logs an error, and this return also skips
            // SetIsShowPoint.
            if (dicTankLevel[tankId] >= 9)
            {
                Debug.LogError("已经升级到顶了");
                return;
            }
            dicTankLevel[tankId]++;
            AudioController.Instance.SoundPlay(AudioName.levelup, GlobalPersistanceData.Instance.SFXVolume);
        }
        else
        {
            dicTankLevel.Add(tankId, 0);
        }
        SetIsShowPoint();
    }
    /// <summary>
    /// 刷新坦克升级信息
    /// </summary>
    public void RefleshTankUpgrade()
    {
        if (dicTankUpgradeInfo == null)
        {
            return;
        }
        // Iterates over a copy because raising the success event runs UpgradeEvent, which removes
        // entries from dicTankUpgradeInfo. Removing from the dictionary being enumerated would
        // throw.
        Dictionary<int, System.DateTime> newDic = new Dictionary<int, System.DateTime>(dicTankUpgradeInfo);
        foreach (var kv in newDic)
        {
            var tankUpgradeConfig = MyInfoData.getTankUpgradeConfig(kv.Key)[dicTankLevel[kv.Key]];
            // consumeTime is parsed as seconds, and the elapsed seconds since the recorded start
            // are subtracted. With "600" and 650 seconds elapsed the result is -50, so the upgrade
            // is reported as finished; otherwise the Upgrading state is raised.
            int remainTime = int.Parse(tankUpgradeConfig.consumeTime) - (int)TjTools.Instance.GetSeconds(dicTankUpgradeInfo[kv.Key], System.DateTime.Now);
            if (remainTime <= 0)
            {
                GameEvent.eventTankUpgradeSuccess.Invoke(kv.Key, TankUpgradeState.UpgradeSuccess);
            }
            else
            {
                GameEvent.eventTankUpgradeSuccess.Invoke(kv.Key, TankUpgradeState.Upgrading);
            }
        }
        SetIsShowPoint();
    }
    /// <summary>
    /// 游戏切出时 储存信息 
    /// </summary>
    public void OnCloseGame()
    {
        // Each collection is saved only when it exists; isShowPoint is rebuilt by Init rather than
        // stored.
        if (dicTankLevel != null)
        {
            ES2.Save(dicTankLevel, dicTankLevel_key);
        }
        if (dicTankUpgradeInfo != null)
        {
            ES2.Save(dicTankUpgradeInfo, dicTankUpgradeInfo_key);
        }
        if (tankUpgradeAniLis != null)
        {
            ES2.Save(tankUpgradeAniLis, tankUpgradeAniLis_key);
        }
    }
    public void IsMoneyEnough()
    {

    }
    /// <summary>
    /// 修改升级提示点
    /// </summary>
    public void SetIsShowPoint()
    {
        bool newIsShow = false;
        // The flag turns on if the coin count covers the current-level consumeCoin of any tracked
        // tank, for example 500 coins against a cost of "300". It also turns on if any finished
        // upgrade is waiting to be shown.
        foreach (var kv in dicTankLevel)
        {
            var upgradeConfig = MyInfoData.getTankUpgradeConfig(kv.Key)[kv.Value];
            if (GlobalPersistanceData.GetCoinCount() >= int.Parse(upgradeConfig.consumeCoin))
            {
                newIsShow = true;
                break;
            }
        }
        if (tankUpgradeAniLis.Count > 0)
        {
            newIsShow = true;
        }
        isShowPoint.Value = newIsShow;
    }
}
