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
            // the controls and texts inside the panels and views that the code shows and hides
            Host.Build.Inside("AndroidBack", "backGoup", "noBt", "yesBt", "textView");
            Host.Build.Inside("AchievementCtrl", "achieveCg", "AchievementItems");
            for (int i = 1; i <= 6; i++)
            {
                Host.Build.Inside("BuyTokenUICtrl", "BuyCoinGrp", "CoinTier" + i + "BTN", "CoinTier" + i + "_1BTN");
                Host.Build.Inside("BuyTokenUICtrl", "BuyGemGrp", "GemTier" + i + "BTN", "GemTier" + i + "_1BTN");
                if (i <= 3) Host.Build.Inside("BuyTokenUICtrl", "BufferGrp", "BufferTier" + i + "BTN", "BufferTier" + i + "_1BTN");
            }
            Host.Build.Inside("BuyTokenUICtrl", "BuyCoinGrp", "coinVideoText");
            Host.Build.Inside("BuyTokenUICtrl", "BuyGemGrp", "GemVideoText", "watchAdBt", "watchAdTxt");
            Host.Build.Inside("PropUICtrl", "canvasGroup", "text");
            Host.Build.Inside("PropUICtrl", "canvas1", "reviveText", "image", "timeCanvas");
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
            GameObject cam = Host.Build.Root("Main Camera", "UnityEngine.Camera");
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
            // AndroidBack keeps its quit prompt (backGoup, hidden until the back key, with noBt, yesBt and the question, text 400)
            // across loads, so it is a root with its own canvas
            GameObject androidBack = Host.Build.UiRoot("AndroidBack", "UnityEngine.Canvas", "UnityEngine.UI.GraphicRaycaster", "AndroidBack");
            Host.Build.Hidden(Host.Build.Child(androidBack, "backGoup"));
            BuildValues.Set(Host.Build.Child(androidBack, "backGoup/textView", "UnityEngine.UI.Text", "TextView"), "TextView", "String2Ids", "400");
            Host.Build.Root("MusicCtrl", "MusicCtrl");
            // the no-network / no-fill dialog: its own canvas and group; the no-fill part polls for a video (NoFill)
            GameObject netWork = Host.Build.UiRoot("NetWork", "UnityEngine.Canvas", "UnityEngine.UI.GraphicRaycaster", "UnityEngine.CanvasGroup", "NetWork");
            BuildValues.Set(netWork, "NetWork", "canvasGroup", netWork.GetComponent<CanvasGroup>());
            Host.Build.Child(netWork, "noFillObj", "NoFill");
            Host.Build.Root("Purchaser", "Purchaser");
            Host.Build.Root("LocalMoney", "LocalMoney");
            Host.Build.Root("FlowAnalytics", "FlowAnalytics");
            Host.Build.Root("NotifyCallbackMgr", "NotifyCallbackMgr");
            Host.Build.Root("HwInterstitialAd", "HwInterstitialAd");
            Host.Build.Root("HwRewardedVideoAd", "HwRewardedVideoAd");
            Host.Build.Root("KTGameCenterCtrl", "KTGameCenterCtrl");
            Host.Build.Root("FPSCtrl", "FPSCtrl");
            Camera();
            // LoadingUICtrl keeps itself across loads (DontDestroyOnLoad), so it is a root with its own canvas
            GameObject loadingUI = Host.Build.UiRoot("LoadingUI", "UnityEngine.Canvas", "UnityEngine.UI.GraphicRaycaster", "LoadingUICtrl");
            BuildValues.Set(loadingUI, "LoadingUICtrl", "canvasGroup", Host.Build.Hidden(loadingUI));

            GameObject canvas = Canvas();
            GameObject menu = Host.Build.Child(canvas, "MainMenu", "UnityEngine.CanvasGroup", "MainMenuUICtrl", "Hexagram", "LogicAccDayCtrl");
            Host.Build.Child(menu, "load");
            Host.Build.Child(menu, "light");
            Host.Build.Child(menu, "glow");
            Host.Build.Child(menu, "show", "UnityEngine.UI.Image");
            Host.Build.Child(menu, "gemTxt", "UnityEngine.UI.Text");
            Host.Build.Child(menu, "gemImg");
            // the free-play labels sit on the badges that updateBtnState shows and hides
            foreach (string mode in new string[] { "limit", "mid", "hight" })
                BuildValues.Set(menu, "MainMenuUICtrl", mode + "Text", Host.Build.Child(menu, mode + "BtnT/" + mode + "Text", "UnityEngine.UI.Text").GetComponent<UnityEngine.UI.Text>());
            GameObject buyToken = Host.Build.Child(canvas, "BuyToken", "UnityEngine.CanvasGroup", "BuyTokenUICtrl");
            // the shop's open buttons sit on the main menu, outside the shop's hidden group
            foreach (string open in new string[] { "OpenGemWindowBTN", "OpenCoinWindowBTN", "OpenShopUI" })
                BuildValues.Set(buyToken, "BuyTokenUICtrl", open, Host.Build.Child(menu, open, "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>());
            // the tabs' groups: the gem tab shows first, Start hides the coin tab
            Host.Build.Hidden(Host.Build.Child(buyToken, "BufferGrp"));
            GameObject tokenNotEnogh = Host.Build.Child(canvas, "TokenNotEnogh", "UnityEngine.CanvasGroup", "TokenNotEnoghUICtrl");
            // the prompt's line: the texts it shows for coins (42) and gems (41)
            BuildValues.Set(Host.Build.Child(tokenNotEnogh, "TokenNotEnoghText", "UnityEngine.UI.Text", "TextView"), "TextView", "String2Ids", "42 41");
            GameObject skillUpgrade = Host.Build.Child(canvas, "SkillUpgrade", "SkillUpgradeUICtrl");
            // the skill shop is its group, hidden until opened; its open button sits on the main menu
            Host.Build.Hidden(skillUpgrade);
            BuildValues.Set(skillUpgrade, "SkillUpgradeUICtrl", "OpenSkillUpgradeUIBTN", Host.Build.Child(menu, "OpenSkillUpgradeUIBTN", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>());
            // the four skills' toggles are one group; each skill's description (the texts of its five levels, 411-415, 421-425, ...)
            // and level fade with its own CanvasGroup (ShowDescrip), shown once chosen
            UnityEngine.UI.ToggleGroup skills = skillUpgrade.AddComponent<UnityEngine.UI.ToggleGroup>();
            string[] skill = { "JiaSu", "HuDun", "ChongFeng", "XvLi" };
            for (int i = 0; i < 4; i++)
            {
                Host.Build.Child(skillUpgrade, skill[i] + "BTN", "UnityEngine.UI.Toggle").GetComponent<UnityEngine.UI.Toggle>().group = skills;
                Host.Build.Hidden(Host.Build.Child(skillUpgrade, skill[i] + "GRP"));
                BuildValues.Set(Host.Build.Child(skillUpgrade, skill[i] + "GRP/" + skill[i] + "Describe", "UnityEngine.UI.Text", "TextView"), "TextView", "String2Ids", string.Format("{0}1 {0}2 {0}3 {0}4 {0}5", 41 + i));
                Host.Build.Inside("SkillUpgradeUICtrl", skill[i] + "GRP", skill[i] + "LevelText", skill[i] + "Describe");
            }
            // settings and the language list are groups hidden until opened; the settings' open button sits on the main menu
            GameObject settings = Host.Build.Child(canvas, "Settings", "SettingsCtrl");
            Host.Build.Hidden(settings);
            BuildValues.Set(settings, "SettingsCtrl", "OpenBTN", Host.Build.Child(menu, "SettingsOpenBTN", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>());
            GameObject selectLanguage = Host.Build.Child(canvas, "SelectLanguage", "SelectLanguage");
            BuildValues.Set(selectLanguage, "SelectLanguage", "canvasGroup", Host.Build.Hidden(selectLanguage));
            // the panel is its group (cg), hidden until opened; its rows are in the achievements' tab group
            GameObject achievement = Host.Build.Child(canvas, "Achievement", "AchievementCtrl");
            BuildValues.Set(achievement, "AchievementCtrl", "cg", Host.Build.Hidden(achievement));
            Host.Build.Child(achievement, "Viewport/Content", "UnityEngine.RectTransform");
            // its open button sits on the main menu; the daily tasks are its second tab
            BuildValues.Set(achievement, "AchievementCtrl", "openBtn", Host.Build.Child(menu, "AchievementOpenBtn", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>());
            GameObject taskPanel = Host.Build.Child(achievement, "TaskPanel", "TaskPanel");
            BuildValues.Set(achievement, "AchievementCtrl", "taskPanel", taskPanel.GetComponent(Host.Build.FindType("TaskPanel")));
            BuildValues.Set(taskPanel, "TaskPanel", "cg", Host.Build.Hidden(taskPanel));
            TaskRows(taskPanel);
            GameObject levelReward = Host.Build.Child(canvas, "LevelReward", "UnityEngine.CanvasGroup", "LevelRewardCtrl");
            // the track is its own group; its open button sits on the main menu, outside the track's hidden group
            BuildValues.Set(levelReward, "LevelRewardCtrl", "canvasGroup", Host.Build.Hidden(levelReward));
            BuildValues.Set(levelReward, "LevelRewardCtrl", "openBt", Host.Build.Child(menu, "LevelRewardOpenBt", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>());
            // the trial offer is its group (freePlayGroup); its open button sits on the main menu
            GameObject tankFree = Host.Build.Child(canvas, "TankFree", "TankFreeCtrl");
            BuildValues.Set(tankFree, "TankFreeCtrl", "freePlayGroup", Host.Build.Hidden(tankFree));
            BuildValues.Set(tankFree, "TankFreeCtrl", "openBt", Host.Build.Child(menu, "TankFreeOpenBt", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>());
            GameObject subscrib = Host.Build.Child(canvas, "Subscrib", "SubscribCtrl");
            // the panel is its own group, hidden until shown; its open button sits on the main menu
            BuildValues.Set(subscrib, "SubscribCtrl", "canvasGroup", Host.Build.Hidden(subscrib));
            BuildValues.Set(subscrib, "SubscribCtrl", "showBt", Host.Build.Child(menu, "SubscribShowBt", "UnityEngine.UI.Button").GetComponent<UnityEngine.UI.Button>());
            Host.Build.Child(subscrib, "Text", "UnityEngine.UI.Text");
            Host.Build.Child(subscrib, "discount");
            GameObject comment = Host.Build.Child(canvas, "Comment", "CommentCtrl");
            // the rate prompt is its own group, hidden until CommentCtrl.Show
            BuildValues.Set(comment, "CommentCtrl", "canvasGroup", Host.Build.Hidden(comment));
            Host.Build.Child(canvas, "CloseAD", "CloseADCtrl");
            // the popup is its group; its share button is never shown
            GameObject getNewTank = Host.Build.Child(canvas, "GetNewTank", "GetNewTankUICtrl");
            BuildValues.Set(getNewTank, "GetNewTankUICtrl", "canvasGroup", Host.Build.Hidden(getNewTank));
            Host.Build.Child(getNewTank, "ShareBtn").SetActive(false);
            // the day's gift package: its own group, which hides itself on start; its texts and buttons (fields) are its children
            Host.Build.Child(canvas, "GiftPackage", "UnityEngine.CanvasGroup", "GiftPackageCtrl");
            Host.Build.Child(canvas, "SignAward", "SignAwardCtrl");
            Host.Build.Child(canvas, "TestScroll", "UnityEngine.UI.ScrollRect", "TestScroll");
            GameObject loading = Host.Build.Child(canvas, "LoadingScenes", "LoadingScenesCtrl");
            BuildValues.Set(loading, "LoadingScenesCtrl", "canvasGroup", Host.Build.Hidden(loading));
            Host.Build.Child(loading, "LoadingTxt", "UnityEngine.UI.Text", "LoadingTxt");
            Host.Build.Child(canvas, "shadowBar", "UnityEngine.UI.Image");
        }

        /// <summary>TaskPanel's parts that it finds by path: a row per task of the day (TaskMgr picks 5), the day's total bar with its five milestones.</summary>
        static void TaskRows(GameObject taskPanel)
        {
            GameObject itemBar = Host.Build.Child(taskPanel, "itemBar");
            for (int i = 0; i < 5; i++)
            {
                GameObject row = Host.Build.Child(itemBar, "item" + i);
                Host.Build.Child(row, "Slider", "UnityEngine.UI.Slider");
                Host.Build.Child(row, "progressTxt", "UnityEngine.UI.Text");
                Host.Build.Child(row, "taskTxt", "UnityEngine.UI.Text");
                Host.Build.Child(row, "taskImg", "UnityEngine.UI.Image");
                Host.Build.Child(row, "rewardBt", "UnityEngine.UI.Image", "UnityEngine.UI.Button");
                Host.Build.Child(row, "rewardBt/Image", "UnityEngine.UI.Image");
                Host.Build.Child(row, "rewardBt/num", "UnityEngine.UI.Text");
                Host.Build.Child(row, "rewardBt/finish");
                for (int l = 1; l <= 3; l++)
                {
                    Host.Build.Child(row, "level" + l + "/rewardTxt", "UnityEngine.UI.Text");
                    Host.Build.Child(row, "level" + l + "/rewardTxt/Image", "UnityEngine.UI.Image");
                }
            }
            GameObject totalTask = Host.Build.Child(taskPanel, "totalTask");
            Host.Build.Child(totalTask, "Slider", "UnityEngine.UI.Slider");
            for (int l = 1; l <= 5; l++)
            {
                Host.Build.Child(totalTask, "Slider/level" + l + "/rewardTxt", "UnityEngine.UI.Text");
                Host.Build.Child(totalTask, "Slider/level" + l + "/rewardTxt/Image", "UnityEngine.UI.Image");
            }
            GameObject totalReward = Host.Build.Child(totalTask, "Slider/level5/totalTaskRewardBt", "UnityEngine.UI.Image", "UnityEngine.UI.Button");
            Host.Build.Child(totalReward, "rewardImg", "UnityEngine.UI.Image");
            Host.Build.Child(totalReward, "finish");
            BuildValues.Set(taskPanel, "TaskPanel", "itemBar", itemBar.transform);
            BuildValues.Set(taskPanel, "TaskPanel", "totalTask", totalTask.transform);
            BuildValues.Set(taskPanel, "TaskPanel", "totalTaskRewardBt", totalReward.GetComponent<UnityEngine.UI.Button>());
        }

        // the tanks of the _TankSkinConfigure rows; the first digit of an ID is its tank model (tank1..tank8)
        static readonly int[] TankIDs = { 1001, 1003, 2001, 2005, 3001, 4001, 5001, 6001, 7001, 8001 };
        // the Inspector's price of the tanks bought in the menu (TankCommodityBTN.costType, CostValue): coins, or gems when negative
        static readonly Dictionary<int, int> TankCosts = new Dictionary<int, int> { { 1001, 500 }, { 2001, 1000 }, { 2005, -50 }, { 3001, 2000 }, { 4001, -100 }, { 5001, -200 } };

        /// <summary>The menu's list items: a TankCommodityBTN toggle per tank on its model's page, a SelectLanguageItemCtrl toggle per language.</summary>
        static void MenuItems()
        {
            GameObject menu = GameObject.Find("Canvas/MainMenu");
            if (menu != null)
            {
                List<GameObject> pages = new List<GameObject>();
                Host.Build.Each(menu, "MainMenuUICtrl", "TankCanvases", pages.Add);
                // one tank is picked at a time; ShowLeftTank/ShowRightTank turn on GetChild(0).GetChild(0) of a page
                UnityEngine.UI.ToggleGroup group = menu.GetComponent<UnityEngine.UI.ToggleGroup>() ?? menu.AddComponent<UnityEngine.UI.ToggleGroup>();
                foreach (int id in TankIDs)
                {
                    int page = id / 1000 - 1;
                    if (page >= pages.Count) continue;
                    GameObject item = Host.Build.Child(pages[page], "tanks/tank" + id, "UnityEngine.UI.Toggle", "TankCommodityBTN");
                    BuildValues.Set(item, "TankCommodityBTN", "TankID", id);
                    BuildValues.Set(item, "TankCommodityBTN", "ThisToggle", item.GetComponent<UnityEngine.UI.Toggle>());
                    item.GetComponent<UnityEngine.UI.Toggle>().group = group;
                    int cost;
                    if (TankCosts.TryGetValue(id, out cost))
                    {
                        BuildValues.Set(item, "TankCommodityBTN", "costType", cost < 0 ? "Gem" : "Coin");
                        BuildValues.Set(item, "TankCommodityBTN", "CostValue", Math.Abs(cost));
                    }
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
                    // one language is on at a time
                    item.GetComponent<UnityEngine.UI.Toggle>().group = item.transform.parent.GetComponent<UnityEngine.UI.ToggleGroup>() ?? item.transform.parent.gameObject.AddComponent<UnityEngine.UI.ToggleGroup>();
                    BuildValues.Set(item, "SelectLanguageItemCtrl", "language", Enum.Parse(language, name));
                    BuildValues.Set(item, "SelectLanguageItemCtrl", "toggle", item.GetComponent(Host.Build.FindType("UnityEngine.UI.Toggle")));
                }
            }
            // the achievement rows' name field, which AchievementCtrl matches them by, in the order ButtonOnclick indexes them
            GameObject achievement = GameObject.Find("Canvas/Achievement");
            if (achievement != null)
            {
                string[] rows = { "一共发射炮弹", "击杀坦克总数", "累积获得金币", "游戏局数", "单局杀人数", "连续登陆", "使用不同的皮肤游戏" };
                int row = 0;
                Host.Build.Each(achievement, "AchievementCtrl", "AchievementItems", item => BuildValues.Set(item, "AchievementItemCtrl", "name", rows[row++]));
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
            // CameraCtrl moves the rig and shakes its child 0, the camera; GameCanvasGroupCtrl moves Camera.main's parent
            GameObject rig = Host.Build.Root("CameraRig", "CameraCtrl");
            rig.transform.position = new Vector3(0f, 15f, -9f);
            rig.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
            Host.Build.Child(rig, "Main Camera", "UnityEngine.Camera").tag = "MainCamera";
            GameObject layers = Host.Build.Root("LayerCtrl", "LayerCtrl");
            // the masks are Inspector values: each the layer of its name
            foreach (string[] m in new string[][] { new[] { "TankMask", "Tank" }, new[] { "ShellMask", "Shell" }, new[] { "SceneMask", "Scene" },
                new[] { "PropMask", "Prop" }, new[] { "DefaultMask", "Default" }, new[] { "IgnoreRaycastLayerMask", "Ignore Raycast" },
                new[] { "MagnetMask", "Magnet" }, new[] { "PhysicsMoveMask", "PhysicsMove" }, new[] { "GrassMask", "Grass" },
                new[] { "SpikeweedMask", "Spikeweed" }, new[] { "WoodMask", "Wood" }, new[] { "PropModle", "PropModle" },
                new[] { "Mine", "Mine" }, new[] { "AirDrop", "AirDrop" } })
                BuildValues.Set(layers, "LayerCtrl", m[0], (LayerMask)LayerMask.GetMask(m[1]));
            // the fire and hit effects are queued to it (CFXListCtrl.instance.addCFX)
            Host.Build.Root("CFXListCtrl", "CFXListCtrl");
            Host.Build.Root("ManualLockCtrl", "ManualLockCtrl");
            Host.Build.Root("BattleMonoCtrl", "BattleMonoCtrl");
            if (index == 4) Host.Build.Root("AstarPath", "AstarPath");

            GameObject canvas = Canvas();
            GameObject hud = Host.Build.Child(canvas, "GameCanvasGroup", "GameCanvasGroupCtrl");
            // the tutorial's tip text is inside its panel, which CreatDestination shows and OnKillAi hides
            GameObject guidTip = Host.Build.Child(hud, "guidTip");
            guidTip.SetActive(false);
            BuildValues.Set(hud, "GameCanvasGroupCtrl", "guidTip", guidTip);
            BuildValues.Set(hud, "GameCanvasGroupCtrl", "guidTipTxt", Host.Build.Child(guidTip, "guidTipTxt", "UnityEngine.UI.Text").GetComponent<UnityEngine.UI.Text>());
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
            // the player's crit: HitSystem sets the damage and enables it; CritText floats it up from the tank
            GameObject critText = Host.Build.Child(Host.Build.Child(canvas, "CritUI", "CritUICtrl"), "CritText", "CritText", "UnityEngine.UI.Text");
            critText.SetActive(false);
            BuildValues.Set(critText, "CritText", "text", critText.GetComponent<UnityEngine.UI.Text>());
            BuildValues.Set(critText, "CritText", "Rect", critText.GetComponent<RectTransform>());
            // the tip icons, which GetAchieveSprit finds by the achievement's name
            List<Sprite> icons = new List<Sprite>();
            foreach (string name in new string[] { "一共发射炮弹", "使用不同的皮肤游戏", "击杀坦克总数", "单局杀人数", "游戏局数", "积累金币", "连续登录" })
                icons.Add(Resources.Load<Sprite>(name));
            BuildValues.Set(Host.Build.Child(canvas, "AchievementGame", "AchievementGameCtrl"), "AchievementGameCtrl", "iconSprits", icons);
            // ManualLockCtrl and the input systems take the joystick named "Move" (ETCInput.GetControlJoystick)
            Host.Build.Child(canvas, "Move", "ETCJoystick");
            Host.Build.Child(canvas, "SkillButton", "UnityEngine.UI.Image", "UnityEngine.UI.Button", "UnityEngine.EventSystems.EventTrigger");
            // the skill choice on level up: three buttons, each with its Text
            GameObject upSkill = Host.Build.Child(canvas, "UpSkill", "UpSkillUICtrl");
            for (int i = 0; i < 3; i++)
                Host.Build.Child(Host.Build.Child(upSkill, "panel/skill" + i, "UnityEngine.UI.Image", "UnityEngine.UI.Button"), "Text", "UnityEngine.UI.Text");
            Host.Build.Child(canvas, "shadowBar", "UnityEngine.UI.Image");
        }
    }
}
