/*
 * Makes a pooled particle object follow a target transform, copying its position at most every
 * 0.02 s. Once the target is gone, it returns itself to the pool named p.
 */
using UnityEngine;
using DG.Tweening;



/// <summary>
/// 用来解决其他游戏物体通过PoolManagers生成的 粒子系统（粒子系统想动态去移动在场景中）
/// 利用该脚本 设置要移动的位置
/// UpdateParticalPosition.SetParent(particalEft,chickenObj.transform);
/// </summary>
public class UpdateParticalPosition : MonoBehaviour {
    public Transform traget;
    float timmer;
    void Start()
    {
        timmer = 0;
    }
    void Update()
    {
        UpdatePosition();
    }


    void UpdatePosition()
    {
        if (traget != null)
        {
            timmer += Time.deltaTime;
            if (timmer > 0.02f)
            {
                transform.position = traget.position;
                timmer = 0f;
            }
        }
        else
        {
            // A destroyed target compares equal to null under Unity's equality, so the effect
            // despawns once what it followed is destroyed.
            if (gameObject != null)
            {
                PathologicalGames.PoolManager.Pools["p"].Despawn(transform);
            }
        }
    }

    /// <summary>
    /// 为传进来的child 添加本脚本 并 设置要移动到的位置
    /// </summary>
    /// <param name="child"></param>
    /// <param name="_traget"></param>
    public static void SetParent(GameObject child,Transform _traget)
    {
        // Reuses an existing component so a respawned pooled object does not collect duplicates;
        // its timer carries over from before.
        if (child.GetComponent<UpdateParticalPosition>() != null)
        {
            child.GetComponent<UpdateParticalPosition>().traget = _traget;
        }
        else
        {
            UpdateParticalPosition child_1 = child.AddComponent<UpdateParticalPosition>();
            child_1.traget = _traget;
        }
    }
}
