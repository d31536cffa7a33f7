// Stand-in for the Unity engine: Selectable, the base of the controls; interactable as Unity reckons it.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        private bool m_Interactable = true;
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // The target graphic as an Image. A control made in the editor has its own Image as target,
        // so that one is taken (and made, on a bare object) when none is set.
        public Image image
        {
            get
            {
                Image img = m_TargetGraphic as Image;
                if (img != null)
                    return img;
                img = GetComponent<Image>();
                if (img == null)
                    img = gameObject.AddComponent<Image>();
                m_TargetGraphic = img;
                return img;
            }
            set { m_TargetGraphic = value; }
        }

        // Interactable when its own flag and every CanvasGroup above it allow it.
        public virtual bool IsInteractable()
        {
            return m_Interactable && UIObjects.GroupsAllowInteraction(transform);
        }
    }
}
