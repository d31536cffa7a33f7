// Stand-in for the Unity engine: ScrollRect keeps its scroll position and flags; nothing moves by itself.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        private bool m_Inertia = true;
        private float m_VerticalNormalizedPosition = 1f;

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        // 1 is the top, 0 the bottom.
        public float verticalNormalizedPosition
        {
            get { return m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }
}
