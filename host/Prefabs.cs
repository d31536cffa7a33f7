// The start: the prefab table. For each Resources path of a prefab that carries the project's scripts, the
// objects and scripts on it, built as an asset (out of every scene, running nothing until instantiated).
using System;
using UnityEngine;

namespace Host
{
    public static class Prefabs
    {
        /// <summary>The prefab asset for a Resources path, or null: Resources then makes a blank placeholder.</summary>
        public static GameObject Build(string path)
        {
            GameObject g = Make(path);
            if (g != null)
            {
                Host.Build.FillFields();
                Rules.Apply(new GameObject[] { g });
            }
            return g;
        }

        static GameObject Make(string path)
        {
            switch (path)
            {
                case "Tips":
                    {
                        // TipsCtrl.instance takes the component from the instance's root
                        GameObject root = Host.Build.UiRoot("Tips", "UnityEngine.Canvas", "UnityEngine.UI.CanvasScaler", "UnityEngine.UI.GraphicRaycaster", "TipsCtrl");
                        Host.Build.Child(root, "_CanvasGroup", "UnityEngine.CanvasGroup");
                        Host.Build.Child(root, "_CanvasGroup/tipsText", "UnityEngine.UI.Text");
                        return root;
                    }
                case "rewardPanel":
                    {
                        // RewardManager.CreatReward: bk (Button), bk/rewardTxt, bk/Share, bar with three RewardItem slots
                        GameObject root = Host.Build.UiRoot("rewardPanel", "UnityEngine.Canvas", "UnityEngine.UI.GraphicRaycaster", "UnityEngine.CanvasGroup");
                        Host.Build.Child(root, "bk", "UnityEngine.UI.Image", "UnityEngine.UI.Button");
                        Host.Build.Child(root, "bk/rewardTxt", "UnityEngine.UI.Text");
                        Host.Build.Child(root, "bk/Share", "UnityEngine.UI.Image", "UnityEngine.UI.Button");
                        for (int i = 0; i < 3; i++) Host.Build.Child(root, "bar/item" + i, "RewardItem");
                        return root;
                    }
                case "Timming":
                    {
                        GameObject root = Host.Build.UiRoot("Timming", "UnityEngine.Canvas");
                        GameObject t = Host.Build.Child(root, "Timing", "UnityEngine.UI.Image", "Timing");
                        Host.Build.Child(t, "GO");
                        return root;
                    }
                case "GameOverUI":
                    {
                        GameObject root = Host.Build.UiRoot("GameOverUI", "UnityEngine.Canvas", "UnityEngine.UI.GraphicRaycaster", "GameOverUIController");
                        Host.Build.Child(root, "revive/tip", "UnityEngine.UI.Text");
                        Host.Build.Child(root, "Mid/gameover");
                        Host.Build.Child(root, "revive/deadShow/Image", "UnityEngine.UI.Image");
                        return root;
                    }
                case "skillTip":
                    {
                        GameObject root = Host.Build.UiRoot("skillTip", "SkillTip");
                        Host.Build.Child(root, "ani/tipTxt", "UnityEngine.UI.Text");
                        return root;
                    }
                case "Effect/easytouch":
                    {
                        // GameCanvasGroupCtrl shows its tip, tip/Text and glow
                        GameObject root = Host.Build.UiRoot("easytouch");
                        Host.Build.Child(root, "tip/Text", "UnityEngine.UI.Text");
                        Host.Build.Child(root, "glow");
                        return root;
                    }
                case "TankCharacter":
                    return Host.Build.Root("TankCharacter", "UnityEngine.CharacterController", "AIPath", "Seeker", "TankCharacterCtrl");
                case "PaoDanShell":
                case "PaoDanShell_2":
                case "DaoDanShell":
                case "DaoDanShell_2":
                case "SanDanShell":
                case "SanDanShell_2":
                    {
                        GameObject root = Host.Build.Root(path, "UnityEngine.SphereCollider", "ShellCtrl");
                        Host.Build.Child(root, "trailRenderer", "UnityEngine.TrailRenderer");
                        return root;
                    }
            }
            if (path.StartsWith("tank") && path.Length > 4 && char.IsDigit(path[4])) return Tank(path);
            if (path.StartsWith("Map/map")) return Map(path);
            return null;
        }

        /// <summary>A map (MapConfigure.PrefabName): its ground, a box whose top is at y = 0 on the Scene layer, which the camera's ray meets.</summary>
        static GameObject Map(string path)
        {
            GameObject root = new GameObject(path.Substring(4));
            GameObject ground = Host.Build.Child(root, "Ground");
            ground.layer = LayerMask.NameToLayer("Scene");
            BoxCollider box = ground.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, -0.5f, 0f);
            box.size = new Vector3(200f, 1f, 200f);
            return root;
        }

        /// <summary>A tank view: TankCtrl on a CharacterController, with its health bar and name as UI children.</summary>
        static GameObject Tank(string path)
        {
            GameObject root = Host.Build.Root(path, "UnityEngine.CharacterController", "AIPath", "Seeker", "TankCtrl");
            root.layer = LayerMask.NameToLayer("Tank");
            foreach (string ui in new string[] { "nameText", "NameOutline", "Fill", "uiCanvasGroup", "BagCountPanel", "HealthBg", "HealthGeZi", "slider", "rangeImage", "rangeCanvasGroup" })
            {
                GameObject c = new GameObject(ui, typeof(RectTransform));
                c.transform.SetParent(root.transform, false);
            }
            return root;
        }
    }
}
