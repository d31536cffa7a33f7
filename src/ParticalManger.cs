using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UI and tank effects. PlayParticalNoPool makes effect n (Resources "Partical/partical" + n)
/// under a parent at an offset and removes it after lifeTime seconds. SetLink ties an effect to a
/// tank entity so the tank can show or hide it with itself (GetPartical).
/// </summary>
public class ParticalManger : MonoSingleton<ParticalManger>
{
    public float lifeTime = 2f;

    Dictionary<int, GameObject> links = new Dictionary<int, GameObject>();

    public void PlayParticalNoPool(int index, Transform parent, Vector3? offset = null)
    {
        GameObject prefab = Resources.Load<GameObject>("Partical/partical" + index);
        if (prefab == null || parent == null)
        {
            return;
        }
        GameObject partical = Instantiate(prefab, parent);
        partical.transform.localPosition = offset.HasValue ? offset.Value : Vector3.zero;
        Destroy(partical, lifeTime);
    }

    public void SetLink(GameEntity entity, GameObject partical)
    {
        links[entity.iD.ID] = partical;
    }

    /// <summary>
    /// The effect linked to the entity, or null when there is none or it is gone.
    /// </summary>
    public GameObject GetPartical(GameEntity entity)
    {
        GameObject partical;
        if (links.TryGetValue(entity.iD.ID, out partical) && partical != null)
        {
            return partical;
        }
        return null;
    }
}
