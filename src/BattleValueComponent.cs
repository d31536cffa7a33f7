/*
 * Pairs a zone's current center and radius with its target center and radius, plus a ready flag.
 */
using Entitas;
using UnityEngine;
public class BattleValueComponent : IComponent
{
    public bool already;
    //要走的
    public Vector3 point;
    public Vector3 willPoint;
    //当前要走的大小和要走的大小
	public float length;
    public float willLength;
}
