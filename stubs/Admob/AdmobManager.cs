// Stand-in for AdmobManager, the ad service, which is not rebuilt: it shows no ads, and a reward video is loaded only by a test's own call.
using System;

public class AdmobManager {

	public static AdmobManager Instance = new AdmobManager();

	bool rewardLoaded;

	public void ShowInterstitial () {
	}

	public bool IsRewardLoaded () {
		return rewardLoaded;
	}

	// For tests only: no reward video is loaded otherwise.
	public void LoadRewardVideo () {
		rewardLoaded = true;
	}

	// A loaded video is used up and reports true at once; without one it reports false.
	public void ShowRewardVideo (Action<bool> onFinished) {
		bool shown = rewardLoaded;
		rewardLoaded = false;
		onFinished(shown);
	}
}
