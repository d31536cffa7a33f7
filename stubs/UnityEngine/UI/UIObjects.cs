// Stand-in for the Unity engine (not Unity's API): what the UI components and the host's UI commands
// read from the hierarchy: the rect of a component and the CanvasGroups above an object.
using System;

namespace UnityEngine.UI
{
    internal static class UIObjects
    {
        internal static RectTransform Rect(Component c)
        {
            // A UI component's object has a RectTransform in place of its Transform.
            RectTransform rt = c.transform as RectTransform;
            if (rt != null)
                return rt;
            return c.gameObject.AddComponent<RectTransform>();
        }

        // True when every enabled CanvasGroup from t up to the root (or up to one that ignores its
        // parents) passes the test.
        internal static bool AllGroups(Transform t, Func<CanvasGroup, bool> test)
        {
            for (; t != null; t = t.parent)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                        continue;
                    if (!test(g))
                        return false;
                    if (g.ignoreParentGroups)
                        stop = true;
                }
                if (stop)
                    break;
            }
            return true;
        }

        internal static bool GroupsAllowInteraction(Transform t)
        {
            return AllGroups(t, g => g.interactable);
        }

        internal static bool GroupsVisible(Transform t)
        {
            return AllGroups(t, g => g.alpha > 0f);
        }

        internal static bool GroupsReceiveRaycasts(Transform t)
        {
            return AllGroups(t, g => g.blocksRaycasts);
        }

        // False when a Canvas above (or on) t is switched off: what is under it is not drawn.
        internal static bool CanvasesShown(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                foreach (Canvas c in t.GetComponents<Canvas>())
                {
                    if (!c.enabled)
                        return false;
                }
            }
            return true;
        }

        // Clicks reach t when its canvases are shown, the nearest GraphicRaycaster above it is on
        // and no CanvasGroup above it blocks raycasts.
        internal static bool ReceivesClicks(Transform t)
        {
            if (!CanvasesShown(t) || !GroupsReceiveRaycasts(t))
                return false;
            for (; t != null; t = t.parent)
            {
                GraphicRaycaster r = t.GetComponent<GraphicRaycaster>();
                if (r != null)
                    return r.enabled;
            }
            return true;
        }
    }
}
