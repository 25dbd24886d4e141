// Stand-in for the Google Play Games plug-in (saved games: ISavedGameClient, ISavedGameMetadata, SavedGameMetadataUpdate, SavedGameRequestStatus, ConflictResolutionStrategy): keeps each saved game of the signed-in player as a file, with its description and played time beside it, under Application.persistentDataPath/playgames/saves/.
using System;
using System.IO;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime
	}

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		string Description { get; }
		TimeSpan TotalTimePlayed { get; }
		DateTime LastModifiedTimestamp { get; }
	}

	public struct SavedGameMetadataUpdate
	{
		public string UpdatedDescription { get; private set; }
		public TimeSpan? UpdatedPlayedTime { get; private set; }

		public struct Builder
		{
			private SavedGameMetadataUpdate _update;

			public Builder WithUpdatedDescription(string description)
			{
				_update.UpdatedDescription = description;
				return this;
			}

			public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
			{
				_update.UpdatedPlayedTime = playedTime;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return _update;
			}
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}
}

namespace GooglePlayGames
{
	internal class LocalSavedGameClient : ISavedGameClient
	{
		private static string PathOf(string filename, string extension)
		{
			return Path.Combine(PlayGamesPlatform.Folder, "saves", filename + extension);
		}

		/// <summary>
		/// source and resolutionStrategy are ignored, since one local copy per name leaves no
		/// conflict to resolve; the name check is looser than the real plug-in's length and
		/// character rules.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!PlayGamesPlatform.Instance.localUser.authenticated)
			{
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			if (string.IsNullOrEmpty(filename) || filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				callback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			callback(SavedGameRequestStatus.Success, Metadata.Read(filename, true));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
		{
			if (metadata == null || !metadata.IsOpen)
			{
				callback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			var path = PathOf(metadata.Filename, ".bin");
			callback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (metadata == null || !metadata.IsOpen || data == null)
			{
				callback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			Directory.CreateDirectory(Path.Combine(PlayGamesPlatform.Folder, "saves"));
			File.WriteAllBytes(PathOf(metadata.Filename, ".bin"), data);
			var description = update.UpdatedDescription ?? metadata.Description;
			var played = update.UpdatedPlayedTime ?? metadata.TotalTimePlayed;
			File.WriteAllLines(PathOf(metadata.Filename, ".meta"), new[] { description, played.Ticks.ToString() });
			callback(SavedGameRequestStatus.Success, Metadata.Read(metadata.Filename, false));
		}

		private class Metadata : ISavedGameMetadata
		{
			public bool IsOpen { get; private set; }
			public string Filename { get; private set; }
			public string Description { get; private set; }
			public TimeSpan TotalTimePlayed { get; private set; }
			public DateTime LastModifiedTimestamp { get; private set; }

			public static Metadata Read(string filename, bool open)
			{
				var metadata = new Metadata { IsOpen = open, Filename = filename, Description = string.Empty };
				var path = PathOf(filename, ".meta");
				if (File.Exists(path))
				{
					var lines = File.ReadAllLines(path);
					metadata.Description = lines[0];
					metadata.TotalTimePlayed = TimeSpan.FromTicks(long.Parse(lines[1]));
					metadata.LastModifiedTimestamp = File.GetLastWriteTime(PathOf(filename, ".bin"));
				}
				return metadata;
			}
		}
	}
}
