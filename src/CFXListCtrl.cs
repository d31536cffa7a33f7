/*
 * Collects effect requests queued during a frame and resolves them once in LateUpdate. Requests
 * closer than one unit are thinned pairwise, keeping the one with the higher weight. Each
 * surviving request that carries a prefab is spawned from the pool named "p" at its position, and
 * its despawn is scheduled three seconds later. The list is then cleared, so a request is handled
 * in the frame it was added. Callers reach the single static instance, which is set in Awake and
 * cleared in OnDestroy, and queue requests through addCFX.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;



public class CFXListCtrl : MonoBehaviour
{
    public static CFXListCtrl instance;
    public Dictionary<string,CFXObject> cfxDic = new Dictionary<string, CFXObject>();
    /// <summary>
    /// Pending requests for the current frame; emptied after every LateUpdate that finds it
    /// non-empty.
    /// </summary>
    public List<CFXObject> cfxList=new List<CFXObject>();
    private void Awake()
    {
        instance = this;
    }
    void Start () {
		
	}
	
	void Update () {
		
	}
    private void LateUpdate()
    {
        if (cfxList!=null&&cfxList.Count!=0)
        {
            calculateInPoint();
            cfxList.Clear();
         }
    }
    private void OnDestroy()
    {
        instance = null;
    }
    public void addCFX(CFXObject dic)
    {
        cfxList.Add(dic);
    }
    private void calculateInPoint()
    {
        // A single request has nothing to pair with and goes straight to spawning.
        if (cfxList.Count==1)
        {
        }
        else if (cfxList.Count >= 2)
        {
            for (int i = 0; i < cfxList.Count-1; i++)
            {
                    for (int j = i+1; j < cfxList.Count; j++)
                    {
                        // The test is strict: positions exactly 1.0 apart are both kept.
                        if (Vector3.Distance(cfxList[i].position, cfxList[j].position) < 1.0f)
                        {
                             calculateWeightAndMove(cfxList, i, j);
                        }
                    }
            }
        }
        for (int i = 0; i < cfxList.Count; i++)
        {
            if (cfxList[i].VFXGO!=null)
            {
              // Requests without a prefab (VFXGO null) survive the pruning but spawn nothing.
              Transform tank=  PoolManager.Pools["p"].Spawn(cfxList[i].VFXGO, cfxList[i].position, Quaternion.identity);
               PoolManager.Pools["p"].Despawn(tank,3);
            }       
        }
       
    }
    //计算质量
    private void calculateWeightAndMove(List<CFXObject> list,int index0,int index1)
    {
        if (list != null && list.Count>index0&&list.Count>index1)
        {
            // The lighter entry is removed, and on equal weights the later one (index1) goes. With
            // weights 2 and 7, index0 is removed; with 5 and 5, index1 is removed.
            if (list[index0].weight < list[index1].weight)
            {
                list.RemoveAt(index0);
            }
            else
            {
                list.RemoveAt(index1);
            }
        }
    }
   
}
/// <summary>
/// A plain data record for one effect request, which setCFXObject lets a caller refill in place.
/// </summary>
public class CFXObject
{
    public string name;
    public Vector3 position;
    public int weight;
    public GameObject VFXGO;
    public CFXObject()
    {

    }
    public CFXObject(string name, Vector3 position, int weight,GameObject go=null)
    {
        this.name = name;
        this.position = position;
        this.weight = weight;
        VFXGO = go;
    }
    public void setCFXObject(string name, Vector3 position, int weight, GameObject go = null)
    {
        this.name = name;
        this.position = position;
        this.weight = weight;
        VFXGO = go;
    }

}
