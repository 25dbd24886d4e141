/*
 * The player's account on the Parse backend: log-in name and password, the session, and the fields kept with
 * the account (settings, save, money, purchase records). IsDirty marks fields changed since the last upload.
 * The same JSON, with the password, is kept on the device as the local user data.
 */
using System.Collections.Generic;
using ThirdParty.JSON;
using WorkWithFiles;

namespace Network.Models
{
	public class ParseUser
	{
		public string ObjectId;
		public string SessionToken;
		public string UserName;
		public string Password;
		public bool IsLoggedIn;
		public bool IsDirty;
		public JSONObject Settings;
		public string SaveData;
		public int LastTransactionId;
		public List<string> RealInAppAnalytics = new List<string>();
		public int BoughtItemsAfterInApp;
		public int Banned;
		public string GooglePlayId;

		private string _money;

		// AES-строка с балансом; любое изменение денег нужно сохранить.
		public string Money
		{
			get { return _money; }
			set
			{
				_money = value;
				IsDirty = true;
			}
		}

		public ParseUser()
		{
		}

		public ParseUser(string json)
		{
			var user = new JSONObject(json);
			ObjectId = MyJsonHelper.GetStringField(user, "objectId", null);
			UserName = MyJsonHelper.GetStringField(user, "username", null);
			Password = MyJsonHelper.GetStringField(user, "password", null);
			Settings = user.HasField("Settings") && !user["Settings"].IsNull ? user["Settings"] : null;
			SaveData = MyJsonHelper.GetStringField(user, "SaveData", null);
			_money = MyJsonHelper.GetStringField(user, "Money", null);
			LastTransactionId = MyJsonHelper.GetIntField(user, "LastTransactionId");
			RealInAppAnalytics = MyJsonHelper.GetListStringField(user, "RealInAppAnalytics");
			BoughtItemsAfterInApp = MyJsonHelper.GetIntField(user, "BoughtItemsAfterInApp");
			Banned = MyJsonHelper.GetIntField(user, "banned");
			GooglePlayId = MyJsonHelper.GetStringField(user, "googlePlayId", null);
		}

		// Поля аккаунта, которые хранятся на сервере.
		public JSONObject GetFields()
		{
			var user = new JSONObject();
			user.AddField("username", UserName);
			user.AddField("Settings", Settings);
			user.AddField("SaveData", SaveData);
			user.AddField("Money", Money);
			user.AddField("LastTransactionId", LastTransactionId);
			MyJsonHelper.AddListString(user, RealInAppAnalytics, "RealInAppAnalytics");
			user.AddField("BoughtItemsAfterInApp", BoughtItemsAfterInApp);
			user.AddField("banned", Banned);
			user.AddField("googlePlayId", GooglePlayId);
			return user;
		}

		public string ToJson()
		{
			var user = GetFields();
			user.AddField("objectId", ObjectId);
			user.AddField("password", Password);
			return user.ToString();
		}
	}
}
