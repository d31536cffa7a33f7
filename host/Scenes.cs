// The start: the scene table. For each build index, the root objects, the project's scripts on them (by full
// type name, skipped while not in the build) and the children their code finds by path.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public static readonly string[] Names = { "MainMenu", "Endless", "MidLevel", "HighLevel", "Christmas", "Offline" };

        /// <summary>Builds the roots of a scene (the loop holds their Awake until the whole scene is built).</summary>
        static Scenes()
        {
            // serialized arrays and lists: the number of entries the code indexes
            Host.Build.Length("AchievementCtrl.AchievementItems", 7);
            Host.Build.Length("AchievementItemCtrl.StarsImages", 5);
            Host.Build.Length("AchievementGameCtrl.StartsImages", 5);
            Host.Build.Length("AchievementGameCtrl.iconSprits", 7);
            Host.Build.Length("MainMenuUICtrl.TankCanvases", 8);
            Host.Build.Length("MainMenuUICtrl.animatorSprite", 4);
            Host.Build.Length("ChartCtrl.scoreItem", 5);
            Host.Build.Length("PropUICtrl.sprite", 5);
            Host.Build.Length("SubscribCtrl.items", 6);
            Host.Build.Length("BagCountUICtrl.item", 5);
            // fields holding prefabs that the code instantiates
            foreach (string f in new string[] { "AchievementCtrl.Prefab", "BattleUICtrl.mineGo", "GemPartical._obj", "MusicCtrl.masterAudio",
                "MusicCtrl.playListCtrl", "PlayerDiedUICtrl.Prefab", "TankUICtrl.TankNamePrefab", "TankUICtrl.TankUIPrefab" })
                Host.Build.PrefabField(f);
        }

        /// <summary>Builds the roots of a scene (the loop holds their Awake until the whole scene is built).</summary>
        public static void Build(int index)
        {
            if (index == 0) MainMenu();
            else if (index >= 1 && index <= 4) Battle(index);
            // 5, the offline reward: only the kept objects; its own UI is not in the project
            Host.Build.FillFields();
            if (index == 0) MenuItems();
            Rules.Apply(PlayerLoopRunner.GetRootGameObjects());
        }

        static GameObject Camera(params string[] scripts)
        {
            GameObject cam = Host.Build.Root("Main Camera", "UnityEngine.Camera", "UnityEngine.AudioListener");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0f, 15f, -9f);
            cam.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
            Host.Build.Add(cam, scripts);
            return cam;
        }

        static GameObject Canvas()
        {
            GameObject canvas = Host.Build.UiRoot("Canvas", "UnityEngine.Canvas", "UnityEngine.UI.CanvasScaler", "UnityEngine.UI.GraphicRaycaster");
            Host.Build.Root("EventSystem", "UnityEngine.EventSystems.EventSystem");
            return canvas;
        }

        static void MainMenu()
        {
            // boot and kept objects
            Host.Build.Root("Init", "Init");
            Host.Build.Root("AndroidBack", "AndroidBack");
            Host.Build.Root("MusicCtrl", "MusicCtrl");
            Host.Build.Root("NetWork", "NetWork");
            Host.Build.Root("Purchaser", "Purchaser");
            Host.Build.Root("LocalMoney", "LocalMoney");
            Host.Build.Root("FlowAnalytics", "FlowAnalytics");
            Host.Build.Root("NotifyCallbackMgr", "NotifyCallbackMgr");
            Host.Build.Root("HwInterstitialAd", "HwInterstitialAd");
            Host.Build.Root("HwRewardedVideoAd", "HwRewardedVideoAd");
            Host.Build.Root("KTGameCenterCtrl", "KTGameCenterCtrl");
            Host.Build.Root("FPSCtrl", "FPSCtrl");
            Camera();

            GameObject canvas = Canvas();
            Host.Build.Child(canvas, "LoadingUI", "LoadingUICtrl");
            GameObject menu = Host.Build.Child(canvas, "MainMenu", "UnityEngine.CanvasGroup", "MainMenuUICtrl", "Hexagram", "LogicAccDayCtrl");
            Host.Build.Child(menu, "load");
            Host.Build.Child(menu, "light");
            Host.Build.Child(menu, "glow");
            Host.Build.Child(menu, "show", "UnityEngine.UI.Image");
            Host.Build.Child(menu, "gemTxt", "UnityEngine.UI.Text");
            Host.Build.Child(menu, "gemImg");
            Host.Build.Child(canvas, "BuyToken", "UnityEngine.CanvasGroup", "BuyTokenUICtrl");
            Host.Build.Child(canvas, "TokenNotEnogh", "UnityEngine.CanvasGroup", "TokenNotEnoghUICtrl");
            Host.Build.Child(canvas, "SkillUpgrade", "SkillUpgradeUICtrl");
            Host.Build.Child(canvas, "Settings", "SettingsCtrl");
            Host.Build.Child(canvas, "SelectLanguage", "SelectLanguage");
            GameObject achievement = Host.Build.Child(canvas, "Achievement", "AchievementCtrl");
            Host.Build.Child(achievement, "Viewport/Content", "UnityEngine.RectTransform");
            Host.Build.Child(canvas, "TaskPanel", "TaskPanel");
            Host.Build.Child(canvas, "LevelReward", "UnityEngine.CanvasGroup", "LevelRewardCtrl");
            Host.Build.Child(canvas, "TankFree", "TankFreeCtrl");
            GameObject subscrib = Host.Build.Child(canvas, "Subscrib", "SubscribCtrl");
            Host.Build.Child(subscrib, "Text", "UnityEngine.UI.Text");
            Host.Build.Child(subscrib, "discount");
            Host.Build.Child(canvas, "Comment", "CommentCtrl");
            Host.Build.Child(canvas, "CloseAD", "CloseADCtrl");
            Host.Build.Child(canvas, "GetNewTank", "GetNewTankUICtrl");
            Host.Build.Child(canvas, "GiftPackage", "GiftPackageCtrl");
            Host.Build.Child(canvas, "SignAward", "SignAwardCtrl");
            Host.Build.Child(canvas, "TestScroll", "UnityEngine.UI.ScrollRect", "TestScroll");
            GameObject loading = Host.Build.Child(canvas, "LoadingScenes", "LoadingScenesCtrl");
            Host.Build.Child(loading, "LoadingTxt", "UnityEngine.UI.Text", "LoadingTxt");
            Host.Build.Child(canvas, "shadowBar", "UnityEngine.UI.Image");
        }

        // the tanks of the _TankSkinConfigure rows; the first digit of an ID is its tank model (tank1..tank8)
        static readonly int[] TankIDs = { 1001, 1003, 2001, 2005, 3001, 4001, 5001, 6001, 7001, 8001 };

        /// <summary>The menu's list items: a TankCommodityBTN toggle per tank on its model's page, a SelectLanguageItemCtrl toggle per language.</summary>
        static void MenuItems()
        {
            GameObject menu = GameObject.Find("Canvas/MainMenu");
            if (menu != null)
            {
                List<GameObject> pages = new List<GameObject>();
                Host.Build.Each(menu, "MainMenuUICtrl", "TankCanvases", pages.Add);
                foreach (int id in TankIDs)
                {
                    int page = id / 1000 - 1;
                    if (page >= pages.Count) continue;
                    GameObject item = Host.Build.Child(pages[page], "tank" + id, "UnityEngine.UI.Toggle", "TankCommodityBTN");
                    BuildValues.Set(item, "TankCommodityBTN", "TankID", id);
                }
            }
            GameObject languages = GameObject.Find("Canvas/SelectLanguage");
            Type language = Host.Build.FindType("Language");
            if (languages != null && language != null)
            {
                foreach (string name in Enum.GetNames(language))
                {
                    if (name == "none" || name == "ChineseSimple" || name == "en") continue;
                    GameObject item = Host.Build.Child(languages, "Languages/" + name, "UnityEngine.UI.Toggle", "SelectLanguageItemCtrl");
                    BuildValues.Set(item, "SelectLanguageItemCtrl", "language", Enum.Parse(language, name));
                    BuildValues.Set(item, "SelectLanguageItemCtrl", "toggle", item.GetComponent(Host.Build.FindType("UnityEngine.UI.Toggle")));
                }
            }
            Host.Build.FillFields();
        }

        static void Battle(int index)
        {
            string mode = index == 2 ? "MidLevel" : index == 3 ? "HighLevel" : "Endless";
            GameObject init = Host.Build.Root("TankInitCtrl", "TankInitCtrl");
            BuildValues.Set(init, "TankInitCtrl", "gameModle", mode);
            Host.Build.Child(init, "P_stop");
            GameObject scene = Host.Build.Root("scenes1");
            scene.tag = "scenes1";
            Host.Build.Child(scene, "P_stop");
            Camera("CameraCtrl");
            Host.Build.Root("LayerCtrl", "LayerCtrl");
            Host.Build.Root("ManualLockCtrl", "ManualLockCtrl");
            Host.Build.Root("BattleMonoCtrl", "BattleMonoCtrl");
            if (index == 4) Host.Build.Root("AstarPath", "AstarPath");

            GameObject canvas = Canvas();
            GameObject hud = Host.Build.Child(canvas, "GameCanvasGroup", "GameCanvasGroupCtrl");
            Host.Build.Child(hud, "JoystickIcon");
            Host.Build.Child(hud, "tip/Text", "UnityEngine.UI.Text");
            Host.Build.Child(hud, "P_stop");
            Host.Build.Child(hud, "glow");
            Host.Build.Child(hud, "guidpassed");
            Host.Build.Child(hud, "startGame");
            Host.Build.Child(canvas, "BattleUI", "BattleUICtrl");
            Host.Build.Child(canvas, "PropUI", "PropUICtrl");
            Host.Build.Child(canvas, "TankUI", "TankUICtrl");
            Host.Build.Child(canvas, "ExpUI", "ExpUICtrl");
            Host.Build.Child(canvas, "BagCountUI", "BagCountUICtrl");
            Host.Build.Child(canvas, "Chart", "ChartCtrl");
            Host.Build.Child(canvas, "CritUI", "CritUICtrl");
            Host.Build.Child(canvas, "AchievementGame", "AchievementGameCtrl");
            // ManualLockCtrl and the input systems take the joystick named "Move" (ETCInput.GetControlJoystick)
            Host.Build.Child(canvas, "Move", "ETCJoystick");
            Host.Build.Child(canvas, "SkillButton", "UnityEngine.UI.Image", "UnityEngine.UI.Button", "UnityEngine.EventSystems.EventTrigger");
            Host.Build.Child(canvas, "shadowBar", "UnityEngine.UI.Image");
        }
    }
}
