/*
 * A mine that goes off when a tank entity whose ID differs from the mine's enters its trigger.
 * Bomb marks the mine's entity for destruction, spawns a pooled explosion effect with a sound, and
 * then damages every non-invincible tank within the mine's radius. Damage is applied by appending
 * a negative health entry to each tank's pending update-health list and recording the mine as the
 * source.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
public class MineCtrl : MonoBehaviour
{
    public GameObject ps;

    int id;
    GameEntity tankEntity;
    private void OnEnable()
    {
    }
    private void OnDisable()
    {

    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.HasEntity())
        {
            // The ID comparison stops the mine's own entity, or any tank sharing its ID, from
            // setting it off.
            if (col.gameObject.GetEntity().isTank && col.gameObject.GetEntity().iD.ID != gameObject.GetEntity().iD.ID)
            {
                Bomb();
            }
        }
    }
    public void Bomb()
    {
        gameObject.GetEntity().isDestroy = true;
        PlayEffect();
        RaycastHurt();

    }
    /// <summary>
    /// 特效和音效部分
    /// </summary>
    void PlayEffect()
    {
        PoolManager.Pools["p"].Spawn(ps, transform.position + Vector3.up * 0.15f, Quaternion.identity);
        // The sound plays at the same point, 0.15 units above the mine, where the effect is
        // spawned.
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.smallExplosion, transform.position + Vector3.up * 0.15f, GlobalPersistanceData.Instance.SFXVolume);

    }

    /// <summary>
    ///  球形范围扫描 可能伤害到多个坦克
    /// </summary>
    private void RaycastHurt()
    {
        // The radius comes from mineValue.r, and the mask limits hits to tank colliders, so one
        // blast can reach several tanks.
        Collider[] cols = Physics.OverlapSphere(transform.position, gameObject.GetEntity().mineValue.r, (int)LayerCtrl.instance.TankMask);
        foreach (var col in cols)
        {
            if (col.gameObject.layer == LayerCtrl.instance.TankLayer && col.gameObject.GetEntity().iD.ID != gameObject.GetEntity().iD.ID)
            {
                tankEntity = col.gameObject.GetEntity();
                if (!tankEntity.isInvincible)
                {
                    // An existing pending list is reused and passed back through
                    // ReplaceUpdateHealth. Entries already queued for this tank are kept, and the
                    // mine's entry is added after them.
                    List<UpdateHealthObject> updateHealthList = null;
                    if (col.gameObject.GetEntity().hasUpdateHealth)
                    {
                        if (tankEntity.updateHealth.updateHealthList != null)
                        {
                            updateHealthList = tankEntity.updateHealth.updateHealthList;
                        }
                        else
                        {
                            updateHealthList = new List<UpdateHealthObject>();
                        }
                    }
                    else
                    {
                        updateHealthList = new List<UpdateHealthObject>();
                    }
                    UpdateHealthObject updateHealthObject = new UpdateHealthObject();
                   
                    updateHealthObject.attackID = tankEntity.iD.ID;
                    updateHealthObject.updateType = UpdateHealthType.mine;
                    // A damDown component scales the damage. For example, hurtValue 40 with
                    // damDown.value 0.5 gives health -20.
                    if (tankEntity.hasDamDown)
                    {
                        updateHealthObject.health = -gameObject.GetEntity().mineValue.hurtValue * tankEntity.damDown.value;
                    }
                    else
                    {
                        updateHealthObject.health = -gameObject.GetEntity().mineValue.hurtValue;
                    }
                    updateHealthList.Add(updateHealthObject);
                    tankEntity.ReplaceUpdateHealth(updateHealthList);
                    tankEntity.ReplaceHurtByWho(gameObject.GetEntity().name.name, gameObject.GetEntity().iD.ID);

                }
               
            }
        }
    }

   



    private void DestroyMyself()
    {
        PoolManager.Pools["p"].Despawn(gameObject.transform);
    }
}
