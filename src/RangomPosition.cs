using UnityEngine;
using Entitas;

/// <summary>
/// Random spawn points: a point of the xLength by yLength rectangle centred on center (on the
/// ground, y 0), kept margin inside its edges and, when it can be, minDistance away from every
/// tank. After 30 tries the last point drawn is taken.
/// </summary>
public static class RangomPosition
{
    const int tries = 30;

    public static Vector3 getRandomPosition(float xLength, float yLength, float margin = 0f, float minDistance = 0f, Vector3 center = default(Vector3))
    {
        float halfX = Mathf.Max(0f, xLength / 2f - margin);
        float halfY = Mathf.Max(0f, yLength / 2f - margin);
        IGroup<GameEntity> tanks = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Position));
        Vector3 position = center;
        for (int i = 0; i < tries; i++)
        {
            position = new Vector3(center.x + Random.Range(-halfX, halfX), 0f, center.z + Random.Range(-halfY, halfY));
            if (FarFromTanks(position, minDistance, tanks))
            {
                break;
            }
        }
        return position;
    }

    static bool FarFromTanks(Vector3 position, float minDistance, IGroup<GameEntity> tanks)
    {
        foreach (GameEntity tank in tanks.GetEntities())
        {
            Vector3 offset = tank.position.position - position;
            offset.y = 0f;
            if (offset.magnitude < minDistance)
            {
                return false;
            }
        }
        return true;
    }
}
