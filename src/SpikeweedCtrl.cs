/*
 * Makes each spike-weed trap follow the shared cycle from SpikeWeedTimeCtrl. A raised signal
 * restores the trigger collider's centre and slides its first child up from -1.6 to -0.2. A
 * lowered signal pushes the centre 10 units down and slides the child back. A tank entering the
 * trigger gets a Spikeweed component carrying the configured damage, plus a pooled particle
 * attached to it. Leaving the trigger removes the component and every tracked particle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Entitas;
using UnityEngine.Events;
using PathologicalGames;
/// <summary>
/// 尖刺草
/// </summary>
public class SpikeweedCtrl : MonoBehaviour
{
    /// <summary>
    /// Particles spawned on tanks by this trap, kept so that exit or stay can destroy them before
    /// their 4 second timeout.
    /// </summary>
    private List<GameObject> spikeparticalTank;
    private Transform spikepartical;
    private float changeTime;
    private BoxCollider coll;
    private bool setcollEnable = false;
    /// <summary>
    /// Collider centre as authored, captured once in Awake and put back on every raise.
    /// </summary>
    private Vector3 center;

    private void Awake()
    {
        changeTime = 0.5f;
        spikeparticalTank = new List<GameObject>();
        coll = GetComponent<BoxCollider>();
        // Child 0 is the moving spike visual; without a child only the collider changes.
        if (coll.transform.childCount > 0)
        {
            spikepartical = coll.transform.GetChild(0);
        }
        center = coll.center;
        // Subscribing in Awake lets traps present at scene load receive the initial false that
        // SpikeWeedTimeCtrl.Start sends.
        SpikeWeedTimeCtrl.spikeStatusEvt.AddListener(setStatus);
    }




    void Start()
    {

    }


    void Update()
    {

    }
    private void OnDestroy()
    {
        // The static event outlives this object, so the listener must be removed or it would run
        // on a destroyed trap.
        SpikeWeedTimeCtrl.spikeStatusEvt.RemoveListener(setStatus);
    }
    /// <summary>
    /// 设置草的状态
    /// </summary>
    /// <param name="status"></param>
    private void setStatus(bool status)
    {
        if (coll != null)
        {
            if (status)
            {
                //打开
                coll.center = center;
                coll.enabled = status;
                if (spikepartical != null)
                {
                    // Resetting the start position first makes every tween cover the full -1.6 to
                    // -0.2 span in changeTime (0.5 s), even if the previous tween is still
                    // running.
                    spikepartical.transform.localPosition = new Vector3(0, -1.6f, 0);
                    spikepartical.transform.DOLocalMoveY(-0.2f, changeTime);
                }
            }
            else
            {
                // Flag read by waitsetEnable, which consumes it once and resets it.
                setcollEnable = true;
                // The collider stays enabled but is moved 10 units below the tanks, so overlapping
                // tanks leave the trigger area.
                coll.center = coll.center + Vector3.down * 10;
                if (spikepartical != null)
                {
                    spikepartical.transform.localPosition = new Vector3(0, -0.2f, 0); ;
                    spikepartical.transform.DOLocalMoveY(-1.6f, changeTime);
                }

            }
        }

    }

    /// <summary>
    /// Polls once per frame. After a lowering request it waits two more frames, then disables the
    /// collider, restores its centre and tweens the child up again.
    /// </summary>
    IEnumerator waitsetEnable()
    {
        while (true)
        {
            if (setcollEnable)
            {
                setcollEnable = false;
                yield return null;
                yield return null;
                coll.enabled = false;
                coll.center = center;
                if (spikepartical != null)
                {
                    spikepartical.transform.localPosition = new Vector3(0, -1.6f, 0);
                    spikepartical.transform.DOLocalMoveY(-0.2f, changeTime);
                }
            }
            else
            {
                yield return null;
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        // While input is frozen, entries are ignored completely: no damage component and no
        // particle.
        if (JoystickInputSystem.noMove)
        {
            return;
        }
        if (col.gameObject.layer == LayerCtrl.instance.TankLayer && col.gameObject.GetEntity() != null)
        {
            if (col.gameObject.GetEntity().isEnabled)
            {
                // Entitas Add fails on an entity that already has the component, so a repeat entry
                // uses Replace with the same damage and second value.
                if (!col.gameObject.GetEntity().hasSpikeweed)
                {
                    col.gameObject.GetEntity().AddSpikeweed(float.Parse(MyInfoData.getSpikeConfigure().hurt), 1);
                }
                else
                {
                    col.gameObject.GetEntity().ReplaceSpikeweed(float.Parse(MyInfoData.getSpikeConfigure().hurt), 1);
                }
            }

            // The particle is spawned even when the entity is disabled, because only the damage
            // step checks isEnabled.
            GameObject spikepartical = PoolManager.Pools["p"].Spawn(Resources.Load<GameObject>(PathManager.stabbed)).gameObject;
            spikepartical.transform.position = col.gameObject.transform.position;
            spikeparticalTank.Add(spikepartical);
            // Parented to the tank so it follows it. Destroy after 4 seconds removes it even if
            // the tank never leaves.
            UpdateParticalPosition.SetParent(spikepartical, col.transform);
            Destroy(spikepartical, 4);

        }

    }
    /// <summary>
    /// 持续保持粒子
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerStay(Collider other)
    {
        // A hidden mesh on the first child of any overlapping collider clears all of this trap's
        // tracked particles, not only that collider's.
        if (other != null && other.transform.childCount > 0)
        {
            if (other.transform.GetChild(0).GetComponent<MeshRenderer>() != null)
            {
                if (!other.transform.GetChild(0).GetComponent<MeshRenderer>().enabled)
                {
                    ClearSpike();
                }
            }
        }
    }

    private void OnTriggerExit(Collider col)
    {
        // Exit undoes entry: it drops Spikeweed, forces TankDontMove back to false if present, and
        // clears the particles.
        if (col.gameObject.layer == LayerCtrl.instance.TankLayer && col.gameObject.GetEntity() != null)
        {
            if (col.gameObject.GetEntity().hasSpikeweed)
            {
                col.gameObject.GetEntity().RemoveSpikeweed();
            }
            if (col.gameObject.GetEntity().hasTankDontMove)
            {
                col.gameObject.GetEntity().ReplaceTankDontMove(false);
            }
            ClearSpike();
        }
    }
    /// <summary>
    /// 清除粒子
    /// </summary>
    void ClearSpike()
    {
        // Nothing to destroy; the early return also skips the Clear call.
        if (spikeparticalTank.Count == 0)
        {
            return;
        }
        foreach (GameObject par in spikeparticalTank)
        {
            if (par != null)
            {
                Destroy(par);
            }
        }
        spikeparticalTank.Clear();
    }
}
