// Stand-in for the sign-in, score and achievement service (GooglePlayGames, UnityEngine.Social,
// UnityEngine.SocialPlatforms). The service is not rebuilt: sign-in succeeds unless a test has
// set refuseSignIn, and scores and achievements are recorded per id while signed in. Its own
// screens are not rebuilt either: they print what was recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine {
	public static class Social {
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI() {
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI() {
			Active.ShowLeaderboardUI();
		}
	}
}

namespace GooglePlayGames.BasicApi {
}

namespace GooglePlayGames {
	/// <summary>The platform is its own local user: one player on one phone.</summary>
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser {
		/// <summary>Set by a test: the next sign-ins fail as if the player cancelled.</summary>
		public static bool refuseSignIn;

		public static PlayGamesPlatform Instance { get; private set; }

		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly HashSet<string> unlocked = new HashSet<string>();
		public readonly Dictionary<string, int> steps = new Dictionary<string, int>();

		public bool authenticated { get; private set; }
		public ILocalUser localUser => this;

		public static PlayGamesPlatform Activate() {
			Instance = new PlayGamesPlatform();
			UnityEngine.Social.Active = Instance;
			return Instance;
		}

		public void Authenticate(Action<bool> callback) {
			authenticated = !refuseSignIn;
			callback(authenticated);
		}

		public void SignOut() {
			authenticated = false;
		}

		public void ReportScore(long score, string board, Action<bool> callback) {
			if (authenticated) {
				scores[board] = score;
			}
			callback(authenticated);
		}

		public void UnlockAchievement(string id, Action<bool> callback) {
			if (authenticated) {
				unlocked.Add(id);
			}
			callback(authenticated);
		}

		public void IncrementAchievement(string id, int steps, Action<bool> callback) {
			if (authenticated) {
				this.steps[id] = this.steps.GetValueOrDefault(id) + steps;
			}
			callback(authenticated);
		}

		public void ShowAchievementsUI() {
			UnityEngine.Debug.Log("Achievements: " + string.Join(", ", unlocked.Concat(steps.Select(s => s.Key + " " + s.Value))));
		}

		public void ShowLeaderboardUI() {
			UnityEngine.Debug.Log("Leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));
		}
	}
}
