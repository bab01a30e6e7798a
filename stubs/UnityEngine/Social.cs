// Stand-in for UnityEngine's Social: no sign-in service, so authentication fails and reports go nowhere.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		static readonly LocalUser user = new LocalUser();

		public static ILocalUser localUser => user;

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("Social: no service to show achievements");
		}

		public static void ShowLeaderboardUI()
		{
			Debug.Log("Social: no service to show leaderboards");
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated => false;

			public void Authenticate(Action<bool> callback)
			{
				callback?.Invoke(false);
			}
		}
	}
}
