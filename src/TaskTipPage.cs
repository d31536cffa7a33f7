/*
 * Shows a short task hint popup that closes itself after 2 seconds. Active expects a string-to-int
 * dictionary as page data with an "id" entry from 0 to 7, which picks one localized text and one
 * task sprite. For id 2 the text also depends on the tank model string held by TaskMgr, from
 * "tank1" to "tank7", while the sprite is the same for every model.
 */
using System.Collections.Generic;
using JALLATIX.UI;
using UnityEngine.UI;

public class TaskTipPage : TTUIPage
{
    private Text tipText;
    private Image tipImg;

    public TaskTipPage() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "taskTipPanel";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        base.Awake(go);
        this.tipText = Find("tipTxt").GetComponent<Text>();
        this.tipImg = Find("tipImg").GetComponent<Image>();
    }

    public override void Active()
    {
        base.Active();

        // The page data must be a dictionary holding an "id" key.
        Dictionary<string, int> tipDir = _data as Dictionary<string, int>;
        int id = tipDir["id"];

        // Ids outside 0 to 7 change neither the text nor the sprite, so the previous hint stays on
        // screen.
        switch (id)
        {
            case 0:
                tipImg.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/task/击杀坦克总数");
                tipText.text = MainMenuUICtrl.getContentTxt("255");
                break;
            case 1:
                tipText.text = MainMenuUICtrl.getContentTxt("256");
                tipImg.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/task/在游戏中升到xx级");
                break;
            case 2:
                string _model = Singleton<TaskMgr>.Instance.tankModle;
                // A null or unlisted model leaves the text unchanged, but the sprite below is
                // still set.
                if (_model != null)
                {
                    switch (_model)
                    {
                        case "tank1":
                            tipText.text = MainMenuUICtrl.getContentTxt("262");
                            break;
                        case "tank2":
                            tipText.text = MainMenuUICtrl.getContentTxt("263");
                            break;
                        case "tank3":
                            tipText.text = MainMenuUICtrl.getContentTxt("264");
                            break;
                        case "tank4":
                            tipText.text = MainMenuUICtrl.getContentTxt("265");
                            break;
                        case "tank5":
                            tipText.text = MainMenuUICtrl.getContentTxt("266");
                            break;
                        case "tank6":
                            tipText.text = MainMenuUICtrl.getContentTxt("267");
                            break;
                        case "tank7":
                            tipText.text = MainMenuUICtrl.getContentTxt("268");
                            break;
                    }
                }
                tipImg.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/task/使用不同的皮肤游戏");
                break;
            case 3:
                tipText.text = MainMenuUICtrl.getContentTxt("257");
                tipImg.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/task/游戏局数");
                break;
            case 4:
                tipText.text = MainMenuUICtrl.getContentTxt("258");
                tipImg.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/task/升级xx次");
                break;
            case 5:
                tipText.text = MainMenuUICtrl.getContentTxt("259");
                tipImg.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/task/一共发射炮弹");
                break;
            case 6:
                tipText.text = MainMenuUICtrl.getContentTxt("260");
                tipImg.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/task/看x次视频");
                break;
            case 7:
                tipText.text = MainMenuUICtrl.getContentTxt("261");
                tipImg.sprite = UnityEngine.Resources.Load<UnityEngine.Sprite>("UI/task/进行x次试玩");
                break;

        }

        // Each activation schedules its own close after 2 seconds.
        MonoSingleton<MonoCtl>.Instance.InvokeEvent(() =>
        {
            ClosePage<TaskTipPage>();
        }, 2);
    }
}
