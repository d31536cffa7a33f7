using UnityEngine;


/// <summary>
/// Links a GameObject to its GameEntity through the EntityLink component on it.
/// </summary>
public static class EntityLinkExtension {

    /// <summary>
    /// Puts an EntityLink on the object if it has none, and points it at the entity.
    /// </summary>
    public static void LinkEntity(this GameObject gameObject, GameEntity entity) {
        var link = gameObject.GetComponent<EntityLink>();
        if (link == null) {
            link = gameObject.AddComponent<EntityLink>();
        }
        link.entity = entity;
    }

    /// <summary>
    /// The linked entity, or null when the object has no link.
    /// </summary>
    public static GameEntity GetEntity(this GameObject gameObject) {
        var link = gameObject.GetComponent<EntityLink>();
        return link != null ? link.entity : null;
    }

    public static GameEntity GetEntity(this Transform transform) {
        return transform.gameObject.GetEntity();
    }

    /// <summary>
    /// True when the object is linked to an entity that is not destroyed.
    /// </summary>
    public static bool HasEntity(this GameObject gameObject) {
        var entity = gameObject.GetEntity();
        return entity != null && entity.isEnabled;
    }
}
