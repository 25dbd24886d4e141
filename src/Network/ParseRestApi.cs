/*
 * The game's client of its Parse backend over REST (RestSharp): signs the account up and logs it in, keeps it
 * on the device as local user data, uploads the account's fields when they change (IsDirty), and stores
 * ratings, achievements and purchase records as objects of the backend's classes. Requests are answered before
 * they return, so the game's loop sees their results at once. Without the backend the game plays on the
 * local user data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Controllers;
using Controllers.GameReferences;
using Models;
using Network.Models;
using RestSharp;
using ThirdParty.JSON;
using UnityEngine;
using WorkWithFiles;

namespace Network
{
	/// <summary>
	/// Every request passes through Send, which blocks on RestClient.Execute and runs its callback
	/// before returning. Requests made for the user pass through WhenLoggedIn, which queues them
	/// while a log-in is running and drops them when no one is logged in. Changes to account fields
	/// only set IsDirty; Update later writes them to the device and uploads them.
	/// </summary>
	public class ParseRestApi : MonoBehaviour, IApiService
	{
		/// <summary>
		/// PlayerPrefs key that holds the JSON produced by ParseUser.ToJson.
		/// </summary>
		private const string LOCAL_USER_DATA = "LocalUserData";
		private const string APPLICATION_ID = "game";
		/// <summary>
		/// UpdateMoney and GetMoney pass the same key to AES, so money stored under one key value
		/// can be decrypted only with that same value.
		/// </summary>
		private const string MONEY_KEY = "YOUR_AES_KEY_16B";

		private GameManager _gameManager;
		private RestClient _client;
		/// <summary>
		/// True from StartLogIn until FinishLogIn. While it is set, WhenLoggedIn puts user requests
		/// into _afterLogIn instead of sending them.
		/// </summary>
		private bool _loggingIn;
		/// <summary>
		/// Keeps Update from starting a second upload before the first has been answered. Because
		/// Send is synchronous, the flag is set and cleared within one Update call.
		/// </summary>
		private bool _uploading;
		private readonly List<Action> _afterLogIn = new List<Action>();

		// Адрес сервера: переменная окружения GAME_SERVER_URL.
		public static string ServerUrl
		{
			// The variable is read on every access, but Initialize reads it once to build the
			// client. If the variable is unset, a local default is used.
			get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:5057/parse"; }
		}

		public string LocalUserData
		{
			// Returns an empty string when nothing has been stored yet.
			get { return PlayerPrefs.GetString(LOCAL_USER_DATA, string.Empty); }
			set
			{
				PlayerPrefs.SetString(LOCAL_USER_DATA, value);
				// Saving on every set writes the data to disk at once, not only when the app
				// exits.
				PlayerPrefs.Save();
			}
		}

		public LoginRequestStatus LoginStatus { get; set; }

		public ParseUser User { get; set; }

		/// <summary>
		/// FinishLogIn sets this whether the log-in succeeded or failed.
		/// </summary>
		public bool ReadyToPlay { get; set; }

		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;
			_client = new RestClient(ServerUrl);
			// The timeout is in milliseconds. Since Send waits for the answer, each call into this
			// class can block for up to five seconds per request.
			_client.Timeout = 5000;
			Debug.Log("Backend: " + ServerUrl);
		}

		#region Account

		public void CreateRandomUser()
		{
			// User must be set before SignUpAndLogin, because its callbacks write the session into
			// User.
			CreateDefaultUserModel();
			SignUpAndLogin(User.UserName, User.Password);
		}

		public void CreateDefaultUserModel(int banned = 0)
		{
			// Money is assigned through its property, which sets IsDirty, so the next Update
			// stores the new user on the device.
			User = new ParseUser
			{
				UserName = GenerateUserName(),
				Password = GeneratePassword(),
				Money = AES.Encrypt("0", MONEY_KEY),
				Banned = banned
			};
		}

		public string GenerateUserName()
		{
			// The name is player_ followed by the first 8 hex digits of a new GUID, for example
			// player_3f2a9c1b, so two users can get the same name.
			return "player_" + Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		public string GeneratePassword()
		{
			// Format N gives 32 hex digits with no dashes.
			return Guid.NewGuid().ToString("N");
		}

		public void SignUpAndLogin(string userName, string password)
		{
			// Log-in is marked as started before the request, so user requests made in the
			// meantime are queued until it ends.
			StartLogIn();
			var body = new JSONObject();
			body.AddField("username", userName);
			body.AddField("password", password);
			Send(Request("users", Method.POST, body), response =>
			{
				if (IsSuccess(response))
				{
					Debug.Log("Backend: signed up " + userName);
					OnLoggedIn(new JSONObject(response.Content));
				}
				else
				{
					OnLogInFailed(response);
				}
			});
		}

		/// <summary>
		/// With a session token, the session is checked through users/me and no credentials are
		/// sent. Without one, the name and password go as query parameters of GET login. A token
		/// requires User to be non-null.
		/// </summary>
		public void LogIn(string userName, string password, string sesstionToken = "")
		{
			StartLogIn();
			RestRequest request;
			if (string.IsNullOrEmpty(sesstionToken))
			{
				request = Request("login", Method.GET);
				request.AddQueryParameter("username", userName);
				request.AddQueryParameter("password", password);
			}
			else
			{
				// The token is stored on User before Send, because Send takes the session header
				// from User.
				User.SessionToken = sesstionToken;
				request = Request("users/me", Method.GET);
			}

			Send(request, response =>
			{
				if (IsSuccess(response))
				{
					OnLoggedIn(new JSONObject(response.Content));
				}
				else if (response.StatusCode == HttpStatusCode.NotFound)
				{
					// На сервере нет такого пользователя: регистрируем его с теми же данными.
					LoginStatus = LoginRequestStatus.UserNotFound;
					Debug.LogWarning("Backend: user " + userName + " not found, signing up");
					// Falls back to sign-up with the same credentials. If that fails, it ends in
					// OnLogInFailed and does not loop back here.
					SignUpAndLogin(userName, password);
				}
				else
				{
					OnLogInFailed(response);
				}
			});
		}

		public void LogOut()
		{
			if (!IsUserLoggedIn())
			{
				return;
			}

			// The log-out request is sent while SessionToken is still set, so Send adds the
			// session header. The local state is cleared after that.
			Send(Request("logout", Method.POST), response => Check(response, "log-out"));
			User.IsLoggedIn = false;
			User.SessionToken = null;
			LoginStatus = LoginRequestStatus.None;
		}

		public void ChangeUserName(string userName)
		{
			// Only marks the user dirty. The next Update uploads the name if a user is logged in.
			User.UserName = userName;
			User.IsDirty = true;
		}

		public bool IsUserLoggedIn()
		{
			return User != null && User.IsLoggedIn;
		}

		public void SaveUserId(string id)
		{
			User.GooglePlayId = id;
			User.IsDirty = true;
		}

		private void StartLogIn()
		{
			_loggingIn = true;
			LoginStatus = LoginRequestStatus.Started;
		}

		private void OnLoggedIn(JSONObject answer)
		{
			// Both values are read straight from the answer. From here on, Send puts the token on
			// every request.
			User.ObjectId = answer["objectId"].str;
			User.SessionToken = answer["sessionToken"].str;
			User.IsLoggedIn = true;
			// Данные на устройстве новее серверных: после входа выгружаем их.
			User.IsDirty = true;
			LoginStatus = LoginRequestStatus.LoggedIn;
			Debug.Log("Backend: logged in as " + User.UserName);
			FinishLogIn();
		}

		private void OnLogInFailed(IRestResponse response)
		{
			// The local User data is kept, so the game goes on using it, and LoginStatus returns
			// to None.
			User.IsLoggedIn = false;
			LoginStatus = LoginRequestStatus.None;

			Debug.LogWarning("Backend: log-in failed (" + Describe(response) + "), playing offline");
			FinishLogIn();
		}

		private void FinishLogIn()
		{
			_loggingIn = false;
			ReadyToPlay = true;
			// The queue is copied and cleared before anything runs, so an action that queues more
			// work adds to the empty list and does not change the one being looped over.
			var waiting = _afterLogIn.ToArray();
			_afterLogIn.Clear();
			foreach (var action in waiting)
			{
				// Each queued action goes through WhenLoggedIn again: it is sent if the log-in
				// succeeded, or logged and dropped if it failed.
				action();
			}
		}

		#endregion

		#region Account fields

		public JSONObject GetSettings()
		{
			// Null when the stored user had no Settings field or it was null.
			return User.Settings;
		}

		public void SendSettings(JSONObject jSonObj)
		{
			User.Settings = jSonObj;
			User.IsDirty = true;
		}

		public void SaveGame(string saveData)
		{
			// Nothing is sent here. Update uploads the save together with all the other account
			// fields.
			User.SaveData = saveData;
			User.IsDirty = true;
		}

		public string LoadSavedGame()
		{
			return User.SaveData;
		}

		public void UpdateMoney(int capsData)
		{
			// The Money setter sets IsDirty itself.
			User.Money = AES.Encrypt(capsData.ToString(), MONEY_KEY);
		}

		public string GetMoney()
		{
			// Returns the balance as text, for example "250" after UpdateMoney(250).
			return AES.Decrypt(User.Money, MONEY_KEY);
		}

		public List<string> GetRealInAppPurchaseHistory()
		{
			return User.RealInAppAnalytics;
		}

		public void WriteMoneyPurchase(string transactionId)
		{
			var purchase = new JSONObject();
			purchase.AddField("transactionId", transactionId);
			CreateUserObject("MoneyPurchases", purchase);
		}

		public void WriteItemsPurchases(string name)
		{
			// The counter goes up before the record is built, so the first purchase is recorded
			// with boughtAfterInApp 1. The counter is also uploaded with the account fields.
			User.BoughtItemsAfterInApp += 1;
			User.IsDirty = true;
			var purchase = new JSONObject();
			purchase.AddField("item", name);
			purchase.AddField("boughtAfterInApp", User.BoughtItemsAfterInApp);
			CreateUserObject("ItemsPurchases", purchase);
		}

		// Изменённый пользователь сохраняется на устройстве и, если вход выполнен, выгружается на сервер.
		private void Update()
		{
			if (User == null || !User.IsDirty || _uploading)
			{
				return;
			}

			// IsDirty is cleared before the upload, so changes made afterwards are sent on a later
			// frame. A failed upload does not set the flag again.
			User.IsDirty = false;
			// The device copy is written on every change, even with no log-in, so offline play
			// keeps its data.
			LocalUserData = User.ToJson();
			if (IsUserLoggedIn())
			{
				_uploading = true;
				// GetFields leaves out objectId and password, so only the account fields are sent.
				Send(Request("users/" + User.ObjectId, Method.PUT, User.GetFields()), response =>
				{
					_uploading = false;
					Check(response, "user upload");
				});
			}
		}

		private void OnApplicationQuit()
		{
			if (User != null && User.IsDirty)
			{
				// Only the device copy is written here; no upload is started.
				LocalUserData = User.ToJson();
			}
		}

		#endregion

		#region Ratings and achievements

		public void SaveRatings(Dictionary<RatingType, int> ratings, string deleteKey)
		{
			var body = new JSONObject();
			foreach (var rating in ratings)
			{
				// Each rating becomes a field named after its RatingType member.
				body.AddField(rating.Key.ToString(), rating.Value);
			}

			SaveUserObject("Ratings", body, deleteKey);
		}

		public void GetAllRatings()
		{
			LoadUserObject("Ratings", ratings =>
			{
				var json = new JSONObject();
				// Every RatingType member is written, each with the value GetIntField reads for it
				// from the loaded object.
				foreach (RatingType type in Enum.GetValues(typeof(RatingType)))
				{
					json.AddField(type.ToString(), MyJsonHelper.GetIntField(ratings, type.ToString()));
				}

				_gameManager.DataManager.SocialManager.RatingsController.CurrentRatingsString = json.ToString();
			});
		}

		public void SetAchievementsProgress(Dictionary<AchievementType, Achievement> achievements, string deleteKey)
		{
			var body = new JSONObject();
			foreach (var achievement in achievements)
			{
				// Each achievement is a nested object holding Progress and Unlocked.
				body.AddField(achievement.Key.ToString(), achievement.Value.GetSerializedJson());
			}

			SaveUserObject("Achievements", body, deleteKey);
		}

		public void GetAllAchievements()
		{
			LoadUserObject("Achievements", achievements =>
				_gameManager.DataManager.SocialManager.AchievementsController.DeserializeAchievements(achievements));
		}

		#endregion

		#region References

		public void LoadReferences(int localRefVersion, GameManager gameManager)
		{
			gameManager.RefLoadStatus = RefLoadStatus.LoadingRefsInfo;
			// Reads all References objects, keeps the one with the highest version, and downloads
			// its file only when that version is newer than localRefVersion. Each stage is
			// reported in gameManager.RefLoadStatus.
			Send(Request("classes/References", Method.GET), response =>
			{
				JSONObject newest = null;
				if (IsSuccess(response))
				{
					foreach (var refs in new JSONObject(response.Content)["results"].list)
					{
						// The test is strictly greater, so when two entries share a version the
						// first one in the results is kept.
						if (newest == null || MyJsonHelper.GetIntField(refs, "version") > MyJsonHelper.GetIntField(newest, "version"))
						{
							newest = refs;
						}
					}
				}

				// A failed request, an empty result, or a newest entry with no file all lead to
				// RefsLoadFailed.
				if (newest == null || !newest.HasField("file"))
				{
					Debug.LogWarning("Backend: no references (" + Describe(response) + ")");
					gameManager.RefLoadStatus = RefLoadStatus.RefsLoadFailed;
					return;
				}

				gameManager.ReferencesManager.RemoteRefVersion = MyJsonHelper.GetIntField(newest, "version");
				// RemoteRefVersion is stored even when nothing is downloaded. For example, local 3
				// and remote 3 gives RefsLoaded, while remote 4 starts the download.
				if (gameManager.ReferencesManager.RemoteRefVersion <= localRefVersion)
				{
					gameManager.RefLoadStatus = RefLoadStatus.RefsLoaded;
					return;
				}

				gameManager.RefLoadStatus = RefLoadStatus.RefsFileLoading;
				// The file is fetched with its own RestClient at its URL, not through Send, so no
				// Parse headers are added.
				var file = new RestClient(newest["file"]["url"].str).Execute(new RestRequest(Method.GET));
				if (!IsSuccess(file))
				{
					gameManager.RefLoadStatus = RefLoadStatus.RefsLoadFailed;
					return;
				}

				gameManager.RefLoadStatus = RefLoadStatus.RefsFileLoaded;
				// Replaces the local references file with the raw bytes that were downloaded.
				File.WriteAllBytes(gameManager.ReferencesManager.LocalRefsPath, file.RawBytes);
				gameManager.RefLoadStatus = RefLoadStatus.RefsFileWritten;
			});
		}

		#endregion

		#region Requests

		private RestRequest Request(string resource, Method method, JSONObject body = null)
		{
			var request = new RestRequest(resource, method);
			if (body != null)
			{
				// The body is sent as raw JSON with the application/json content type.
				request.AddParameter("application/json", body.ToString(), ParameterType.RequestBody);
			}

			return request;
		}

		private void Send(RestRequest request, Action<IRestResponse> onAnswer)
		{
			request.AddHeader("X-Parse-Application-Id", APPLICATION_ID);
			// The session header is added only when a token exists, so sign-up and log-in by name
			// are sent without one.
			if (User != null && !string.IsNullOrEmpty(User.SessionToken))
			{
				request.AddHeader("X-Parse-Session-Token", User.SessionToken);
			}

			// The callback also runs when no HTTP answer arrives, for example on a timeout; in
			// that case ResponseStatus is not Completed.
			onAnswer(_client.Execute(request));
		}

		// Запросы от имени пользователя ждут окончания входа; без входа они не отправляются.
		private void WhenLoggedIn(string what, Action send)
		{
			if (_loggingIn)
			{
				// The whole check is queued, not the send itself, so the log-in state is tested
				// again once log-in ends.
				_afterLogIn.Add(() => WhenLoggedIn(what, send));
			}
			else if (IsUserLoggedIn())
			{
				send();
			}
			else
			{
				Debug.Log("Backend: " + what + " not sent, not logged in");
			}
		}

		private void CreateUserObject(string className, JSONObject body)
		{
			WhenLoggedIn(className, () =>
			{
				// userId is added inside the deferred action, so it uses the ObjectId set by the
				// finished log-in.
				body.AddField("userId", User.ObjectId);
				Send(Request("classes/" + className, Method.POST, body), response => Check(response, className));
			});
		}

		// Один объект класса на пользователя: найти и обновить или создать; после успеха ключ deleteKey удаляется.
		private void SaveUserObject(string className, JSONObject body, string deleteKey)
		{
			WhenLoggedIn(className, () => FindUserObject(className, found =>
			{
				RestRequest request;
				// With no object yet, a new one is created with userId. Otherwise a PUT is sent to
				// the first object found, which already carries its userId.
				if (found == null)
				{
					body.AddField("userId", User.ObjectId);
					request = Request("classes/" + className, Method.POST, body);
				}
				else
				{
					request = Request("classes/" + className + "/" + found["objectId"].str, Method.PUT, body);
				}

				Send(request, response =>
				{
					if (Check(response, className))
					{
						// A failed save leaves deleteKey in PlayerPrefs.
						PlayerPrefs.DeleteKey(deleteKey);
					}
				});
			}));
		}

		private void LoadUserObject(string className, Action<JSONObject> onLoaded)
		{
			WhenLoggedIn(className, () => FindUserObject(className, found =>
			{
				// The callback is skipped when nothing was found or DataManager is null.
				if (found != null && _gameManager.DataManager != null)
				{
					onLoaded(found);
				}
			}));
		}

		private void FindUserObject(string className, Action<JSONObject> onFound)
		{
			var where = new JSONObject();
			where.AddField("userId", User.ObjectId);
			var request = Request("classes/" + className, Method.GET);
			// The where filter is JSON that matches objects whose userId is the current user's.
			request.AddQueryParameter("where", where.ToString());
			Send(request, response =>
			{
				if (Check(response, className))
				{
					var results = new JSONObject(response.Content)["results"].list;
					// Only the first match is used. If the request fails, onFound is never called,
					// so the save or load stops there.
					onFound(results.Count > 0 ? results[0] : null);
				}
			});
		}

		private static bool IsSuccess(IRestResponse response)
		{
			// Completed means an HTTP answer arrived, and a 2xx status is also required. For
			// example, 201 counts as success and 404 does not.
			return response.ResponseStatus == ResponseStatus.Completed && (int) response.StatusCode >= 200 && (int) response.StatusCode < 300;
		}

		private static bool Check(IRestResponse response, string what)
		{
			if (IsSuccess(response))
			{
				return true;
			}

			Debug.LogWarning("Backend: " + what + " failed (" + Describe(response) + ")");
			return false;
		}

		private static string Describe(IRestResponse response)
		{
			// For an answered request this gives the status code and body; otherwise it gives the
			// transport status and the error text.
			return response.ResponseStatus == ResponseStatus.Completed
				? (int) response.StatusCode + " " + response.Content
				: response.ResponseStatus + " " + response.ErrorMessage;
		}

		#endregion
	}
}
