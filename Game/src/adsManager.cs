using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Shows the rewarded video. adsResult becomes 9 when a video was watched to the end.
/// </summary>
[System.Serializable]
public class adsManager : MonoBehaviour {
	
	public int adsResult;
	public bool adsReady;
	public bool moviePlaying;
	
	public virtual void  Update () {
		adsReady = Advertisement.IsReady("rewardedVideo");
	}
	
	public virtual void  ShowRewardedAd () {
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleShowResult;
		moviePlaying = true;
		Advertisement.Show("rewardedVideo", options);
	}
	
	private void HandleShowResult (ShowResult result) {
		moviePlaying = false;
		if(result == ShowResult.Finished) adsResult = 9;
	}
	
	public virtual void  resetAdsResult () {
		adsResult = 0;
	}
}
