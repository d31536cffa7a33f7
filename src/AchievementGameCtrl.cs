/*
 * Shows an achievement popup when a level is reached. ShowTip reads an achievement's current level
 * from MyAchievementData and checks that level's tip flag. If the popup for that level hasn't been
 * shown, it sets the flag, fills the popup through SetInfo and slides it with PlayAnim. SetInfo
 * picks the icon by sprite name and resolves a text ID from TextDic for the current language
 * through getContentTxt. It then lights stars up to the level and hides any stars beyond the
 * achievement's configured level count. Awake fills TextDic and sets the static instance, and
 * Start records the panel's resting y that Anim returns to.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AchievementGameCtrl : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake. Each Awake overwrites it, so if several copies exist, the last
    /// one to wake is the one kept.
    /// </summary>
    public static AchievementGameCtrl instance;
    /// <summary>
    /// Searched by GetAchieveSprit, which compares each sprite's asset name with the achievement
    /// name passed to SetInfo, so sprite names must equal those keys exactly.
    /// </summary>
    public List<Sprite> iconSprits;
    /// <summary>
    /// Star slots indexed by level. SetInfo gives indices 0..level StartHave and the rest
    /// StartNull, then shows only as many slots as the achievement's configure array has entries.
    /// </summary>
    public Image[] StartsImages;
    public Sprite StartNull;
    public Sprite StartHave;
    public RectTransform rect;
    public Image AchieveImage;
    public Text AchieveText;
    /// <summary>
    /// Maps each achievement name to the text configure ID that getContentTxt resolves into
    /// localized text.
    /// </summary>
    public Dictionary<string,int> TextDic=new Dictionary<string, int>();
    /// <summary>
    /// Resting anchored y, captured in Start. Anim raises the panel to pos_y plus the panel height,
    /// then brings it back to pos_y.
    /// </summary>
    private float pos_y;

    void Awake()
    {
        instance=this;
        AddDic();
    }

    void AddDic()
    {
        // Dictionary.Add throws on a duplicate key, so each name may appear only once. These are
        // the same seven names that ShowTip and SetInfo switch on.
        TextDic.Add("一共发射炮弹",91);
        TextDic.Add("使用不同的皮肤游戏",92);
        TextDic.Add("击杀坦克总数",93);
        TextDic.Add("单局杀人数",94);
        TextDic.Add("游戏局数",95);
        TextDic.Add("积累金币",96);
        TextDic.Add("连续登录",97);
    }
    void Start()
    {
        pos_y=rect.anchoredPosition.y;
    }
    /// <summary>
    /// Tweens the panel's anchored y to the absolute target over 1.5 seconds. The argument is a
    /// target position, not a distance to move.
    /// </summary>
    void Up(float offset)
    {
        rect.DOAnchorPosY(offset,1.5f);
    }
    void Down(float offset)
    {
        rect.DOAnchorPosY(offset,1.5f);

    }
    IEnumerator Anim()//播放成就动画
    {
        // Example: with pos_y -100 and a panel height of 80, the panel rises to -20, stays up
        // until 3 seconds of scaled time have passed since the rise began, then returns to -100.
        // The 1.5-second rise counts toward those 3 seconds.
        Up(rect.rect.height+pos_y);
        yield return new WaitForSeconds(3f);
        Down(pos_y);
    }
    public void PlayAnim()
    {
        // Cancelling a pending Anim stops the previous popup's delayed Down from pulling the new
        // popup back early. The position is then reset to zero before the new rise starts.
        StopAllCoroutines();
        rect.anchoredPosition=Vector2.zero;
        StartCoroutine(Anim());
    }

    /// <summary>
    /// 获取成就描述
    /// </summary>
    private string getContentTxt(int contentID)
    {
        // Returns the configure row's field for the current language. A language with no branch
        // below yields string.Empty. The language is read again for each comparison.
        string str=string.Empty;
        if (GlobalPersistanceData.GetCurrentLanguage()==Language.ChineseSimple) {
            str=MyInfoData.getTextConfigure(contentID).CNSimple;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.CNTrad){
            str=MyInfoData.getTextConfigure(contentID).CNTrad;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.English){
            str=MyInfoData.getTextConfigure(contentID).English;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.Japanese){
            str=MyInfoData.getTextConfigure(contentID).Japanese;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.German){
            str=MyInfoData.getTextConfigure(contentID).German;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.Swedish){
            str=MyInfoData.getTextConfigure(contentID).Swedish;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.Danish){
            str=MyInfoData.getTextConfigure(contentID).Danish;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.Thai){
            str=MyInfoData.getTextConfigure(contentID).Thai;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.Korean){
            str=MyInfoData.getTextConfigure(contentID).Korean;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.Arabic){
            str=MyInfoData.getTextConfigure(contentID).Arabic;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.Portuguese){
            str=MyInfoData.getTextConfigure(contentID).Portuguese;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.French){
            str=MyInfoData.getTextConfigure(contentID).French;
        }
        else if(GlobalPersistanceData.GetCurrentLanguage()==Language.Russian){
            str=MyInfoData.getTextConfigure(contentID).Russian;
        }
        return str;
    }

    /// <summary>
    /// level is zero-based, so level 0 lights one star. Example: with level 2 and five star images,
    /// stars 0-2 get StartHave and stars 3-4 get StartNull. If the name's configure array has 4
    /// entries, star 4 is then hidden. Both level+1 and the configure length must fit within
    /// StartsImages.
    /// </summary>
    public void SetInfo(string name,int level)//成就信息
    {
        AchieveImage.sprite=GetAchieveSprit(name);
        // A name missing from TextDic leaves AchieveText showing whatever it held before.
        if(TextDic.ContainsKey(name))
        {
            AchieveText.text=getContentTxt(TextDic[name]);
        }
        for(int i=0;i<level+1;i++)
        {
            StartsImages[i].sprite=StartHave;
        }
        for(int i=level+1;i<StartsImages.Length;i++)
        {
            StartsImages[i].sprite=StartNull;
        }
        // Each case shows one star per entry in that achievement's configure array in
        // MyInfoData.gameData and hides the rest. An unknown name leaves star visibility
        // unchanged.
        switch(name)
        {
            case "一共发射炮弹":
            for(int i=0;i<MyInfoData.gameData._AchievementShootShellCountConfigure.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(true);
            }
            for(int i=MyInfoData.gameData._AchievementShootShellCountConfigure.Length;i<StartsImages.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(false);
            }
            break;
            case "使用不同的皮肤游戏":
            for(int i=0;i<MyInfoData.gameData._AchievementUsedSkinCountConfigure.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(true);
            }
            for(int i=MyInfoData.gameData._AchievementUsedSkinCountConfigure.Length;i<StartsImages.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(false);
            }
            break;
            case "击杀坦克总数":
            for(int i=0;i<MyInfoData.gameData._AchievementKillCountConfigure.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(true);
            }
            for(int i=MyInfoData.gameData._AchievementKillCountConfigure.Length;i<StartsImages.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(false);
            }
            break;
            case "单局杀人数":
            for(int i=0;i<MyInfoData.gameData._AchievementKillBestCountConfigure.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(true);
            }
            for(int i=MyInfoData.gameData._AchievementKillBestCountConfigure.Length;i<StartsImages.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(false);
            }
            break;
            case "游戏局数":
            for(int i=0;i<MyInfoData.gameData._AchievementGameCountConfigure.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(true);
            }
            for(int i=MyInfoData.gameData._AchievementGameCountConfigure.Length;i<StartsImages.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(false);
            }
            break;
            case "积累金币":
            for(int i=0;i<MyInfoData.gameData._AchievementReciveCoinCountConfigure.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(true);
            }
            for(int i=MyInfoData.gameData._AchievementReciveCoinCountConfigure.Length;i<StartsImages.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(false);
            }
            break;
            case "连续登录":
            for(int i=0;i<MyInfoData.gameData._AchievementAccLoginDayConfigure.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(true);
            }
            for(int i=MyInfoData.gameData._AchievementAccLoginDayConfigure.Length;i<StartsImages.Length;i++)
            {
                StartsImages[i].gameObject.SetActive(false);
            }
            break;

        }
    }
    /// <summary>
    /// Linear search that returns the first sprite with a matching name. If none matches, it logs
    /// an error and returns null, which clears AchieveImage's sprite.
    /// </summary>
    Sprite GetAchieveSprit(string name)//获取成就Sprite
    {
        for(int i=0;i<iconSprits.Count;i++)
        {
            if(iconSprits[i].name==name)
            {
                return iconSprits[i];
            }
        }
        Debug.LogError("找不到"+name);
        return null;
    }
    /// <summary>
    /// Returns true only when it starts a popup. The level from each getter is treated as
    /// one-based: level n uses tip flag n-1 and SetInfo level n-1. Example: level 3 with flags
    /// [true,true,false] sets flag 2, shows three stars, plays the animation and returns true. A
    /// second call at the same level returns false. Level 0, an already-set flag or an unknown name
    /// also return false.
    /// </summary>
    public bool ShowTip(string name)//判断是否有成就提示
    {
        switch(name)
        {
            case "一共发射炮弹":
            int current=MyAchievementData.GetMyShootShellCountLevel();
            // Keeps the flag index in range: a level above the flag count would read past the end
            // of the list.
            if(current>MyAchievementData.Instance.MyShootShellTip.Count)
            {
                return false;
            }
            if(current>=1&&MyAchievementData.Instance.MyShootShellTip[current-1]==false)
            {
                // The flag is set before the popup shows, so later calls at this level take the
                // false branch.
                MyAchievementData.SetMyShootShellTip(current-1, true);
                SetInfo("一共发射炮弹",current-1);
                PlayAnim();
                return true;
            }
            else
            {
                return false;
            }
            case "使用不同的皮肤游戏":
            int current1=MyAchievementData.GetMyUseSkinCountLevel();
            if(current1>MyAchievementData.Instance.MyUsedSkinCountTip.Count)
            {
                return false;
            }
            if(current1>=1&&MyAchievementData.Instance.MyUsedSkinCountTip[current1-1]==false)
            {
                MyAchievementData.SetMyUsedSkinCountTip(current1-1, true);
                SetInfo("使用不同的皮肤游戏",current1-1);
                PlayAnim();
                return true;
            }
            else
            {
                return false;
            }
            case "击杀坦克总数":
            int current2=MyAchievementData.GetMyKillCountLevel();
            if(current2>MyAchievementData.Instance.MyKillCountTip.Count)
            {
                return false;
            }
            if(current2>=1&&MyAchievementData.Instance.MyKillCountTip[current2-1]==false)
            {
                MyAchievementData.SetMyKillCountTip(current2-1, true);
                SetInfo("击杀坦克总数",current2-1);
                PlayAnim();
                return true;
            }
            else
            {
                return false;
            }
            case "单局杀人数":
            int current3=MyAchievementData.GetMyKillBestValueLevel();
            if(current3>MyAchievementData.Instance.MyKillBestCountTip.Count)
            {
                return false;
            }
            if(current3>=1&&MyAchievementData.Instance.MyKillBestCountTip[current3-1]==false)
            {
                MyAchievementData.SetMyKillBestCountTip(current3-1, true);
                SetInfo("单局杀人数",current3-1);
                PlayAnim();
                return true;
            }
            else
            {
                return false;
            }
            case "游戏局数":
            int current4=MyAchievementData.GetMyGameCountLevel();
            if(current4>MyAchievementData.Instance.MyGameCountTip.Count)
            {
                return false;
            }
            if(current4>=1&&MyAchievementData.Instance.MyGameCountTip[current4-1]==false)
            {
                MyAchievementData.SetMyGameCountTip(current4-1, true);
                SetInfo("游戏局数",current4-1);
                PlayAnim();
                return true;
            }
            else
            {
                return false;
            }
            case "积累金币":
            int current5=MyAchievementData.GetMyReciveCoinCountLevel();
            if(current5>MyAchievementData.Instance.MyRecieveCoinCountTip.Count)
            {
                return false;
            }
            if(current5>=1&&MyAchievementData.Instance.MyRecieveCoinCountTip[current5-1]==false)
            {
                MyAchievementData.SetMyRecieveCoinCountTip(current5-1, true);
                SetInfo("积累金币",current5-1);
                PlayAnim();
                return true;
            }
            else
            {
                return false;
            }
            case "连续登录":
            int current6=MyAchievementData.GetMyAccLoginDayLevel();
            if(current6>MyAchievementData.Instance.MyAccLoginDayTip.Count)
            {
                return false;
            }
            if(current6>=1&&MyAchievementData.Instance.MyAccLoginDayTip[current6-1]==false)
            {
                MyAchievementData.SetMyAccLoginDayTip(current6-1, true);
                SetInfo("连续登录",current6-1);
                PlayAnim();
                return true;
            }
            else
            {
                return false;
            }

        }
        return false;
    }
}
