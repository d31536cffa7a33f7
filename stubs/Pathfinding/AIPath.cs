// Replacement for A* Pathfinding Project 3.x, written from this game's calls: AIPath moves its
// object toward its target on the ground plane each frame and turns it to face the target (a
// straight line: no graph, no path search); Seeker and AstarPath are plain components.
using UnityEngine;

// The game imports this namespace and uses nothing of it; an empty namespace is not seen from
// another assembly, so it holds one internal type.
namespace Pathfinding
{
    internal static class NamespaceMarker
    {
    }
}

public class AIPath : MonoBehaviour
{
    /// <summary>Units a second.</summary>
    public float speed = 3f;
    /// <summary>How fast it turns toward where it goes.</summary>
    public float turningSpeed = 5f;
    /// <summary>It stops this close to the target.</summary>
    public float endReachedDistance = 0.2f;
    public Transform target;

    protected virtual void Update()
    {
        if (target == null)
            return;
        Vector3 pos = transform.position;
        Vector3 dir = target.position - pos;
        dir.y = 0f;
        float dist = dir.magnitude;
        if (dist <= endReachedDistance || dist < 1e-5f)
            return;
        float dt = Time.deltaTime;
        // Turns about the vertical axis only.
        Quaternion rot = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(dir), turningSpeed * dt);
        Vector3 euler = rot.eulerAngles;
        transform.rotation = Quaternion.Euler(new Vector3(0f, euler.y, 0f));
        float step = Mathf.Min(speed * dt, dist - endReachedDistance);
        if (step <= 0f)
            return;
        Vector3 delta = dir * (step / dist);
        // Like A*: through the CharacterController when the object has one.
        CharacterController controller = GetComponent<CharacterController>();
        if (controller != null)
            controller.Move(delta);
        else
            transform.position = pos + delta;
    }
}

public class Seeker : MonoBehaviour
{
}

public class AstarPath : MonoBehaviour
{
}
