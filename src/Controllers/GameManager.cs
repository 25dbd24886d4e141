/*
 * Boots the game as a single component and then drives scene changes. Start builds the money, ad,
 * display, network and reference subsystems, then logs in a stored local user or signs up a new
 * default one. A coroutine waits briefly for the network to report ready. References are then read
 * from bundled resources or from a server-supplied zip, whose progress arrives through
 * RefLoadStatus set outside this class. Once references are in, missing user settings get defaults
 * and LoadingController takes over. OnLevelWasLoaded maps each loaded scene index to
 * CurrentGameState, while Update mirrors async level-load progress on the loading bar.
 */
using System.Collections;
using System.IO;
using Controllers.GameReferences;
using Controllers.GiveawaySystem;
using Controllers.MainManagers;
using Controllers.ModelsManager;
using Controllers.MainManagers.EventManager;
using Controllers.Shop;
using Network;
using Network.Models;
using UI.MainMenuControllers;
using UnityEngine;
using UnityEngine.SceneManagement;

using Debug = UnityEngine.Debug;

namespace Controllers
{
	public class GameManager : MonoBehaviour
	{
		/// <summary>
		/// Set by the first instance's Start; any later instance destroys its own GameObject
		/// instead.
		/// </summary>
		public static GameManager Instance { get; private set; }

		public InGameEventManager InGameEventManager;

		public IApiService NetworkService { get; private set; }

		public LoadingController LoadingController { get; set; }
		public DataManager DataManager { get; set; }
		public MultiplayerManager MultiplayerManager { get; set; }
		public ShopManager ShopManager { get; set; }

		public LevelManager LevelManager { get; set; }

		public SoundManager SoundManager { get; set; }
		public DisplayManager DisplayManager { get; set; }
		public ModelsData ModelsData { get; set; }

		public ReferencesManager ReferencesManager { get; private set; }
		public GiveawayManager GiveawayManager { get; set; }
		public Models.GameMoney GameMoney { get; private set; }

		public RewardedVideoPlayer AdPlayer { get; private set; }

		public GameState CurrentGameState;

		/// <summary>
		/// Invoked with the scene index only when a level scene (index at or above
		/// SCENE_MAIN_ISLAND) finishes loading.
		/// </summary>
		public System.Action<int> OnSceneLoadComplete;

		/// <summary>
		/// Written by the network side during reference download and polled by
		/// LoadReferencesCoroutine, which resets it to None before each request.
		/// </summary>
		public RefLoadStatus RefLoadStatus;

		private AsyncOperation _loadLevelAsyncOperation;

		/// <summary>
		/// Lets Update disable the loading bar once, on the first frame after the async operation
		/// completes.
		/// </summary>
		private bool _loadingLevel;

		private void Start()
		{
			if (Instance != null)
			{
				Debug.LogError("Second Game Manager creating attempt");
				Destroy(gameObject);
				return;
			}

			Instance = this;
			GameMoney = new Models.GameMoney(this);

			AdPlayer = FindObjectOfType<RewardedVideoPlayer>();
			AdPlayer.Initialize(this);

			DisplayManager = gameObject.AddComponent<DisplayManager>();
			DisplayManager.Initialize(this);
			// The bar starts at 0; the later stages raise it to 0.5 once the network is ready and
			// to 0.8 once references are loaded.
			DisplayManager.LoaderScreen.SetProgressBarFillAmount(0f);

			NetworkService = GetComponent<ParseRestApi>();
			NetworkService.Initialize(this);
			ServerTimeManager.GetServerTimeAsync();

			ReferencesManager = new ReferencesManager();
			ReferencesManager.Initialize(this);

			Debug.Log("try get Local user data...");
			string localUser = NetworkService.LocalUserData;
			// With no stored user, default credentials are created, signed up and marked ready at
			// once; the stored-user branch leaves ReadyToPlay alone, so WaitForReadyToPlay polls
			// it.
			if (string.IsNullOrEmpty(localUser))
			{
				Debug.Log("Local user data NOT found...");
				NetworkService.CreateDefaultUserModel();
				NetworkService.SignUpAndLogin(NetworkService.User.UserName, NetworkService.User.Password);
				NetworkService.ReadyToPlay = true;
			}
			else
			{
				Debug.Log("Local user data found...");
				NetworkService.User = new ParseUser(localUser);
				Debug.Log("Created user from local data...  " + localUser);
				NetworkService.LogIn(NetworkService.User.UserName, NetworkService.User.Password);
			}

			Debug.Log("READY_TO_PLAY = " + NetworkService.ReadyToPlay);
			StartCoroutine(WaitForReadyToPlay());
		}
		
		/// <summary>
		/// Polls ReadyToPlay every 0.2 s for about one second, filling the bar by elapsed fraction:
		/// on the second tick waitTimeout is 0.8, so the bar fills to 1 − 0.8 = 0.2.
		/// </summary>
		private IEnumerator WaitForReadyToPlay()
		{
			float maxWaitTimeout = 1;
			float waitTimeout = maxWaitTimeout;
			
			Debug.Log("WAIT ReadyToPlay?");

			while (waitTimeout > 0 && !NetworkService.ReadyToPlay)
			{
				yield return new WaitForSeconds(0.2f);
				
				if (waitTimeout <= maxWaitTimeout * 0.95f)
				{
					DisplayManager.LoaderScreen.SetProgressBarFillAmount(1f - (waitTimeout / maxWaitTimeout));
				}
				else if (waitTimeout <= maxWaitTimeout * 0.85f)
				{
					DisplayManager.LoaderScreen.SetProgressBarFillAmount(1f - (waitTimeout / maxWaitTimeout));
				}
				
				waitTimeout -= 0.2f;
			}
			

			// References load either way; a timeout only changes what is logged.
			if (NetworkService.ReadyToPlay)
			{
				DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.5f);
				Debug.Log("WAIT FINISHED READY_TO_PLAY = " + NetworkService.ReadyToPlay);
				LoadReferences();
			}
			else
			{
				Debug.LogWarning("READY TO PLAY TIMEOUT!");
				LoadReferences();
			}
		}

		/// <summary>
		/// LoadReferencesDevMode(false) reads the bundled resources and returns true only when the
		/// manager's development flag is set; otherwise the server path below runs.
		/// </summary>
		private void LoadReferences()
		{
			bool isDevelomentMode = ReferencesManager.LoadReferencesDevMode(false);
			if (isDevelomentMode)
			{
				OnReferencesLoaded();
			}
			else
			{
				StartCoroutine(LoadReferencesCoroutine());
			}
		}

		private IEnumerator LoadReferencesCoroutine()
		{
			Debug.Log("START LoadReferencesCoroutine");
			// -1000 means no usable local zip; it is also what the server request receives in that
			// case.
			int localRefVersion = -1000;
			if (PlayerPrefs.HasKey("BuildVersion"))
			{
				int localBuildVersion = PlayerPrefs.GetInt("BuildVersion");
				int recentBuildVersion = ReferencesManager.BuildVersion;

				// A different stored build number deletes the local zip and resets the stored
				// reference version, so the request below is made with -1000.
				if (localBuildVersion != recentBuildVersion)
				{
					Debug.Log($"LocalBuildVer != RecentBuildVer ({localBuildVersion} != {recentBuildVersion})");
					File.Delete(ReferencesManager.LocalRefsPath);
					localRefVersion = -1000;
					if (PlayerPrefs.HasKey("ReferenceVersion"))
						PlayerPrefs.SetInt("ReferenceVersion", -1000);
				}
				else
				{
					Debug.Log($"LocalBuildVer == RecentBuildVer ({localBuildVersion} == {recentBuildVersion})");
				}
			}

			if (File.Exists(ReferencesManager.LocalRefsPath))
			{
				// A zip without a recorded version cannot be compared with the server, so it is
				// deleted.
				if (PlayerPrefs.HasKey("ReferenceVersion"))
				{
					localRefVersion = PlayerPrefs.GetInt("ReferenceVersion");
				}
				else
				{
					Debug.Log("DeleteFile because ReferenceVersion Not Found");
					File.Delete(ReferencesManager.LocalRefsPath);
					localRefVersion = -1000;
				}
			}


			Debug.Log("Check local ReferenceVersion = " + localRefVersion);

			// Reset before the request so a status or version left from an earlier run is not read
			// as this one's result.
			RefLoadStatus = RefLoadStatus.None;
			ReferencesManager.RemoteRefVersion = -1000;
			Debug.Log("RefLoadStatus" + RefLoadStatus);

			if (NetworkService.User.IsLoggedIn)
			{
				Debug.Log("User is LoggedIn, then try load refs from server");
				NetworkService.LoadReferences(localRefVersion, this);
			}
			else
			{
				// Without a login, the bundled resources are used and the coroutine ends here.
				Debug.Log("User is NOT LoggedIn, LoadReferencesDevMode");
				ReferencesManager.LoadReferencesDevMode(true);
				OnReferencesLoaded();
				Debug.Log("STOP LoadReferencesCoroutine");
				yield break;
			}

			// First phase: up to 3 s, in 0.5 s steps, while the server is still reporting
			// reference info.
			float waitLoadRefsInfoTimeout = 3;
			while (waitLoadRefsInfoTimeout > 0 && RefLoadStatus == RefLoadStatus.LoadingRefsInfo)
			{
				yield return new WaitForSeconds(0.5f);
				waitLoadRefsInfoTimeout -= 0.5f;
				Debug.Log("WAIT LoadingRefsInfo timeout = " + waitLoadRefsInfoTimeout);
			}

			bool fileWritten = RefLoadStatus == RefLoadStatus.RefsFileWritten;

			if (!fileWritten)
			{
				// Second phase: up to 20 s until the zip is written or loading fails.
				float timeout = 20;
				while (RefLoadStatus != RefLoadStatus.RefsFileWritten && RefLoadStatus != RefLoadStatus.RefsLoadFailed && timeout > 0)
				{
					yield return new WaitForSeconds(0.5f);
					timeout -= 0.5f;
					Debug.Log("WAIT RefsFileWritten timeout = " + timeout);
				}

				bool isRefsFileWritten = RefLoadStatus == RefLoadStatus.RefsFileWritten;
				if (isRefsFileWritten)
				{
					Debug.Log("Save RemoteRefsVersion to local after zip was written");
					PlayerPrefs.SetInt("ReferenceVersion", ReferencesManager.RemoteRefVersion);
				}
				else
				{
					// Reached only when the 20 s ran out with the zip downloaded but not yet
					// written; it then waits up to another 20 s, checking every frame.
					bool isRefsFileLoaded = RefLoadStatus == RefLoadStatus.RefsFileLoaded;
					if (isRefsFileLoaded)
					{
						timeout = 20;
						while (RefLoadStatus != RefLoadStatus.RefsFileWritten && timeout > 0)
						{
							yield return new WaitForEndOfFrame();
							timeout -= Time.deltaTime;
							Debug.Log("WAIT fileWritten?");
						}

						if (RefLoadStatus == RefLoadStatus.RefsFileWritten)
						{
							Debug.Log("STOP fileWritten!");
							Debug.Log("SET local ReferenceVersion = " + ReferencesManager.RemoteRefVersion);
							PlayerPrefs.SetInt("ReferenceVersion", ReferencesManager.RemoteRefVersion);
						}
					}
					else
					{
						// Any other status at this point is marked Abort.
						RefLoadStatus = RefLoadStatus.Abort;
					}
				}
			}
			else
			{
				Debug.Log("FileWritten!");
				Debug.Log("SET local ReferenceVersion = " + ReferencesManager.RemoteRefVersion);
				PlayerPrefs.SetInt("ReferenceVersion", ReferencesManager.RemoteRefVersion);
			}

			// With no earlier local version and nothing newly written, bundled resources are used;
			// otherwise the zip on disk is read, for example an older version 7 zip kept after a
			// failed download.
			if (localRefVersion == -1000 && RefLoadStatus != RefLoadStatus.RefsFileWritten)
			{
				Debug.Log("locacl references NOT FOUND - load refs in dev mode...");
				ReferencesManager.LoadReferencesDevMode(true);
			}
			else
			{
				if (RefLoadStatus == RefLoadStatus.RefsFileWritten)
				{
					Debug.Log("SET local ReferenceVersion = " + ReferencesManager.RemoteRefVersion);
					PlayerPrefs.SetInt("ReferenceVersion", ReferencesManager.RemoteRefVersion);
				}
				ReferencesManager.LoadLocalReferences();
			}

			OnReferencesLoaded();
		}


		/// <summary>
		/// Must run after references are loaded, because InitUserSettings reads
		/// GameSettingsPresets.
		/// </summary>
		public void OnReferencesLoaded()
		{
			InitUserSettings();

			LoadingController = new LoadingController();
			LoadingController.Activate(this);

			DisplayManager.LoaderScreen.SetProgressBarFillAmount(0.8f);
		}

		private void InitUserSettings()
		{
			// Only a user without settings gets the "ios_default" preset combined with the system
			// language, stored as serialized JSON.
			if (NetworkService.User.Settings == null)
			{
				Debug.Log("Init user settings...");
				string jsonPresets = ReferencesManager.GetReference(ReferencesNames.GameSettingsPresets);
				var jsonObject = new ThirdParty.JSON.JSONObject(jsonPresets);
				NetworkService.User.Settings = new Models.GameSettings.GameSettingsPreset(jsonObject["ios_default"],
					Models.GameSettings.SettingsManager.GetSystemLanguage()).GetSerializedJson();
			}
		}


		public void LoadMainMenu()
		{
			// From CoreScene the menu loads after a 0.5 s delay; from any level state, level
			// submanagers and UI are cleared first and the scene loads synchronously. Other states
			// do nothing.
			if (CurrentGameState == GameState.CoreScene)
			{
				StartCoroutine(LoadMainSceneCoroutine());
			}
			else if (CurrentGameState == GameState.LevelWasLoaded
			         || CurrentGameState == GameState.LevelResourcesLoaded
			         || CurrentGameState == GameState.LevelInitialized)
			{
				LevelManager.ClearAllSubmanagers();
				DisplayManager.ClearUi();
				SceneManager.LoadScene("MainMenuSceneNew");
			}
		}

		private IEnumerator LoadMainSceneCoroutine()
		{
			yield return new WaitForSeconds(0.5f);
			SceneManager.LoadScene("MainMenuSceneNew");
		}

		public void LoadLevelOnAsync(string levelName)
		{
			StartCoroutine(LoadSceneOnAsyncCoroutine(levelName));
		}

		private IEnumerator LoadSceneOnAsyncCoroutine(string levelName)
		{
			DisplayManager.LoaderScreen.LoadingBar.DisableTextLabel();
			// Kept in a field so Update can show its progress each frame.
			_loadLevelAsyncOperation = SceneManager.LoadSceneAsync(levelName);
			yield return _loadLevelAsyncOperation;
		}

		/// <summary>
		/// Unity calls this with the build index of the scene just loaded.
		/// </summary>
		private void OnLevelWasLoaded(int level)
		{
			if (level == SaveLoadManager.SCENE_MAIN_MENU)
			{
				var backgroundCameraSelector = FindObjectOfType<BackgroundCameraSelector>();
				backgroundCameraSelector.Initialize();

				// Это не меню, первый вход
				if (CurrentGameState == GameState.CoreScene)
				{
					DataManager.ApplyMainSettings();
				}

				// Set after the check above so ApplyMainSettings runs only on the first arrival
				// from CoreScene.
				CurrentGameState = GameState.MainMenu;

				UiMenuPanel.ClearAllPanels();
				// When a daily bonus is available, its panel is shown instead of the main menu
				// panel.
				if (GiveawayManager.DailyBonusAvailable)
				{
					var dailyBonusPanel =
						UiMenuPanel.ShowPanel("DailyBonusPanel") as UiDailyBonusPanel;
					dailyBonusPanel.Init(null);
				}
				else
				{
					UiMenuPanel.ShowPanel("MainMenuPanel");
				}
				
			}
			else if (level == SaveLoadManager.SCENE_INTRO)
			{
				CurrentGameState = GameState.IntroScene;
				UiMenuPanel.ClearAllPanels();
			}
			else if (level >= SaveLoadManager.SCENE_MAIN_ISLAND)
			{
				CurrentGameState = GameState.LevelWasLoaded;
				LevelManager.LevelWasLoaded();
				if (OnSceneLoadComplete != null)
				{
					OnSceneLoadComplete(level);
				}
			}

		}

		private void Update()
		{
			// While the async level load runs, the bar shows its progress.
			if ((_loadLevelAsyncOperation != null) && (!_loadLevelAsyncOperation.isDone))
			{
				DisplayManager.LoaderScreen.LoadingBar.SetFillAmount(_loadLevelAsyncOperation.progress);
				_loadingLevel = true;
			}
			else if (_loadingLevel)
			{
				_loadingLevel = false;
				DisplayManager.LoaderScreen.LoadingBar.Disable();
			}
		}

	}
}
