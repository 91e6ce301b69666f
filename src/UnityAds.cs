/*
 * Plays the rewardedVideo ad placement when it is ready and rewards the player through the game
 * controller only if the ad was watched to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {
    public GameController gameController;

    public void ShowRewardedAd() {
        // If the placement is not ready the call does nothing and no callback is made.
        if (Advertisement.IsReady("rewardedVideo")) {
            ShowOptions options = new ShowOptions {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleShowResult(ShowResult result) {
        if (result == ShowResult.Finished) {
            Debug.Log("The ad was successfully shown.");
            gameController.RewardUser();
        } else if (result == ShowResult.Skipped) {
            Debug.Log("The ad was skipped before reaching the end.");
        } else if (result == ShowResult.Failed) {
            Debug.LogError("The ad failed to be shown.");
        }
    }
}
