/*
 * Contract for the online account service: it creates or logs in users, and stores settings, game
 * saves, ratings, achievements, money and purchase records for the account. Initialize receives
 * the GameManager, and the LoginStatus, User and ReadyToPlay properties expose session state that
 * callers read. References are loaded against a local version number.
 */
using System.Collections.Generic;
using Controllers;
using Models;
using Network.Models;
using ThirdParty.JSON;

namespace Network
{
	public interface IApiService
	{
		string LocalUserData { get; set; }

		LoginRequestStatus LoginStatus { get; set; }

		ParseUser User { get; set; }

		bool ReadyToPlay { get; set; }

		void Initialize(GameManager gameManager);

		void CreateRandomUser();

		void SignUpAndLogin(string userName, string password);

		void LogIn(string userName, string password, string sesstionToken = "");

		void LogOut();

		void ChangeUserName(string userName);

		JSONObject GetSettings();

		void SendSettings(JSONObject jSonObj);

		void SaveGame(string saveData);

		string LoadSavedGame();

		void SaveRatings(Dictionary<RatingType, int> ratings, string deleteKey);

		void GetAllRatings();

		void SetAchievementsProgress(Dictionary<AchievementType, Achievement> achievements, string deleteKey);

		void GetAllAchievements();

		void UpdateMoney(int capsData);

		/// <summary>
		/// Money is sent as an int but read back as a string, so callers must parse it.
		/// </summary>
		string GetMoney();

		List<string> GetRealInAppPurchaseHistory();

		void WriteMoneyPurchase(string transactionId);

		void WriteItemsPurchases(string name);

		void SaveUserId(string id);

		void LoadReferences(int localRefVersion, GameManager gameManager);

		bool IsUserLoggedIn();

		void CreateDefaultUserModel(int banned = 0);

		string GenerateUserName();

		string GeneratePassword();
	}
}
