/*
 * Holds the game's reference texts keyed by short name and fills them from either
 * Resources/References text assets or a password-protected zip in persistent storage. Initialize
 * must run first: it maps each ReferencesNames value to its key and sets LocalRefsPath.
 * GetReference then resolves an enum value to a key and then to its text. GameManager reads and
 * writes RemoteRefVersion and BuildVersion when deciding whether to keep the local zip.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;
using UnityEngine;

namespace Controllers.GameReferences
{
	public class ReferencesManager
	{
		private GameManager _gameManager;

		/// <summary>
		/// Set by GameManager to -1000 before each request and stored in PlayerPrefs once the zip
		/// is written.
		/// </summary>
		public int RemoteRefVersion = 0;

		/// <summary>
		/// Compared with the stored build number; a mismatch deletes the local zip.
		/// </summary>
		public int BuildVersion = 5;

		public bool _savedGameDebug = false;
		public string LocalRefsPath { get; set; }

		/// <summary>
		/// Development mode reads the references from local resources folder instead of a server
		/// </summary>
		private bool _developmentMode = true;

		public Dictionary<string, string> References = new Dictionary<string, string>();

		/// <summary>
		/// Filled by Initialize with Dictionary.Add, so a second Initialize call throws on the
		/// duplicate keys.
		/// </summary>
		public readonly Dictionary<ReferencesNames, string> ReferenceName = new Dictionary<ReferencesNames, string>();

		public void Initialize(GameManager gameManager)
		{
			_gameManager = gameManager;

			ReferenceName.Add(ReferencesNames.Quests, "Quests");
			ReferenceName.Add(ReferencesNames.Paths, "Paths");
			ReferenceName.Add(ReferencesNames.MoneyShop, "MoneyShop");
			ReferenceName.Add(ReferencesNames.Items, "Items");
			ReferenceName.Add(ReferencesNames.PlayerInitialData, "PlayerInitialData");
			ReferenceName.Add(ReferencesNames.TestConfiguration, "TestConfiguration");
			ReferenceName.Add(ReferencesNames.ProducerTemplates, "ProducerTemplates");
			ReferenceName.Add(ReferencesNames.PlantsData, "PlantsData");
			ReferenceName.Add(ReferencesNames.GameSettingsPresets, "GameSettingsPresets");
			ReferenceName.Add(ReferencesNames.GameWorldTimeData, "WorldTimeData");
			ReferenceName.Add(ReferencesNames.DailyBonus, "DailyBonus");
			ReferenceName.Add(ReferencesNames.Animals, "Animals");
			

			if (_savedGameDebug)
			{
				ReferenceName.Add(ReferencesNames.SaveGameTest, "SaveGameTest");
			}

			LocalRefsPath = Application.persistentDataPath + "/refs.zip";
		}

		/// <summary>
		/// The return value tells GameManager whether to skip the server path.
		/// </summary>
		public bool LoadReferencesDevMode(bool forceDevelopmentMode = false)
		{
			if (_developmentMode || forceDevelopmentMode)
			{
				LoadReferencesDevelopmentMode();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Replaces References wholesale when the zip exists and keeps the current ones otherwise.
		/// Each key is the file name up to its first dot, so "Items.json" becomes "Items"; two
		/// entries with the same stem make Add throw.
		/// </summary>
		public void LoadLocalReferences()
		{
			if (File.Exists(LocalRefsPath))
			{
				Debug.Log("local references FOUND - load refs from local zip in  " + LocalRefsPath);

				var refsDict = new Dictionary<string, string>();
				using (FileStream fs = File.OpenRead(LocalRefsPath))
				{
					using (var zip = ZipFile.Read(fs))
					{
						foreach (ZipEntry entry in zip)
						{
							MemoryStream outputStream = new MemoryStream();
							entry.ExtractWithPassword(outputStream, "REFS_ZIP_PASSWORD");
							refsDict.Add(entry.FileName.Split('.')[0], Encoding.UTF8.GetString(outputStream.ToArray()));
						}
					}
				}

				References = refsDict;
			}
			else
			{			
				Debug.LogError("When try load - local refs not found. File not exist: " + LocalRefsPath);
			}
			
		}


		private void LoadReferencesDevelopmentMode()
		{
			Debug.Log("Load references in DEV_MODE");
			// Adds or overwrites one entry per mapped name, leaving any other existing entries in
			// place.
			foreach (var referencesPath in ReferenceName.Values)
			{
				References[referencesPath] =
					Resources.Load<TextAsset>("References" + "/" + referencesPath).text;
			}
		}


		/// <summary>
		/// An unmapped enum value throws from the first lookup, outside the try; a mapped name with
		/// no loaded text logs and returns null.
		/// </summary>
		public string GetReference(ReferencesNames name)
		{
			string referenceName = ReferenceName[name];

			try
			{
				return References[referenceName];
			}
			catch (KeyNotFoundException)
			{
				Debug.Log("Справочник не найден");
			}

			return null;
		}
	}
}
