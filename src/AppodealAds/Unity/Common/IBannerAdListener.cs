/*
 * Callbacks a listener implements for banner load, failure, display and click.
 */
using UnityEngine;

namespace AppodealAds.Unity.Common {
	public interface IBannerAdListener {

		void onBannerLoaded ();

		void onBannerFailedToLoad ();

		void onBannerShown ();

		void onBannerClicked ();
	
	}
}
