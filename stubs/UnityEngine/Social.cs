// Stand-in for the Unity engine: the Game Center sign-in, which answers signed in, and its
// leaderboard view, which is a log line naming the board.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser = new LocalUser();

		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				callback(true);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public enum TimeScope
	{
		Today,
		Week,
		AllTime,
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope)
		{
			Host.Log("leaderboard: " + leaderboardID + " " + timeScope);
		}
	}
}
