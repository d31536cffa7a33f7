/*
 * Serializable data record for one enemy tank: identifier, health, name, barrel type, shell type
 * and world position.
 */
using System;
using UnityEngine;


[Serializable]
public class TankInfo
{
    //  表示敌人的身份唯一标识符
    public int ID;
    //  表示敌人血量
    public float Health;
    //  表示敌人的名称
    public string tankName;
    //  表示敌人的炮管
    public GameObjectTypeEnum type;
    //  表示敌人的炮弹
    public ShellTypeEnum shelltype;
    //  表示敌人的坐标
    public Vector3 position;
}
