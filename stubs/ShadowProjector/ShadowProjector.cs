// Stand-in for the Fast Shadow Projector asset, written from this game's calls: draws nothing, keeps
// the values set on it; the global shadow settings are shared by all projectors, as in the asset.
using UnityEngine;

public class GlobalProjectorManager
{
    public enum ProjectionCulling { None, ProjectorBounds, ProjectionVolumeBounds }

    internal static int GlobalShadowResolution;
    internal static ProjectionCulling GlobalShadowCullingMode;
}

public class ShadowProjector : MonoBehaviour
{
    public int GlobalShadowResolution
    {
        get { return GlobalProjectorManager.GlobalShadowResolution; }
        set { GlobalProjectorManager.GlobalShadowResolution = value; }
    }

    public GlobalProjectorManager.ProjectionCulling GlobalShadowCullingMode
    {
        get { return GlobalProjectorManager.GlobalShadowCullingMode; }
        set { GlobalProjectorManager.GlobalShadowCullingMode = value; }
    }
}
