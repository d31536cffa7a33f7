using UnityEngine;
using System.Collections;
using PathologicalGames;

/// <summary>
/// 自动销毁 PartcleSystem
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class CFXAuto : MonoBehaviour {
	//有此脚本的物体，Enable时进行播放，动画播放完毕，自动检测销毁并从对象池中释放
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	void OnEnable() {
		StartCoroutine(waitCheckAlive());
		ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in pss) {
			ps.Play();
		}
	}

	//每0.5秒判断一次 粒子特效是否播放结束，是：销毁与自动释放，否：继续
	IEnumerator waitCheckAlive() {
		yield return new WaitForSeconds(0.5f);

		// A dead effect either marks its linked entity for destruction or goes back to pool "p"; a
		// live one is checked again after another half second.
		if (GetComponent<ParticleSystem>().IsAlive(true) == false) { // give it time to kill all particles when therer is a lot of them
			if (EntityLinkExtension.HasEntity(gameObject)) {
				EntityLinkExtension.GetEntity(gameObject).isDestroy = true;
			} else {
				PoolManager.Pools["p"].Despawn(transform);
			}

		} else {
			StartCoroutine(waitCheckAlive());
		}
	}
}
