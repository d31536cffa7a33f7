/*
 * Plays the child particle effect as soon as the object wakes and flags its entity for destruction
 * half a second later. It also carries a static helper that returns the overlap area of two
 * circles.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class ShellExplosionCtrl : MonoBehaviour
{
    void Awake()
    {
        shellExplosion = GetComponentInChildren<ParticleSystem>();
        shellExplosion.Play();
        StartCoroutine(wait1Second());
    }
    private ParticleSystem shellExplosion;


	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

    /// <summary>
    /// 根据圆1的圆心与半径，圆2的圆心与半径，计算两个圆相交部分的面积
    /// </summary>
    /// <param name="x1">圆心1 X坐标</param>
    /// <param name="y1">圆心1 Y坐标</param>
    /// <param name="r1">半径1</param>
    /// <param name="x2">圆心2 X坐标</param>
    /// <param name="y2">圆心2 Y坐标</param>
    /// <param name="r2">半径2</param>
    public static float CircleIntersectSquare(float x1, float y1, float r1, float x2, float y2, float r2)
    {
        float d = Mathf.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));

        float ret;
        // Disjoint circles give 0. When one circle lies inside the other, the smaller circle's
        // area is returned. This also covers equal centres (d = 0), so the lens branch always has
        // d > 0.
        if (d >= r1 + r2)
            ret = 0;
        else if (d <= Mathf.Abs(r1 - r2))
        {
            if (r1 <= r2)
                ret = Mathf.PI * r1 * r1;
            else
                ret = Mathf.PI * r2 * r2;
        }
        else
        {
            float half = (d + r1 + r2) / 2;
            // temp is twice the Heron area of the triangle with sides d, r1 and r2. For example,
            // r1 = r2 = d = 1 gives temp ≈ 0.866 and a result of 2π/3 − 0.866 ≈ 1.228.
            float temp = 2 * Mathf.Sqrt(half * (half - d) * (half - r1) * (half - r2));
            if (r1 > r2)
            {
                float t = x1; x1 = x2; x2 = t;
                t = y1; y1 = y2; y2 = t;
                t = r1; r1 = r2; r2 = t;

            }
            ret = (
                    Mathf.Acos((r1 * r1 + d * d - r2 * r2) / (2 * r1 * d)) * r1 * r1 +
                    Mathf.Acos((r2 * r2 + d * d - r1 * r1) / (2 * r2 * d)) * r2 * r2 -
                    temp);
        }
        return ret;
    }

	IEnumerator wait1Second()
	{
		yield return new WaitForSeconds(0.5f);
		transform.GetEntity().isDestroy = true;
	}
}
