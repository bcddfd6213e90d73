/*
 * Shows Unity Ads interstitial and rewarded videos and freezes the game while one plays. Before
 * showing, the starting, gaming and ending flags on DataBus are copied into fields and cleared.
 * The ad's result callback copies them back. Interstitials are throttled against
 * DataBus.LastADPlayTime. A finished rewarded video runs the callback handed in by the caller.
 * Both show methods do nothing until Advertisement reports it is initialized and the placement is
 * ready.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Advertisements;

public class ADManager : MonoBehaviour
{
    /// <summary>
    /// Set when ShowVideo is requested and reused in VideoCallback, so the stored play time is the
    /// request time, not the time the ad ended.
    /// </summary>
    long timeNow;

    private bool starting;
    private bool gaming;
    private bool ending;

    CallbackFunction CBF;

    readonly string gameId = "YOUR_UNITY_ADS_GAME_ID";
    readonly string placementIdVideo = "video";
    readonly string placementIdRewardedVideo = "rewardedVideo";

    void Start()
    {
        Advertisement.Initialize(gameId);
    }

    public void ShowVideo()
    {
        timeNow = DataBus.Instance.GetTime();

        // Example: LastADPlayTime 100000 and GetTime 150000 gives 50000, below 90000, so no
        // interstitial is shown.
        if (timeNow - DataBus.Instance.LastADPlayTime < 90 * 1000)
            return;

        // Flags are frozen only while an ad shows, and must be saved before StopGameStatus clears
        // them, or RestoreGameStatus would put back all false.
        if (Advertisement.isInitialized && Advertisement.IsReady(placementIdVideo))
        {
            RecordGameStatus();
            StopGameStatus();
            var options = new ShowOptions { resultCallback = VideoCallback };
            Advertisement.Show(placementIdVideo, options);
        }
    }

    public void ShowRewardedVideo(CallbackFunction cbf)
    {
        // Stored before the readiness check; if the ad is not ready, this callback is never
        // invoked and the game state is left untouched.
        CBF = cbf;

        if (Advertisement.isInitialized && Advertisement.IsReady(placementIdRewardedVideo))
        {
            RecordGameStatus();
            StopGameStatus();
            var options = new ShowOptions { resultCallback = RewardedVideoCallback };
            Advertisement.Show(placementIdRewardedVideo, options);
        }
    }

    void VideoCallback(ShowResult result)
    {

        // Restoring comes first so that anything the result handling triggers sees the real game
        // state again.
        RestoreGameStatus();

        switch (result)
        {
            case ShowResult.Finished:
                DataBus.Instance.LastADPlayTime = timeNow;
                break;
            // A skipped ad still starts the throttle window; a failed one does not, so the next
            // ShowVideo may try again at once.
            case ShowResult.Skipped:
                DataBus.Instance.LastADPlayTime = timeNow;
                break;
            case ShowResult.Failed:
                break;
        }
    }

    void RewardedVideoCallback(ShowResult result)
    {

        // Must come before CBF.Invoke, because the callback (such as Ctrl.ContinueGame) sets
        // gaming and ending itself and a later restore would overwrite that.
        RestoreGameStatus();

        switch (result)
        {
            // Only a finished view grants the reward, and it also restarts the interstitial
            // throttle window from the current time.
            case ShowResult.Finished:
                CBF.Invoke();
                DataBus.Instance.LastADPlayTime = DataBus.Instance.GetTime();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    void RecordGameStatus()
    {
        starting = DataBus.Instance.starting;
        gaming = DataBus.Instance.gaming;
        ending = DataBus.Instance.ending;
    }

    void RestoreGameStatus()
    {
        DataBus.Instance.starting = starting;
        DataBus.Instance.gaming = gaming;
        DataBus.Instance.ending = ending;
    }

    void StopGameStatus()
    {
        DataBus.Instance.starting = DataBus.Instance.gaming = DataBus.Instance.ending = false;
    }

}
