using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video ads for the daily gift's double (menu scene) and the win panel's double (game
/// scene); only an ad watched to the end pays out.
/// </summary>
public class AdsController : MonoBehaviour
{
    private const string REWARDED_VIDEO_PLACEMENT = "rewardedVideo";

    public bool isGiftAdLoaded;
    public bool isDoubleCoinsLoaded;

    public DailyGiftController dailyGiftController;
    public LevelWinDoubleCoinsController levelWinDoubleCoinsController;

    public void RequestDailyVideo()
    {
        isGiftAdLoaded = Advertisement.IsReady(REWARDED_VIDEO_PLACEMENT);
    }

    public void ShowDaiyVideoAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleDailyVideoResult;
        Advertisement.Show(REWARDED_VIDEO_PLACEMENT, options);
    }

    public void RequestRewardedVideoAd()
    {
        isDoubleCoinsLoaded = Advertisement.IsReady(REWARDED_VIDEO_PLACEMENT);
    }

    public void ShowRewardedVideoAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleRewardedVideoResult;
        Advertisement.Show(REWARDED_VIDEO_PLACEMENT, options);
    }

    private void HandleDailyVideoResult(ShowResult result)
    {
        // Skipped or failed ads leave the gift as it is.
        if (result == ShowResult.Finished)
        {
            dailyGiftController.DoubleCoins();
        }
    }

    private void HandleRewardedVideoResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            levelWinDoubleCoinsController.ShowDoubleCoinsCeleb();
        }
    }
}
