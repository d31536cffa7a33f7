/*
 * Has empty Start and Update, so attaching it changes nothing.
 */
using UnityEngine;

public class MagnetManager : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
