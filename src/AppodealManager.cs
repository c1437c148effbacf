using System;
using System.Collections;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Shows the interstitial after each run and the rewarded videos; also keeps whether the Game
/// Center sign-in succeeded.
/// </summary>
public class AppodealManager : MonoBehaviour, IVideoAdListener
{
	public static AppodealManager instance;

	public bool gamecenterLogin;

	private Action rewardAction;

	void Awake()
	{
		instance = this;
		Appodeal.initialize(Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
		Appodeal.setVideoCallbacks(this);
	}

	void Start()
	{
		Social.localUser.Authenticate(success => gamecenterLogin = success);
	}

	public void ShowAds()
	{
		Appodeal.show(Appodeal.INTERSTITIAL);
	}

	/// <summary>
	/// The reward runs once, when the video is reported finished.
	/// </summary>
	public IEnumerator ShowRewardedAdsNow(Action onReward)
	{
		rewardAction = onReward;
		Appodeal.show(Appodeal.REWARDED_VIDEO);
		yield return null;
	}

	public void onVideoLoaded()
	{
	}

	public void onVideoFailedToLoad()
	{
	}

	public void onVideoShown()
	{
	}

	public void onVideoFinished()
	{
		Action reward = rewardAction;
		rewardAction = null;
		if (reward != null)
			reward();
	}

	public void onVideoClosed()
	{
	}
}
