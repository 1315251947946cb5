/*
 * Stands in for the native plugins' game services (VoxelBusters.NativePlugins.GameServices): always
 * available; signing in gives a local player; reported scores and achievement progress are kept in
 * a file in the data folder (Application.persistentDataPath), as the service keeps them for the
 * player across starts, printed by the achievements and leaderboard views
 * (`[achievements] id: progress%`, `[leaderboard] id: score` on Console.Out), and LoadAchievements
 * answers from them for every achievement in NPSettings.GameServices.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class User
	{
		public string Name { get; protected set; }
	}

	public class LocalUser : User
	{
		public bool IsAuthenticated { get; private set; }

		public void Authenticate(Action<bool, string> onCompletion)
		{
			IsAuthenticated = true;
			Name = "Player";
			onCompletion?.Invoke(true, null);
		}
	}

	public class Achievement
	{
		public string GlobalIdentifier { get; set; }
		public double PercentageCompleted { get; set; }
		public bool Completed { get { return PercentageCompleted >= 100; } }
	}

	public class GameServices
	{
		const string NotSignedIn = "The local player is not signed in.";

		// What the service holds for the player: achievement progress and best scores by ID.
		class Record
		{
			public Dictionary<string, double> Progress { get; set; } = new Dictionary<string, double>();
			public Dictionary<string, long> Scores { get; set; } = new Dictionary<string, long>();
		}

		static string RecordFile { get { return Path.Combine(Application.persistentDataPath, "gameservices.json"); } }

		static Record Load()
		{
			return File.Exists(RecordFile) ? JsonSerializer.Deserialize<Record>(File.ReadAllText(RecordFile)) : new Record();
		}

		static void Save(Record record)
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(RecordFile, JsonSerializer.Serialize(record));
		}

		public LocalUser LocalUser { get; } = new LocalUser();

		public bool IsAvailable() { return true; }

		public void ReportProgressWithGlobalID(string globalID, double percentage, Action<bool, string> onCompletion)
		{
			if (LocalUser.IsAuthenticated)
			{
				Record record = Load();
				record.Progress[globalID] = Math.Max(percentage, Get(record.Progress, globalID));
				Save(record);
			}
			onCompletion?.Invoke(LocalUser.IsAuthenticated, LocalUser.IsAuthenticated ? null : NotSignedIn);
		}

		public void ReportScoreWithGlobalID(string globalID, long score, Action<bool, string> onCompletion)
		{
			if (LocalUser.IsAuthenticated)
			{
				Record record = Load();
				record.Scores[globalID] = Math.Max(score, Get(record.Scores, globalID));
				Save(record);
			}
			onCompletion?.Invoke(LocalUser.IsAuthenticated, LocalUser.IsAuthenticated ? null : NotSignedIn);
		}

		public void LoadAchievements(Action<Achievement[], string> onCompletion)
		{
			if (!LocalUser.IsAuthenticated)
			{
				onCompletion?.Invoke(null, NotSignedIn);
				return;
			}
			Dictionary<string, double> progress = Load().Progress;
			var achievements = NPSettings.GameServices.AchievementIDs.Union(progress.Keys)
				.Select(id => new Achievement { GlobalIdentifier = id, PercentageCompleted = Get(progress, id) });
			onCompletion?.Invoke(achievements.ToArray(), null);
		}

		public void ShowAchievementsUI(Action<string> onCompletion)
		{
			if (LocalUser.IsAuthenticated)
			{
				Dictionary<string, double> progress = Load().Progress;
				foreach (string id in NPSettings.GameServices.AchievementIDs.Union(progress.Keys))
					Console.Out.WriteLine("[achievements] " + id + ": " + Get(progress, id).ToString(CultureInfo.InvariantCulture) + "%");
			}
			onCompletion?.Invoke(LocalUser.IsAuthenticated ? null : NotSignedIn);
		}

		public void ShowLeaderboardUIWithGlobalID(string globalID, eLeaderboardTimeScope timeScope, Action<string> onCompletion)
		{
			if (LocalUser.IsAuthenticated)
			{
				long score;
				Console.Out.WriteLine("[leaderboard] " + globalID + ": " + (Load().Scores.TryGetValue(globalID, out score) ? score.ToString() : "-"));
			}
			onCompletion?.Invoke(LocalUser.IsAuthenticated ? null : NotSignedIn);
		}

		static T Get<T>(Dictionary<string, T> values, string id)
		{
			T value;
			values.TryGetValue(id, out value);
			return value;
		}
	}
}
