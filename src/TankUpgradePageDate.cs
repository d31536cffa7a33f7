/*
 * Holds the upgrade page's selection and timing state: the list of owned tank ids, the selected
 * index and the configs chosen for it, and the ad cooldown values. Levels, upgrade start times and
 * pending animations are properties that read and write the TankUpgradeManager singleton, so they
 * are shared with everything else using that manager.
 */
using System;
using System.Collections.Generic;

public class TankUpgradePageDate : UIDate
{
	public List<int> ownerTankIdLis;
	public TankUpgradeConfig tankUpgradeConfig;
	public TankUpgradeConfig tankUpgradeMaxConfig;

	public bool isTimming;
	public DateTime lastWatchTime;
	public int seleteIndex;
	public int seleteTankLevel;

	public Dictionary<int,int> dicTankLevel
	{
		get
		{
			return Singleton<TankUpgradeManager>.Instance.dicTankLevel;
		}
		set
		{
			Singleton<TankUpgradeManager>.Instance.dicTankLevel = value;
		}
	}
	public Dictionary<int,DateTime> dicTankUpgradeInfo
	{
		get
		{
			return Singleton<TankUpgradeManager>.Instance.dicTankUpgradeInfo;
		}
		set
		{
			Singleton<TankUpgradeManager>.Instance.dicTankUpgradeInfo = value;
		}
	}

	public List<int> tankUpgradeAniLis
	{
		get
		{
			return Singleton<TankUpgradeManager>.Instance.tankUpgradeAniLis;
		}
		set
		{
			Singleton<TankUpgradeManager>.Instance.tankUpgradeAniLis = value;
		}
	}

	/// <summary>
	/// Returns 0 when no list exists yet; otherwise the id at seleteIndex.
	/// </summary>
	public int seleteTankId
	{
		get
		{
			if (this.ownerTankIdLis == null)
			{
				return 0;
			}
			return this.ownerTankIdLis[this.seleteIndex];
		}
	}

	public float adTimming
	{
		get
		{
			return 120;
		}
	}

	public string lastWatchTime_Key
	{
		get
		{
			return "lastWatchTime_TankUpgradePageDate";
		}
	}

	public override void ClearDate()
	{
		if (this.ownerTankIdLis != null)
		{
			this.ownerTankIdLis.Clear();
		}
	}

	/// <summary>
	/// Resets the selection to the first tank and appends owned tanks not already listed; tanks no
	/// longer owned are not removed.
	/// </summary>
	public override void Reflesh()
	{
		if (this.ownerTankIdLis == null)
		{
			this.ownerTankIdLis = new List<int>();
		}
		this.seleteIndex = 0;
		foreach (KeyValuePair<int, GlobalPersistanceData.TankCommodity> current in GlobalPersistanceData.Instance.AllTanks)
		{
			if (current.Value.Owned.Value)
			{
				if (!this.ownerTankIdLis.Contains(current.Key))
				{
					this.ownerTankIdLis.Add(current.Key);
				}
			}
		}
	}

}
