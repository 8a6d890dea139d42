// Stand-in for Unity's Social API: nobody is signed in, leaderboards are only named.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile { }

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ILeaderboard
	{
		string id { get; set; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social: no account to sign in to");
				if (callback != null) callback(false);
			}
		}

		class Leaderboard : ILeaderboard
		{
			public string id { get; set; }
		}

		static readonly ILocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }
		public static ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
		/// <summary>
		/// Only logs a line here, where Unity asks the active social platform to show its
		/// leaderboard UI.
		/// </summary>
		public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard UI requested, no social platform"); }
	}
}
