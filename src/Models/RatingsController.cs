/*
 * Tracks seven player counters as leaderboard scores, keeps them between sessions in encrypted
 * PlayerPrefs, and sends them to the network service and to Google Play Games. SaveLocalRatings
 * snapshots the player's counters through GetSerializedJson into CurrentRatingsString and stores
 * that text encrypted under one PlayerPrefs key. On a later Init, if that key exists and the user
 * is logged in, the text is decrypted back into CurrentRatingsString and parsed by
 * DeserializeRatingsToDict. The resulting map then goes to the network service and, value by
 * value, to the leaderboards. Init must run before UpdateRating, because the id map it reads is
 * not built until then.
 */
using System.Collections.Generic;
using WorkWithFiles;
using Controllers;
using UnityEngine;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using ThirdParty.JSON;
using Models.SaveModels;

namespace Models
{
	/// <summary>
	/// рейтинги:
	///  0) проиграно дней;
	///  1) лучший охотник;
	///  2) лучший шахтер;
	///  3) лучший ходок;
	///  4) владелец небоскреба;
	///  5) лучшая ферма;
	///  6) лучший водитель.
	/// </summary>
	public class RatingsController : MonoBehaviour
	{
		/// <summary>
		/// Ratings as JSON text. Both Deserialize methods and SendParsePlayerRatings treat null or
		/// empty here as no stored ratings.
		/// </summary>
		public string CurrentRatingsString{ get; set; }

		private GameManager _gameManager;

		/// <summary>
		/// PlayerPrefs key for the encrypted snapshot. The same string is also passed to
		/// NetworkService.SaveRatings.
		/// </summary>
		private const string NOT_UPLOADED_RATINGS = "NotUploadedRatings";

		/// <summary>
		/// RatingType to Android leaderboard id, filled in Init and read by UpdateRating.
		/// </summary>
		private Dictionary<RatingType, string> _typeToIDictionary;

		private Dictionary<RatingType, string> _typeToIDictionaryIos;

		#region Ids

        // Android
	    public string DaysOnTheIsland = "<leaderboard-id-days-on-the-island>";
        public string BestHunter = "<leaderboard-id-best-hunter>";
        public string BestMiner = "<leaderboard-id-best-miner>";
        public string BestWalker = "<leaderboard-id-best-walker>";
        public string SkyscraperOwner = "<leaderboard-id-skyscraper-owner>";
        public string BestFarmer = "<leaderboard-id-best-farmer>";
        public string BestDriver = "<leaderboard-id-best-driver>";

		//IOS
        public string DaysOnTheIslandIos = "days_on_the_island";
        public string BestHunterIos = "best_hunter";
        public string BestMinerIos = "best_miner";
        public string BestWalkerIos = "best_walker";
        public string SkyscraperOwnerIos = "skyscraper_owner";
        public string BestFarmerIos = "best_farmer";
        public string BestDriverIos = "best_driver";

		#endregion

        /// <summary>
        /// Private and never set to false in this class, so in practice only the authentication
        /// check decides whether ShowUI and Increment act.
        /// </summary>
        private bool _enableRatings = true;

		public void Init(GameManager gameManager)
		{
		    _gameManager = gameManager;

            _typeToIDictionary = new Dictionary<RatingType, string>();
            // The maps copy the public id fields at Init time, so changes to those fields after
            // Init do not reach UpdateRating.
            _typeToIDictionary[RatingType.DaysOnTheIsland] = DaysOnTheIsland;
            _typeToIDictionary[RatingType.BestHunter] = BestHunter;
            _typeToIDictionary[RatingType.BestMiner] = BestMiner;
            _typeToIDictionary[RatingType.BestWalker] = BestWalker;
            _typeToIDictionary[RatingType.SkyscraperOwner] = SkyscraperOwner;
            _typeToIDictionary[RatingType.BestFarmer] = BestFarmer;
            _typeToIDictionary[RatingType.BestDriver] = BestDriver;

            _typeToIDictionaryIos = new Dictionary<RatingType, string>();
		    _typeToIDictionaryIos[RatingType.DaysOnTheIsland] = DaysOnTheIslandIos;
            _typeToIDictionaryIos[RatingType.BestHunter] = BestHunterIos;
            _typeToIDictionaryIos[RatingType.BestMiner] = BestMinerIos;
            _typeToIDictionaryIos[RatingType.BestWalker] = BestWalkerIos;
            _typeToIDictionaryIos[RatingType.SkyscraperOwner] = SkyscraperOwnerIos;
            _typeToIDictionaryIos[RatingType.BestFarmer] = BestFarmerIos;
            _typeToIDictionaryIos[RatingType.BestDriver] = BestDriverIos;

            Debug.Log("PlayerPrefs.HasKey(NOT_UPLOADED_RATINGS) " + PlayerPrefs.HasKey(NOT_UPLOADED_RATINGS));

		    // Restores only when a saved snapshot exists and the user is logged in. Otherwise the
		    // stored key stays in place for a later Init.
		    if (PlayerPrefs.HasKey(NOT_UPLOADED_RATINGS) && _gameManager.NetworkService.User.IsLoggedIn)
		    {
                var encyptedRatings = PlayerPrefs.GetString(NOT_UPLOADED_RATINGS);
		        // Must use the same key as SaveLocalRatings, or the decrypted text will not parse
		        // as the JSON that was saved.
		        CurrentRatingsString = AES.Decrypt(encyptedRatings, "<ratings-encryption-key>");

				Debug.Log("RATINGS FROM LOCAL" + CurrentRatingsString);

                // Must come after the assignment above, because DeserializeRatingsToDict reads
                // CurrentRatingsString rather than taking a parameter.
                var notUploadedRatings = DeserializeRatingsToDict();

                // отправляем на парс и на сервис игры
                SendParsePlayerRatings(notUploadedRatings);
                // Each stored total is reported as a score. Increment drops all of them if the
                // social user is not authenticated.
                SendSocialPlayerRatings(notUploadedRatings);

            }
		}
			
		/// <summary>
		/// Сериализация json для сохранения рейтингов
		/// </summary>
		/// <returns>json</returns>
		public JSONObject GetSerializedJson()
        {
            var playerSaveModel = _gameManager.DataManager.SaveLoadManager.GameWorldModel.PlayerSaveModel;

            var cycle = _gameManager.DataManager.CommonParameters.CommonGameCycleTime;
            // Whole days played: the remainder is removed before dividing. For example, 250
            // seconds with a 100-second cycle gives (250 - 50) / 100 = 2.
            var days = Mathf.FloorToInt((playerSaveModel.TotalSecondsPlayed - playerSaveModel.TotalSecondsPlayed % cycle) / cycle);

			PlayerViewController player = _gameManager.LevelManager.Player;

            var json = new JSONObject();

            json.AddField(RatingType.DaysOnTheIsland.ToString(), days);
            json.AddField(RatingType.BestHunter.ToString(), player.PlayerHunted);
            json.AddField(RatingType.BestMiner.ToString(), player.PlayerMined);
            // Distances are floored so every field is written as an integer, which matches the
            // GetIntField reads on load.
            json.AddField(RatingType.BestWalker.ToString(), Mathf.FloorToInt(player.PlayerWalked));
            json.AddField(RatingType.SkyscraperOwner.ToString(), player.PlayerBuilded);
            json.AddField(RatingType.BestFarmer.ToString(), player.PlayerFarmed);
            json.AddField(RatingType.BestDriver.ToString(), Mathf.FloorToInt(player.PlayerDrived));

            return json;
        }

        /// <summary>
        /// Returns all seven types when CurrentRatingsString is non-empty, and an empty map
        /// otherwise, so callers may get no entries at all.
        /// </summary>
        public Dictionary<RatingType, int> DeserializeRatingsToDict()
        {
            var dict = new Dictionary<RatingType, int>();

            if (!string.IsNullOrEmpty(CurrentRatingsString))
            {
                Debug.Log("DeserializeRatingsToDict(): " + CurrentRatingsString);

                var localRatings = new JSONObject(CurrentRatingsString);
                dict.Add(RatingType.DaysOnTheIsland, MyJsonHelper.GetIntField(localRatings, RatingType.DaysOnTheIsland.ToString()));
                dict.Add(RatingType.BestHunter, MyJsonHelper.GetIntField(localRatings, RatingType.BestHunter.ToString()));
                dict.Add(RatingType.BestMiner, MyJsonHelper.GetIntField(localRatings, RatingType.BestMiner.ToString()));
                dict.Add(RatingType.BestWalker, MyJsonHelper.GetIntField(localRatings, RatingType.BestWalker.ToString()));
                dict.Add(RatingType.SkyscraperOwner, MyJsonHelper.GetIntField(localRatings, RatingType.SkyscraperOwner.ToString()));
                dict.Add(RatingType.BestFarmer, MyJsonHelper.GetIntField(localRatings, RatingType.BestFarmer.ToString()));
                dict.Add(RatingType.BestDriver, MyJsonHelper.GetIntField(localRatings, RatingType.BestDriver.ToString()));
            }
            else
            {
                Debug.Log("DeserializeRatingsToDict(): is EMPTY");
            }

            return dict;
        }

		/// <summary>
		/// DaysOnTheIsland is not copied back, because GetSerializedJson recomputes it from
		/// TotalSecondsPlayed.
		/// </summary>
		public void DeserializeRatingsToModel()
		{
            var player = _gameManager.LevelManager.Player;

            if (!string.IsNullOrEmpty(CurrentRatingsString))
            {
                Debug.Log("DeserializeRatingsToModel(): " + CurrentRatingsString);

                var localRatings = new JSONObject(CurrentRatingsString);
                player.PlayerHunted = MyJsonHelper.GetIntField(localRatings, RatingType.BestHunter.ToString());
                player.PlayerMined = MyJsonHelper.GetIntField(localRatings, RatingType.BestMiner.ToString());
                player.PlayerWalked = MyJsonHelper.GetIntField(localRatings, RatingType.BestWalker.ToString());
                player.PlayerBuilded = MyJsonHelper.GetIntField(localRatings, RatingType.SkyscraperOwner.ToString());
                player.PlayerFarmed = MyJsonHelper.GetIntField(localRatings, RatingType.BestFarmer.ToString());
                player.PlayerDrived = MyJsonHelper.GetIntField(localRatings, RatingType.BestDriver.ToString());
            }
            else
            {
                Debug.Log("DeserializeRatingsToModel(): is EMPTY");
                // With no stored text, every counter restarts at zero.
                player.PlayerHunted = 0;
                player.PlayerMined = 0;
                player.PlayerWalked = 0;
                player.PlayerBuilded = 0;
                player.PlayerFarmed = 0;
                player.PlayerDrived = 0;
            }
		}

		#region Backup/Restore

		public void SaveLocalRatings()
		{
            var sr = _gameManager.DataManager.SocialManager.RatingsController.GetSerializedJson();
            CurrentRatingsString = sr.ToString();

            Debug.Log("SaveLocalRatings : " + CurrentRatingsString);

			// Written encrypted and flushed at once with PlayerPrefs.Save, so the snapshot
			// persists even if the app does not quit normally.
			PlayerPrefs.SetString(NOT_UPLOADED_RATINGS, AES.Encrypt(CurrentRatingsString, "<ratings-encryption-key>"));
			PlayerPrefs.Save();
		}

		private void SendSocialPlayerRatings(Dictionary<RatingType, int> ratings)
		{
            Debug.Log("SendSocialPlayerRatings()");

            foreach (var rating in ratings)
            {
                UpdateRating(rating.Key, rating.Value);
            }
		}

		private void SendParsePlayerRatings(Dictionary<RatingType, int> ratings)
		{
			// The map is sent only when the text it came from is non-empty.
			if (!string.IsNullOrEmpty(CurrentRatingsString))
			{
                Debug.Log("SendParsePlayerRatings() " + CurrentRatingsString);

				_gameManager.NetworkService.SaveRatings(ratings, NOT_UPLOADED_RATINGS);
			}
			else
			{
                Debug.Log("SendParsePlayerRatings() is EMPTY");
			}
		}

		#endregion

		#region Login / Show UI

		public void ShowUI()
		{
			if (!Social.localUser.authenticated || !_enableRatings)
			{
				return;
			}
            // Casts the active social platform to PlayGamesPlatform to reach its leaderboard
            // screen.
            GooglePlayGames.PlayGamesPlatform platform = (GooglePlayGames.PlayGamesPlatform)Social.Active;
			
			platform.ShowLeaderboardUI();
		}

		#endregion

		/// <summary>
		/// Looks up the Android id for the type and reports score, which defaults to 1. A type
		/// absent from the map throws KeyNotFoundException.
		/// </summary>
		public void UpdateRating(RatingType ratingType, int score = 1)
		{
			Increment(_typeToIDictionary [ratingType], score);
		}

		private void Increment(string ratingId, int score = 1)
		{
			if (!Social.localUser.authenticated || !_enableRatings)
			{
				return;
			}

			// ReportScore submits score as the leaderboard value, and the success flag given to
			// the callback is ignored.
			GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, ratingId, (bool success) => {});
		}
	}
}
