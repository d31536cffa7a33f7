/// <summary>
/// Pacing of interstitials as HwAdsCtrl is given it: the delay before the first one, the delay
/// between two, and the most rounds between two.
/// </summary>
public class InterstitialAdDisplayConditions
{
    public int delayInSecondsBeforeFirstInterstitialAd;
    public int delayInSecondsBetweenInterstitialAds;
    public int maxGamesBetweenInterstitialAds;

    public InterstitialAdDisplayConditions(int delayInSecondsBeforeFirstInterstitialAd, int delayInSecondsBetweenInterstitialAds, int maxGamesBetweenInterstitialAds)
    {
        this.delayInSecondsBeforeFirstInterstitialAd = delayInSecondsBeforeFirstInterstitialAd;
        this.delayInSecondsBetweenInterstitialAds = delayInSecondsBetweenInterstitialAds;
        this.maxGamesBetweenInterstitialAds = maxGamesBetweenInterstitialAds;
    }

    public void GamePlayed()
    {
    }
}
