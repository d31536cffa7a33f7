/*
 * Holds the UI references for one achievement row and, whenever the object is enabled, moves the
 * effect rectangle back to its anchor with zero size.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AchievementItemCtrl : MonoBehaviour
{
	public string name;
	// 图片
	public Image Imagetype;
	//说明文字
	public Text DescriptText;
	public Image[] StarsImages;
	//进度条
	public Slider slider;
	//进度文字
	public Text sliderText;
	//领取按钮
	public Button reciveButton;
	//领取图片
	public Image reciveImage;
	//未填充领取文字
	public Text recieveText;
	//成就对应战车图标
	public Image tankIcon;
	//特效对象
	public RectTransform FillRct;
    public RectTransform AwardPos;
    private void OnEnable()
	{
		// No reset happens when no effect object is assigned.
		if (FillRct == null)
		{
			return;
		}

		FillRct.anchoredPosition = Vector2.zero;
		FillRct.sizeDelta = Vector2.zero;
	}
}
