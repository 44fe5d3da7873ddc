// Stands in for the Google Play Games plugin (GooglePlayGames): sign-in, achievements and leaderboard, kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// Set by the host or a test: sign-in fails while it is true.
		public static bool signInFails = false;

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		// Reported progress by achievement id.
		public Dictionary<string, double> achievements = new Dictionary<string, double>();

		readonly LocalUser user = new LocalUser();

		public ILocalUser localUser { get { return user; } }

		// Social calls go to Play Games from now on.
		public static void Activate()
		{
			Social.Active = Instance;
		}

		public void SignOut()
		{
			user.authenticated = false;
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements[achievementID] = progress;
			callback(true);
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("Play Games achievements: " + achievements.Count);
			foreach (KeyValuePair<string, double> a in achievements)
				Debug.Log("  " + a.Key + " " + a.Value + "%");
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Play Games leaderboard");
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = !signInFails;
				Debug.Log(authenticated ? "Play Games: signed in" : "Play Games: sign-in failed");
				callback(authenticated);
			}
		}
	}

	// A player's profile; Multiplayer.Player only builds it.
	public class PlayGamesUserProfile
	{
		public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	// Successes are positive, failures negative (CommonTypesUtil.StatusIsSuccess).
	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2,
		InternalError = -1,
		NotAuthorized = -2,
		Timeout = -3
	}
}
