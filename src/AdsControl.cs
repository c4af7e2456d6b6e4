using UnityEngine;

public class AdsControl : Singleton<AdsControl> {
	AdsControl ()
	{
	}

	// Set once this game's revive offer is used; GameController clears it at each start.
	public bool hasShowVideoAds;

	protected override void Awake ()
	{
		base.Awake ();
		
		DontDestroyOnLoad (gameObject);
	}

	public void ShowBannerAds ()
	{
		AdNetwork.ShowBanner ();
	}

	public void showAds ()
	{
		AdNetwork.ShowInterstitial ();
	}
	
	/// <summary>
	/// A yes uses the offer, so declining it does not bring it back on the next frame.
	/// </summary>
	public bool GetRewardAvailable ()
	{
		if (hasShowVideoAds || !AdNetwork.IsRewardedVideoReady ()) {
			return false;
		}
		
		hasShowVideoAds = true;
		return true;
	}

	public void ShowRewardVideo ()
	{
		AdNetwork.ShowRewardedVideo (RewardVideoFinished);
	}

	void RewardVideoFinished ()
	{
		if (Player.Instance != null) {
			Player.Instance.SetRelifeState ();
			UIManager.Instance.CloseAdsTip ();
		}
	}
}
