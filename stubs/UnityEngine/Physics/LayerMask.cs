// Stand-in for the Unity engine: LayerMask, with a fixed table of layer names standing for the project's layer settings.
namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's Tags and Layers settings are not in the repository: Unity's built-in layers
        // and, from 8 on, the user layers that LayerCtrl looks up by name, in the order it reads them.
        static readonly string[] s_LayerNames = new string[32]
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Tank", "Shell", "Scene", "Prop", "Magnet", "PhysicsMove", "Grass", "Spikeweed",
            "Wood", "PropModle", "Mine", "AirDrop", "", "", "", "",
            "", "", "", "", "", "", "", ""
        };

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            for (int i = 0; i < s_LayerNames.Length; i++)
                if (s_LayerNames[i] == layerName) return i;
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
