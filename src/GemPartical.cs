/*
 * Plays a gem-collect effect: after a sound, five copies of _obj burst from this object to random
 * local offsets within 200 units, then fly one by one to traget and are destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GemPartical : MonoBehaviour {
    public GameObject _obj;
    public Transform traget;
    float dis = 200;
    float sanTimmer=0.2f;
    float quTimmer = 0.5f;
    float scal = 1.0f;
    float disTimer = 0.1f;

	void Start () {
		
	}
    [ContextMenu("play")]
    public void Play() {
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.getgems, GlobalPersistanceData.Instance.SFXVolume);

        for (int i = 0; i < 5; i++) {
            GameObject obj = GameObject.Instantiate(_obj);
            obj.transform.SetParent(transform);
            obj.transform.localScale = Vector3.one * scal;
            obj.transform.localPosition = Vector3.zero;
           Tween tween = obj.transform.DOLocalMove(new Vector3(Random.Range(-dis, dis), Random.Range(-dis, dis), 0f), sanTimmer);
            StartCoroutine(fly(obj, i));
        }
    }
    IEnumerator fly(GameObject obj,int index) {
        // Staggered start: copy 0 leaves at 0.2 s and copy 4 at 0.1×4+0.2 = 0.6 s, each after its
        // own scatter tween has ended.
        yield return new WaitForSeconds( disTimer*index+sanTimmer);
        obj.transform.DOMove(traget.position, quTimmer);
        // Destruction after 1.5 s leaves time beyond the 0.5 s flight.
        Destroy(obj, quTimmer + 1.0f);
    }
}
