// Stands in for Unity's social API (UnityEngine.Social, UnityEngine.SocialPlatforms, and
// UnityEngine.SocialPlatforms.GameCenter). Sign-in services are not rebuilt: the active platform's user is signed
// out, Authenticate reports failure, ReportProgress reports failure, LoadAchievements gives no achievement and no
// achievements UI or banner shows.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}

	// The default platform of a desktop player: no service behind it.
	public class Local : ISocialPlatform
	{
		private readonly LocalUser _localUser = new LocalUser();

		public ILocalUser localUser
		{
			get { return _localUser; }
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			callback?.Invoke(false);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback?.Invoke(new IAchievement[0]);
		}

		public void ShowAchievementsUI()
		{
		}
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class LocalUser : ILocalUser
	{
		public bool authenticated { get; }

		// There is no sign-in service to reach: signing in fails.
		public void Authenticate(Action<bool> callback)
		{
			callback?.Invoke(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public static class GameCenterPlatform
	{
		// Game Center is not rebuilt: there is no banner to show.
		public static void ShowDefaultAchievementCompletionBanner(bool value)
		{
		}
	}
}
