using UnityEngine;

/// <summary>
/// The gift pack offered when the shop closes, at most once a day: the free-play tank's pack of
/// TankFreeCtrl, opened as its own button does. playCount counts the rounds finished. The
/// component marks the popup's place in the main menu; the calls are static.
/// </summary>
public class GiftPackageCtrl : MonoBehaviour
{
    public static bool isShowTodayGiftPackage;
    public static int playCount;

    public static void Show()
    {
        if (isShowTodayGiftPackage)
        {
            return;
        }
        TankFreeCtrl tankFree = FindObjectOfType<TankFreeCtrl>();
        // No pack before a demo tank has been offered (TankFreeManager.MarkCurrentFreeTank).
        if (tankFree == null || Singleton<TankFreeManager>.Instance.GetMainDemoInfo() == null)
        {
            return;
        }
        isShowTodayGiftPackage = true;
        ES2.Save<bool>(true, "isShowTodayGiftPackage");
        tankFree.openBt.onClick.Invoke();
    }
}
