// Stands in for Unity's Social API and its UnityEngine.SocialPlatforms interfaces; the platform is set by a plug-in (Play Games).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
	}
}
