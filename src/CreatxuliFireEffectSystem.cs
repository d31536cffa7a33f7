/*
 * A MonoBehaviour whose Start and Update are empty; it does nothing.
 */
using UnityEngine;
using Entitas;
public class CreatxuliFireEffectSystem : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
