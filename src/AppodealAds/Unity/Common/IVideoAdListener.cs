/*
 * Callbacks a listener implements for video load, failure, display, finish and close.
 */
using UnityEngine;

namespace AppodealAds.Unity.Common {
	public interface IVideoAdListener {

		void onVideoLoaded ();

		void onVideoFailedToLoad ();

		void onVideoShown ();

		void onVideoFinished ();

		void onVideoClosed ();
	}
}
