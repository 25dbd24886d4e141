/*
 * Keeps the game's achievement table and its progress, and passes changes on to the social
 * platform. Init must run before any other member, since it creates the table the others read. It
 * then either restores progress from the encrypted PlayerPrefs copy and hands the whole table to
 * the network service, or asks the service for all achievements. Increment and Unlock change the
 * local entry and report to Play Games only while the user is signed in. SaveLocalAchievements
 * writes the same encrypted JSON that Init reads back.
 */
using System.Collections.Generic;
using Controllers;
using GooglePlayGames;
using Models;
using OceanIsHome;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace UI.SocialService
{
	/// <summary>
	/// Достижения: прогресс хранится локально (PlayerPrefs, AES), при запуске отправляется на Parse,
	/// шаги и открытия сразу уходят в Google Play Games.
	/// </summary>
	public class AchievementsController : MonoBehaviour
	{
		private const string NOT_UPLOADED_ACHIEVEMENTS = "NotUploadedAchievements";

		private const string ENCRYPTION_KEY = "<achievements-encryption-key>";

		private GameManager _gameManager;

		public Dictionary<AchievementType, Achievement> Achievements { get; private set; }

		public void Init(GameManager gameManager)
		{
			_gameManager = gameManager;

			// A new table is built on every call, so calling Init again drops any progress held in
			// memory until it is restored below.
			Achievements = new Dictionary<AchievementType, Achievement>();
			Add(AchievementType.Lumberjack, GPGSIDs.achievement_lumberjack);
			Add(AchievementType.Miner, GPGSIDs.achievement_miner);
			Add(AchievementType.BeginnerHunter, GPGSIDs.achievement_beginner_hunter);
			Add(AchievementType.Hunter, GPGSIDs.achievement_hunter);
			Add(AchievementType.ProfessionalHunter, GPGSIDs.achievement_professional_hunter);
			Add(AchievementType.Firemage, GPGSIDs.achievement_earner_fire);
			Add(AchievementType.Watermage, GPGSIDs.achievement_earner_water);
			Add(AchievementType.Workman, GPGSIDs.achievement_workman);
			Add(AchievementType.Bowman, GPGSIDs.achievement_bowman);
			Add(AchievementType.Richman, GPGSIDs.achievement_richman);
			Add(AchievementType.RabbitLover, GPGSIDs.achievement_rabbit_lover);

			if (PlayerPrefs.HasKey(NOT_UPLOADED_ACHIEVEMENTS))
			{
				// The key must match the one SaveLocalAchievements encrypts with; a stored string
				// that is not valid Base64 or fails decryption throws out of Init.
				var json = AES.Decrypt(PlayerPrefs.GetString(NOT_UPLOADED_ACHIEVEMENTS), ENCRYPTION_KEY);
				Debug.Log("ACHIEVEMENTS FROM LOCAL " + json);
				DeserializeAchievements(new JSONObject(json));

				// отправляем на парс
				_gameManager.NetworkService.SetAchievementsProgress(Achievements, NOT_UPLOADED_ACHIEVEMENTS);
			}
			else
			{
				_gameManager.NetworkService.GetAllAchievements();
			}
		}

		public void Increment(AchievementType type, int steps)
		{
			Achievement achievement;
			// A type that Init did not add is ignored, so only the eleven types registered above
			// count.
			if (!Achievements.TryGetValue(type, out achievement))
			{
				return;
			}

			// Local progress grows even when signed out, but the Play Games call below runs only
			// while signed in, and nothing in this class sends those steps there afterwards.
			achievement.Progress += steps;
			if (Social.localUser.authenticated)
			{
				PlayGamesPlatform.Instance.IncrementAchievement(achievement.Id, steps, (bool success) => {});
			}
		}

		public void Unlock(AchievementType type)
		{
			Achievement achievement;
			if (!Achievements.TryGetValue(type, out achievement))
			{
				return;
			}

			achievement.Unlocked = true;
			if (Social.localUser.authenticated)
			{
				// ReportProgress takes a percentage, so 100.0 marks the achievement fully
				// unlocked; the result callback is ignored.
				Social.ReportProgress(achievement.Id, 100.0, (bool success) => {});
			}
		}

		public void ShowUI()
		{
			if (!Social.localUser.authenticated)
			{
				return;
			}

			Social.ShowAchievementsUI();
		}

		#region Backup/Restore

		public void SaveLocalAchievements()
		{
			PlayerPrefs.SetString(NOT_UPLOADED_ACHIEVEMENTS, AES.Encrypt(GetSerializedJson().ToString(), ENCRYPTION_KEY));
			PlayerPrefs.Save();
		}

		public JSONObject GetSerializedJson()
		{
			var json = new JSONObject();
			foreach (var achievement in Achievements.Values)
			{
				// Each entry is keyed by its enum name, the same key DeserializeAchievements looks
				// up, so renaming an AchievementType member leaves its stored progress unread.
				json.AddField(achievement.Type.ToString(), achievement.GetSerializedJson());
			}

			return json;
		}

		public void DeserializeAchievements(JSONObject json)
		{
			foreach (var achievement in Achievements.Values)
			{
				// Types missing from the JSON keep the state they were given when Init built them.
				if (json.HasField(achievement.Type.ToString()))
				{
					achievement.Deserialize(json[achievement.Type.ToString()]);
				}
			}
		}

		#endregion

		private void Add(AchievementType type, string id)
		{
			// The indexer replaces an entry already held for the type instead of throwing as
			// Dictionary.Add would.
			Achievements[type] = new Achievement(type, id);
		}
	}
}
