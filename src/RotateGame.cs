using UnityEngine;

public class RotateGame : MonoBehaviour
{
	private float speed=100;
	void Start ()
	{
	}
	// Update is called once per frame
	void Update ()
	{
		// Spins about the world up axis at 100 degrees per second, scaled by frame time so the
		// speed does not depend on frame rate.
		transform.Rotate (Vector3.up*speed*Time.deltaTime);	
	}
}
