/*
 * Spins its object about the local Z axis at speed degrees per second.
 */
using UnityEngine;

public class LoadCircle : MonoBehaviour {
    public float speed = 100;

	void Start () {
		
	}
	
	void Update () {
        transform.Rotate(Vector3.forward * speed * Time.deltaTime, Space.Self);
    }
}
