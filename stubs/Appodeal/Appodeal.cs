// Stand-in for the Appodeal ad SDK: an interstitial is a log line, and a rewarded video tells the
// registered listener that it was shown, finished and closed.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int INTERSTITIAL = 3;
		public const int REWARDED_VIDEO = 128;

		static IVideoAdListener videoListener;

		public static void initialize(int adTypes)
		{
			Host.Log("ads: initialized");
		}

		public static void setVideoCallbacks(IVideoAdListener listener)
		{
			videoListener = listener;
		}

		public static bool show(int adTypes)
		{
			if (adTypes == REWARDED_VIDEO)
			{
				Host.Log("ads: rewarded video");
				if (videoListener != null)
				{
					videoListener.onVideoShown();
					videoListener.onVideoFinished();
					videoListener.onVideoClosed();
				}
			}
			else
				Host.Log("ads: interstitial");
			return true;
		}
	}
}
