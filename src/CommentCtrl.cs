/*
 * Runs a rating prompt panel. Start wires the close, not-interested and rate buttons; rating calls
 * UnityStoreKitMgr.GoComment, hides the panel and logs a flow event. Show fades the panel in and
 * registers it with AndroidBack, and Hide fades it out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommentCtrl : MonoBehaviour
{
    public CanvasGroup canvasGroup;//CanvasGroup组件

    public Button closeBt;//关闭按钮
    public Button noCommentBt;//暂时没有兴趣按钮
    public Button CommentBt;//点赞按钮


    void Start()
    {
        closeBt.onClick.AddListener(Hide);
        CommentBt.onClick.AddListener(() =>
        {
            MonoSingleton<UnityStoreKitMgr>.Instance.GoComment();
            Hide();
            FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("ra");
        });
        noCommentBt.onClick.AddListener(Hide);
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 隐藏动画
    /// </summary>
    void Hide()
    {       
        // Input is cut off at once, but alpha only drops to 0 in the tween's completion callback,
        // so the panel stays visible during the hide animation without taking clicks.
        MonoSingleton<UITweenTool>.Instance.UIHide(transform, () =>
        {
            canvasGroup.alpha = 0;
        });
        canvasGroup.interactable = false;//此属性可以用来开启或关闭该组中所有元素的交互性。
        canvasGroup.blocksRaycasts = false;//设置是否为射线投射

    }
    /// <summary>
    /// 显示动画
    /// </summary>
    public void Show()
    {

        MonoSingleton<UITweenTool>.Instance.UIShow(transform);
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;//此属性可以用来开启或关闭该组中所有元素的交互性。
        canvasGroup.blocksRaycasts = true;//设置是否为射线投射

        AndroidBack.instance.PushBackStack(canvasGroup, null);
    }

}
