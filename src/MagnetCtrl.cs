/*
 * Keeps a trigger sphere sized and placed from ECS data for one magnet, matched by the ID field.
 * While enabled, it takes its range from a magnet entity with a prop value and that ID. It also
 * follows position updates of the tank entity with that ID and grows the sphere radius toward the
 * range. Disabling collapses the radius to 0 and drops both handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Entitas;
/// <summary>
/// 磁铁控制器的用法：
/// 1.注意开启后设置position.position,关掉后设置position.position等于一个很大的值；
/// 2.范围在Group添加的时候设置（propvalue.value)
/// 3.移动由磁铁位置position位置决定（在主creater打开了磁铁后）
/// </summary>
public class MagnetCtrl : MonoBehaviour
{
    public SphereCollider sphereCollider;
    public int ID;
    public float range;
    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.MagnetGo, GameMatcher.PropValue)).OnEntityAdded += setRange;//检测磁铁编号
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Position)).OnEntityUpdated += move;//开启和关闭磁铁位置在主creater设置
        Show();
    }

    void OnDisable()
    {
        Hide();
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.MagnetGo, GameMatcher.PropValue)).OnEntityAdded -= setRange;
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Position)).OnEntityUpdated -= move;
    }

    void OnDestroy()
    {

    }

    private void Show()
    {
        StartCoroutine("ShowRotine");
    }

    IEnumerator ShowRotine()
    {
        yield return null;
        // Waits until setRange supplies a range; range keeps its last value after disabling, so a
        // later enable grows straight back toward it.
        while (range == 0)
        {
            yield return null;
        }
        while (sphereCollider.radius < range)
        {
            //速度可调
            sphereCollider.radius = Mathf.Lerp(sphereCollider.radius, range, 0.1f * FPSCtrl.lerpValue);
            yield return null;
        }

    }

    private void Hide()
    {
        sphereCollider.radius = 0;
    }

    void setRange(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == ID)
        {
            range = entity.propValue.value;
            // PropBaseCtrl finds the tank by the ID of the entity linked to this object.
            gameObject.LinkEntity(entity);
        }
    }

    void move(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == ID)
        {
            transform.position = entity.position.position;
        }
    }
}
