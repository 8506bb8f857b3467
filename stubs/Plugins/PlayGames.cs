// Stands in for Google Play Games: signs in only the account named by PLAYGAMES_ACCOUNT (name from PLAYGAMES_NAME), refuses when unset; keeps reported achievements.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { Success = 0, SignInRequired = 4 }

	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }
		public static bool DebugLogEnabled;
		public readonly List<string> ReportedAchievements = new List<string>();
		readonly LocalUser _User = new LocalUser();

		/// <summary>
		/// The configuration is ignored.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			if(Instance == null) Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			if(Instance == null) Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return _User; } }

		public string GetUserEmail() { return _User.authenticated ? _User.Email : null; }

		public void GetUserEmail(Action<CommonStatusCodes, string> callback)
		{
			if(_User.authenticated) callback(CommonStatusCodes.Success, _User.Email);
			else callback(CommonStatusCodes.SignInRequired, null);
		}

		public string GetUserDisplayName() { return _User.authenticated ? _User.userName : null; }

		public void SignOut() { _User.Email = null; }

		/// <summary>
		/// The progress value is ignored: any call while signed in counts the achievement as
		/// reported, while Play Games unlocks only at 100.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if(_User.authenticated && !ReportedAchievements.Contains(achievementID)) ReportedAchievements.Add(achievementID);
			if(callback != null) callback(_User.authenticated);
		}

		/// <summary>
		/// Prints the reported ids instead of opening the achievements screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			Console.WriteLine("PlayGames: achievements [" + string.Join(", ", ReportedAchievements) + "]");
		}

		class LocalUser : ILocalUser
		{
			public string Email;
			public bool authenticated { get { return Email != null; } }
			public string userName
			{
				get
				{
					if(Email == null) return null;
					string name = Environment.GetEnvironmentVariable("PLAYGAMES_NAME");
					return string.IsNullOrEmpty(name) ? Email.Split('@')[0] : name;
				}
			}

			public void Authenticate(Action<bool> callback)
			{
				string account = Environment.GetEnvironmentVariable("PLAYGAMES_ACCOUNT");
				Email = string.IsNullOrEmpty(account) ? null : account;
				Console.WriteLine(Email != null ? "PlayGames: signed in " + Email : "PlayGames: sign-in refused (PLAYGAMES_ACCOUNT unset)");
				callback(Email != null);
			}
		}
	}
}
