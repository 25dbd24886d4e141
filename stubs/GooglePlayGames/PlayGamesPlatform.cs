// Stand-in for the Google Play Games plug-in (PlayGamesPlatform): signs in a local player named after the machine's user, keeps the best score per leaderboard and achievement progress in files under Application.persistentDataPath/playgames/, and "shows" the leaderboard and achievement screens by logging what is recorded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		private static PlayGamesPlatform _instance;
		private readonly PlayGamesLocalUser _user = new PlayGamesLocalUser();

		public static PlayGamesPlatform Instance
		{
			get { return _instance ?? (_instance = new PlayGamesPlatform()); }
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return _user; }
		}

		public IRealTimeMultiplayerClient RealTime { get; } = new LocalRealTimeClient();

		public ISavedGameClient SavedGame { get; } = new LocalSavedGameClient();

		internal static string Folder
		{
			get { return Path.Combine(Application.persistentDataPath, "playgames"); }
		}

		/// <summary>
		/// Sign-in here always succeeds at once and ignores silent, whereas the real plug-in signs
		/// in through Google Play services and can fail or answer later.
		/// </summary>
		public void Authenticate(Action<bool> callback, bool silent)
		{
			_user.authenticated = true;
			Debug.Log("Play Games: signed in as " + _user.userName);
			if (callback != null)
			{
				callback(true);
			}
		}

		public void SignOut()
		{
			_user.authenticated = false;
			Debug.Log("Play Games: signed out");
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (_user.authenticated)
			{
				var scores = Load("scores.txt");
				string old;
				if (!scores.TryGetValue(board, out old) || long.Parse(old) < score)
				{
					scores[board] = score.ToString();
					Save("scores.txt", scores);
				}
			}
			if (callback != null)
			{
				callback(_user.authenticated);
			}
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Record(achievementID, old => Math.Max(old, progress), callback);
		}

		/// <summary>
		/// Steps are summed with no upper limit, whereas the real service stops an incremental
		/// achievement at its total step count.
		/// </summary>
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			Record(achievementID, old => old + steps, callback);
		}

		public void ShowLeaderboardUI()
		{
			Show("Leaderboards", Load("scores.txt"));
		}

		public void ShowAchievementsUI()
		{
			Show("Achievements", Load("achievements.txt"));
		}

		private void Record(string id, Func<double, double> change, Action<bool> callback)
		{
			if (_user.authenticated)
			{
				var achievements = Load("achievements.txt");
				string old;
				achievements[id] = change(achievements.TryGetValue(id, out old) ? double.Parse(old, CultureInfo.InvariantCulture) : 0).ToString("R", CultureInfo.InvariantCulture);
				Save("achievements.txt", achievements);
			}
			if (callback != null)
			{
				callback(_user.authenticated);
			}
		}

		private void Show(string title, Dictionary<string, string> records)
		{
			if (!_user.authenticated)
			{
				return;
			}
			Debug.Log("Play Games: " + title + " of " + _user.userName + " (" + records.Count + ")");
			foreach (var record in records)
			{
				Debug.Log("Play Games: " + record.Key + " = " + record.Value);
			}
		}

		private static Dictionary<string, string> Load(string file)
		{
			var records = new Dictionary<string, string>();
			var path = Path.Combine(Folder, file);
			if (File.Exists(path))
			{
				foreach (var line in File.ReadAllLines(path))
				{
					var tab = line.IndexOf('\t');
					records[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
			}
			return records;
		}

		private static void Save(string file, Dictionary<string, string> records)
		{
			Directory.CreateDirectory(Folder);
			var lines = new List<string>();
			foreach (var record in records)
			{
				lines.Add(record.Key + "\t" + record.Value);
			}
			File.WriteAllLines(Path.Combine(Folder, file), lines);
		}

		private class PlayGamesLocalUser : ILocalUser
		{
			public bool authenticated { get; set; }

			public string id
			{
				get { return "local:" + Environment.UserName; }
			}

			public string userName
			{
				get { return Environment.UserName; }
			}

			public void Authenticate(Action<bool> callback)
			{
				Instance.Authenticate(callback, false);
			}
		}
	}
}
