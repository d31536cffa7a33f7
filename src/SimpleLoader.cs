/*
 * Thin wrappers over Resources.Load: each icon loader prefixes a folder (TankIcon, Head, Flag) to
 * the given name, while prefabs load by the bare path; a missing asset gives null.
 */
using UnityEngine;

/// <summary>
/// Loads icons and prefabs from Resources by name.
/// </summary>
public static class SimpleLoader
{
    public static Sprite LoadTankIcon(string tankSkinID)
    {
        return Resources.Load<Sprite>("TankIcon/" + tankSkinID);
    }

    public static Sprite LoadHead(string headName)
    {
        return Resources.Load<Sprite>("Head/" + headName);
    }

    public static Sprite LoadFlag(string flagName)
    {
        return Resources.Load<Sprite>("Flag/" + flagName);
    }

    public static GameObject LoadPrefab(string prefabName)
    {
        return Resources.Load<GameObject>(prefabName);
    }
}
