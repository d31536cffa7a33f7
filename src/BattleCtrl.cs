/*
 * Test rig for a shrinking circle: two objects scaled from radii, a context-menu action that picks
 * a new inner center, and a coroutine that shrinks and slides the outer circle onto the inner one.
 */
using System.Collections;
using UnityEngine;

public class BattleCtrl : MonoBehaviour
{
	public float lastLength;
	public float length;
	public Vector3 lastCenter;
	public Vector3 center;
	public GameObject lastGo;

	public GameObject Go;

	float speed;

	void Start()
	{
		// Scale is the diameter, so a radius of 5 gives scale 10.
		lastGo.transform.localScale = Vector3.one * lastLength * 2;
		Go.transform.localScale = Vector3.one * length * 2;
	}

	void Update()
	{
	}

	[ContextMenu("reset")]
	public void resettt()
	{
		lastGo.transform.localScale = Vector3.one * lastLength * 2;
		Go.transform.localScale = Vector3.one * length * 2;
		lastGo.transform.position = Vector3.zero;
		Go.transform.position = Vector3.zero;
	}

	[ContextMenu("测试")]
	public void test()
	{
		Vector2 rR = UnityEngine.Random.insideUnitCircle;
		Vector3 tR = Vector3.zero;
		tR.x = rR.x;
		tR.z = rR.y;
		tR.y = 0;
		tR = tR.normalized;
		tR.y = 0;
		// An offset below lastLength - length keeps the new circle inside the old one: radii 10
		// and 4 allow up to 6.
		float dR = UnityEngine.Random.Range(0, lastLength - length);
		center = lastCenter + tR * dR;
	}

	IEnumerator testing()
	{
		while (lastLength != length)
		{
			speed = Time.deltaTime;

			// While the outer circle still covers the inner one plus the center gap, only the
			// radius shrinks. After that, center and radius move together, snapping into place
			// once a step would pass the target.
			if (lastLength - speed >= length + Vector3.Distance(lastCenter, center))
			{
				lastLength -= speed;
			}
			else if (speed > lastLength - length || speed > Vector3.Distance(lastCenter, center))
			{
				lastCenter = center;
				lastLength = length;
			}
			else
			{
				lastCenter += (center - lastCenter).normalized * speed;
				lastLength -= speed;
			}

			lastGo.transform.localScale = Vector3.one * lastLength * 2;
			lastGo.transform.position = lastCenter;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
		}
	}
}
