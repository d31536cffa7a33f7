/*
 * Resets the attached particle system's start rotation to zero at startup.
 */
using UnityEngine;

public class SetParticalPos : MonoBehaviour {

	// Use this for initialization
	void Start () {
		ParticleSystem.MainModule mainModule=gameObject.GetComponent<ParticleSystem>().main;
		mainModule.startRotation=0;
	}
}
