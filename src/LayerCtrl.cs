/*
 * Keeps the project's physics layer masks and layer indices in one component, reachable through a
 * static instance. init creates a GameObject carrying the component when none exists. Awake then
 * registers that instance and looks up each layer index by name. The LayerMask fields are assigned
 * only through the inspector, so on an object created by init they keep their default value of
 * zero, which matches no layer.
 */
using UnityEngine;


public class LayerCtrl : MonoBehaviour
{
    /// <summary>
    /// 单例
    /// </summary>
    public static LayerCtrl instance;

    /// <summary>
    /// A mask is a bit set over layers. For example, layer 8 corresponds to bit value 256, that is,
    /// 1 &lt;&lt; 8.
    /// </summary>
    public LayerMask TankMask;
    public LayerMask ShellMask;
    public LayerMask SceneMask;
    public LayerMask PropMask;
    public LayerMask DefaultMask;
    public LayerMask IgnoreRaycastLayerMask;
    public LayerMask MagnetMask;
    public LayerMask PhysicsMoveMask;
    public LayerMask GrassMask;
    public LayerMask SpikeweedMask;
    public LayerMask WoodMask;
    public LayerMask PropModle;
    public LayerMask Mine;
    public LayerMask AirDrop;
    /// <summary>
    /// 层
    /// </summary>
    public int TankLayer;
    public int ShellLayer;
    public int SceneLayer;
    public int PropLayer;
    public int MagnetLayer;
    public int DefaultLayer;
    public int IgnoreRaycastLayer;
    public int PhysicsMoveLayer;
    public int GrassLayer;
    public int SpikeweedLayer;
    public int WoodLayer;
    public int PropModleLayer;
    public int MineLayer;
    public int AirDropLayer;

    /// <summary>
    /// 初始化
    /// </summary>
    public static void init()
    {
        // AddComponent runs Awake at once on this new, active object. As a result, instance is
        // already set by Awake before the assignment below repeats it.
        if (instance == null)
        {
            GameObject nObj = new GameObject();
            instance = nObj.AddComponent<LayerCtrl>();
            nObj.name = "LayerCtrl";
        }
    }

    void Awake()
    {
        // Any LayerCtrl that awakes later replaces the registered instance.
        instance = this;
        //获取层
        TankLayer = LayerMask.NameToLayer("Tank");
        ShellLayer = LayerMask.NameToLayer("Shell");
        SceneLayer = LayerMask.NameToLayer("Scene");
        PropLayer = LayerMask.NameToLayer("Prop");
        DefaultLayer = LayerMask.NameToLayer("Default");
        IgnoreRaycastLayer = LayerMask.NameToLayer("Ignore Raycast");
        MagnetLayer = LayerMask.NameToLayer("Magnet");
        PhysicsMoveLayer = LayerMask.NameToLayer("PhysicsMove");
        GrassLayer = LayerMask.NameToLayer("Grass");
        SpikeweedLayer = LayerMask.NameToLayer("Spikeweed");
        WoodLayer = LayerMask.NameToLayer("Wood");
        PropModleLayer = LayerMask.NameToLayer("PropModle");
        MineLayer = LayerMask.NameToLayer("Mine");
        AirDropLayer = LayerMask.NameToLayer("AirDrop");
    }
}
