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

        /// <summary>The controls and texts inside the results screen's panels, which the code shows and hides.</summary>
        static Prefabs()
        {
            Host.Build.Inside("GameOverUIController", "revive", "Heart", "reviveTimeSprite", "reviveUIBtnCircle", "reviveUIBtn", "contineBtn", "bigRevive", "reviveKillText", "reviveTxt", "aniRevive");
            Host.Build.Inside("GameOverUIController", "Mid", "killTip", "rankText", "rankNameText", "killCountText", "killNameText", "goldCountText", "goldNameCountText",
                "expTxt", "replayNameText", "reviveNameText", "expNameTxt", "rewardsNameText", "tiptxt", "rewardsCountText", "tipTxt", "rewardTxt", "rewardBtTxt", "coinTexView",
                "rankGo", "box_startPartical", "replayBtn", "reviveBtn", "doubleBtn", "backtoMainUIBtn", "shareBtn", "upgradeBtn", "coinImg", "doubleImage", "rewardImg",
                "rewardBt", "guangPtclObj", "hasRewardObj", "noadTipCanvasGroup", "rewardAdGroup", "nativeadGroup", "rewardNativeBt", "gameOverTip");
            Host.Build.Inside("GameOverUIController", "top", "boxTitleTxt", "topRewardImg", "getRewardBt", "continueBt", "goodBar");
            Host.Build.Inside("GameOverUIController", "upgradeObj", "lastLevelTxt", "nowLevelTxt", "firstTxt", "secondTxt", "firstIcon", "secondIcon");
            Host.Build.Inside("GameOverUIController", "freePlayGroup", "demoParticalObj", "freeBuyBt", "freeNoBuyBt", "lastPriceTxt", "nowPriceTxt", "realPriceTxt", "unitPriceTxt",
                "coinCountTxt", "gemCountTxt", "tankImg");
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
                        // RewardManager.CreatReward: bk (Button), bk/rewardTxt, bk/Share, bar with three RewardItem slots; Fit sets the CanvasScaler
                        GameObject root = Host.Build.UiRoot("rewardPanel", "UnityEngine.Canvas", "UnityEngine.UI.CanvasScaler", "UnityEngine.UI.GraphicRaycaster", "UnityEngine.CanvasGroup");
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
                        // Timing.Start writes text 122 into the Texts under GO
                        Host.Build.Child(t, "GO/Text", "UnityEngine.UI.Text");
                        return root;
                    }
                case "GameOverUI":
                    {
                        // the screen is its group (show, hide), saved hidden; inside it the revive panel (revive), hidden until offered, the results (Mid, its
                        // banner's texts under Mid/gameover), the chest (top), the level-up (upgradeObj) and the free-play offer, each with its controls
                        GameObject root = Host.Build.UiRoot("GameOverUI", "UnityEngine.Canvas", "UnityEngine.UI.GraphicRaycaster", "UnityEngine.CanvasGroup", "GameOverUIController");
                        BuildValues.Set(root, "GameOverUIController", "canvasGroup", Host.Build.Hidden(root));
                        BuildValues.Set(root, "GameOverUIController", "reviveCanvasGroup", Host.Build.Hidden(Host.Build.Child(root, "revive")));
                        Host.Build.Child(root, "revive/tip", "UnityEngine.UI.Text");
                        BuildValues.Set(root, "GameOverUIController", "deadShowCanvaGroup", Host.Build.Child(root, "revive/deadShow", "UnityEngine.CanvasGroup").GetComponent<CanvasGroup>());
                        Host.Build.Child(root, "revive/deadShow/Image", "UnityEngine.UI.Image");
                        BuildValues.Set(root, "GameOverUIController", "gameOverCanvasGroup", Host.Build.Child(root, "Mid", "UnityEngine.CanvasGroup").GetComponent<CanvasGroup>());
                        Host.Build.Child(root, "Mid/gameover");
                        // the reward's label: gems (44) or coins (51)
                        BuildValues.Set(Host.Build.Child(root, "Mid/coinTexView", "UnityEngine.UI.Text", "TextView"), "TextView", "String2Ids", "44 51");
                        return root;
                    }
                case "坦克升级系统":
                    {
                        // TankUpgradePage (a TTUIPage): the backdrop Image, child 0 the panel it scales, the parts it finds by name
                        GameObject root = Host.Build.UiRoot(path, "UnityEngine.UI.Image", "UnityEngine.CanvasGroup");
                        GameObject panel = Host.Build.Child(root, "panel");
                        foreach (string b in new string[] { "closeBt", "leftBt", "rightBt", "reduceTime", "getBt", "upgradeBt" })
                            Host.Build.Child(panel, b, "UnityEngine.UI.Image", "UnityEngine.UI.Button");
                        foreach (string i in new string[] { "tankImg", "timingImg", "timingAdImg", "skillIcon" })
                            Host.Build.Child(panel, i, "UnityEngine.UI.Image");
                        foreach (string t in new string[] { "describ", "timmingTxt", "adRewardCoinTxt", "adTimingTxt", "levelTxt", "reduceTimeBtText", "updateBtText", "successTip", "skillTipText" })
                            Host.Build.Child(panel, t, "UnityEngine.UI.Text");
                        // seven stat bars: attack, hp, attack speed, crit, range, move speed, offline reward
                        for (int i = 0; i < 7; i++)
                        {
                            Host.Build.Child(panel, "gridBar/grid" + i + "/propertyTxt", "UnityEngine.UI.Text");
                            Host.Build.Child(panel, "gridBar/grid" + i + "/percentTxt", "UnityEngine.UI.Text");
                            Host.Build.Child(panel, "gridBar/grid" + i + "/gridImg", "UnityEngine.UI.Image");
                        }
                        return root;
                    }
                case "taskTipPanel":
                    {
                        // TaskTipPage (a TTUIPage): the task's line and icon, found by name
                        GameObject root = Host.Build.UiRoot(path);
                        Host.Build.Child(root, "tipTxt", "UnityEngine.UI.Text");
                        Host.Build.Child(root, "tipImg", "UnityEngine.UI.Image");
                        return root;
                    }
                case "UI/shadow":
                    {
                        // UITweenTool.UpdateShadow: the backdrop under the top panel, a Button with a CanvasGroup
                        return Host.Build.UiRoot("shadow", "UnityEngine.UI.Image", "UnityEngine.UI.Button", "UnityEngine.CanvasGroup");
                    }
                case "timeOver":
                    // GameOverUIController.initUI fades the prop mode's time-over banner in by its CanvasGroup
                    return Host.Build.UiRoot("timeOver", "UnityEngine.Canvas", "UnityEngine.CanvasGroup");
                case "BattleNo1":
                    // GameOverUIController.setMessage plays the top-3 effect and waits its holdOnTime
                    return Host.Build.UiRoot("BattleNo1", "Tanks.Battle.BattleFPXCtrl");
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
                case "guidFinish":
                    {
                        // GameCanvasGroupCtrl.ShowGuidFinish: the two banners it shows in turn, with their Texts
                        GameObject root = Host.Build.UiRoot("guidFinish");
                        Host.Build.Child(root, "guidpassed/Text", "UnityEngine.UI.Text");
                        Host.Build.Child(root, "startGame/Text", "UnityEngine.UI.Text");
                        return root;
                    }
                case "Throungh":
                case "Rebound":
                case "View":
                case "ShootRange":
                case "BulletSpeed":
                case "GrassBattle":
                case "BloodBattle":
                case "MoreAttackBatlle":
                case "Petrifaction":
                    return AirDropProp(path);
                case "TankCharacter":
                    {
                        // the tank's mover, on the PhysicsMove layer: shells and pickups look for the Tank layer
                        GameObject root = Host.Build.Root("TankCharacter", "UnityEngine.CharacterController", "AIPath", "Seeker", "TankCharacterCtrl");
                        root.layer = LayerMask.NameToLayer("PhysicsMove");
                        return root;
                    }
                case "HealthPropModle":
                case "GrassPropModle":
                case "MinePropModle":
                case "BramblesPropModle":
                case "MoreAttackPropModle":
                    {
                        // a prop-mode pickup (CreatPropModleSystem): a trigger on the PropModle layer; PropModleBaseCtrl gives its prop
                        GameObject root = Host.Build.Root(path, "UnityEngine.SphereCollider", "UnityEngine.MeshRenderer", "PropModleBaseCtrl");
                        root.layer = LayerMask.NameToLayer("PropModle");
                        root.GetComponent<SphereCollider>().isTrigger = true;
                        BuildValues.Set(root, "PropModleBaseCtrl", "mCollider", root.GetComponent<SphereCollider>());
                        BuildValues.Set(root, "PropModleBaseCtrl", "mRenderer", root.GetComponent<MeshRenderer>());
                        BuildValues.Set(root, "PropModleBaseCtrl", "propsModleType", path.Substring(0, path.Length - "PropModle".Length));
                        return root;
                    }
                case "GrassPropModleSkill":
                    {
                        // the grass patch of the grass prop (PropSkillSystem): a trigger on the Grass layer; its collider moves away (targetPos) as it fades
                        GameObject root = Host.Build.Root(path, "UnityEngine.BoxCollider", "UnityEngine.MeshRenderer", "GrassCtrl");
                        root.layer = LayerMask.NameToLayer("Grass");
                        root.GetComponent<BoxCollider>().isTrigger = true;
                        root.GetComponent<BoxCollider>().size = new Vector3(4, 2, 4);
                        BuildValues.Set(root, "GrassCtrl", "boxCollider", root.GetComponent<BoxCollider>());
                        BuildValues.Set(root, "GrassCtrl", "mRand", root.GetComponent<MeshRenderer>());
                        BuildValues.Set(root, "GrassCtrl", "isGrassModle", true);
                        BuildValues.Set(root, "GrassCtrl", "targetPos", Vector3.down * 10);
                        return root;
                    }
                case "Mine":
                    {
                        // a laid mine (PropSkillSystem): a trigger on the Mine layer; MineCtrl blows up on another tank
                        GameObject root = Host.Build.Root(path, "UnityEngine.SphereCollider", "MineCtrl");
                        root.layer = LayerMask.NameToLayer("Mine");
                        root.GetComponent<SphereCollider>().isTrigger = true;
                        return root;
                    }
                case "Blood":
                case "Exp":
                case "MExp":
                case "Magnet":
                    {
                        // a pickup (CreatPropSystem): a trigger on the Prop layer, which PropBaseCtrl switches off once taken
                        GameObject root = Host.Build.Root(path, "UnityEngine.SphereCollider", "UnityEngine.MeshRenderer", "PropBaseCtrl");
                        root.layer = LayerMask.NameToLayer("Prop");
                        root.GetComponent<SphereCollider>().isTrigger = true;
                        BuildValues.Set(root, "PropBaseCtrl", "mCollider", root.GetComponent<SphereCollider>());
                        BuildValues.Set(root, "PropBaseCtrl", "mRenderer", root.GetComponent<MeshRenderer>());
                        return root;
                    }
                case "PaoDanShell":
                case "PaoDanShell_2":
                case "DaoDanShell":
                case "DaoDanShell_2":
                case "SanDanShell":
                case "SanDanShell_2":
                    {
                        GameObject root = Host.Build.Root(path, "UnityEngine.SphereCollider", "ShellCtrl");
                        root.layer = LayerMask.NameToLayer("Shell");
                        Host.Build.Child(root, "trailRenderer", "UnityEngine.TrailRenderer");
                        return root;
                    }
            }
            if (path.StartsWith("tank") && path.Length > 4 && char.IsDigit(path[4])) return Tank(path);
            if (path.StartsWith("Map/map")) return Map(path);
            return null;
        }

        /// <summary>An air drop's pickup (CreateBattleAirDropPropViewSystem): a trigger on the AirDrop layer, off until BattleAirDropPropCtrl links it, with its prop type.</summary>
        static GameObject AirDropProp(string path)
        {
            string[] types = { "Throungh", "throungh", "Rebound", "rebound", "View", "view", "ShootRange", "shootRange", "BulletSpeed", "bulletSpeed",
                "GrassBattle", "grass", "BloodBattle", "blood", "MoreAttackBatlle", "moreAttack", "Petrifaction", "petrifaction" };
            GameObject root = Host.Build.Root(path, "UnityEngine.SphereCollider", "BattleAirDropPropCtrl");
            root.layer = LayerMask.NameToLayer("AirDrop");
            SphereCollider trigger = root.GetComponent<SphereCollider>();
            trigger.isTrigger = true;
            trigger.radius = 1.5f;
            trigger.enabled = false;
            BuildValues.Set(root, "BattleAirDropPropCtrl", "mCollider", trigger);
            BuildValues.Set(root, "BattleAirDropPropCtrl", "mRenderer", Host.Build.Child(root, "prop", "UnityEngine.MeshRenderer").GetComponent<Renderer>());
            BuildValues.Set(root, "BattleAirDropPropCtrl", "mAirDropRenderer", Host.Build.Child(root, "airDrop", "UnityEngine.MeshRenderer").GetComponent<Renderer>());
            BuildValues.Set(root, "BattleAirDropPropCtrl", "battlePropType", types[Array.IndexOf(types, path) + 1]);
            return root;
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
            // a spikeweed patch, away from the start points: SpikeWeedTimeCtrl raises and lowers it, SpikeweedCtrl's trigger
            // (on the Spikeweed layer, its first child the spikes) gives a tank inside the Spikeweed hurt
            GameObject spikes = Host.Build.Child(root, "Spikeweed", "UnityEngine.MeshRenderer", "SpikeWeedTimeCtrl");
            BuildValues.Set(spikes, "SpikeWeedTimeCtrl", "rend", spikes.GetComponent<MeshRenderer>());
            GameObject weed = Host.Build.Child(spikes, "spikeweed", "UnityEngine.BoxCollider", "SpikeweedCtrl");
            weed.layer = LayerMask.NameToLayer("Spikeweed");
            weed.transform.position = new Vector3(-25f, 0f, -8f);
            BoxCollider trap = weed.GetComponent<BoxCollider>();
            trap.isTrigger = true;
            trap.size = new Vector3(4f, 2f, 4f);
            Host.Build.Child(weed, "spike");
            return root;
        }

        /// <summary>A tank view: TankCtrl on a CharacterController, with its health bar and name as UI children.</summary>
        static GameObject Tank(string path)
        {
            GameObject root = Host.Build.Root(path, "UnityEngine.CharacterController", "AIPath", "Seeker", "TankCtrl");
            root.layer = LayerMask.NameToLayer("Tank");
            // the turret turns; its muzzle, where shells start, is above the ground and ahead of the hull
            GameObject turret = Host.Build.Child(root, "TankTurret");
            GameObject muzzle = Host.Build.Child(turret, "ShellTransform");
            muzzle.transform.localPosition = new Vector3(0f, 1f, 1.2f);
            BuildValues.Set(root, "TankCtrl", "TankTurret", turret.transform);
            BuildValues.Set(root, "TankCtrl", "ShellTransform", muzzle.transform);
            // the shield's view, off until the shield starts (startShield)
            Host.Build.Child(root, "shieldR").SetActive(false);
            // its magnet: a trigger on the Magnet layer that MagnetCtrl grows to the magnet's range
            GameObject magnet = Host.Build.Child(root, "Magnet", "UnityEngine.SphereCollider", "MagnetCtrl");
            magnet.layer = LayerMask.NameToLayer("Magnet");
            magnet.GetComponent<SphereCollider>().isTrigger = true;
            BuildValues.Set(magnet, "MagnetCtrl", "sphereCollider", magnet.GetComponent<SphereCollider>());
            foreach (string ui in new string[] { "nameText", "NameOutline", "Fill", "uiCanvasGroup", "BagCountPanel", "HealthBg", "HealthGeZi", "slider", "rangeImage", "rangeCanvasGroup" })
            {
                GameObject c = new GameObject(ui, typeof(RectTransform));
                c.transform.SetParent(root.transform, false);
            }
            return root;
        }
    }
}
