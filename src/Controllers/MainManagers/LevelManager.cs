/*
 * Brings a loaded level into play, then applies default or saved state to it and serializes it.
 * LevelWasLoaded runs OnStartGame once. OnStartGame sets up the player, builds the per-island
 * submanagers (mostly as components on one carrier object, others found in the scene) and starts
 * the in-game events. SetDefaultSceneSettings applies starting values and pre-placed
 * constructions, RestoreFromModel applies a save, and GetModel serializes the scene; all three
 * need the submanagers to exist. ClearAllSubmanagers destroys the carrier and drops the
 * references.
 */
using System.Collections.Generic;
using Controllers.CraftResources;
using Controllers.MainManagers.EventManager;
using Controllers.Multiplayer;
using Controllers.World.Farming;
using Models;
using Models.Items;
using Models.MapConstructions;
using Models.MultiplayerWorld;
using Models.SaveModels;
using UnityEngine;
using Controllers.World;
using Controllers.World.Spawn;
using Controllers.Loot;

namespace Controllers.MainManagers
{
  public class LevelManager : MonoBehaviour
  {
    public bool EnableDebug;
    GameManager _gameManager;
    GameObject _scriptsCarrierGo;
    public PlayerViewController Player;


    #region Properties

    /// <summary>
    /// Key used to look up this scene's data in a save, and written into GetModel's result.
    /// </summary>
    public string CurrentScene { get; set; }

    public ConstructionManager ConstructionManager { get; private set; }
    public GroundPlacedItemsController GroundPlacedItemsController { get; private set; }
    public WorldObjectsCreator WorldObjectsCreator { get; private set; }
    public FarmingManager FarmingManager { get; private set; }
    public WorldController WorldController { get; private set; }
    public FishSpawnController FishSpawnController { get; private set; }
    public SpawnPoolController SpawnPoolController { get; private set; }
    public ItemsSpawnManager ItemsSpawnManager { get; private set; }

    #endregion

    #region Public Methods
    #region Loading_Unloading

    public void Initialize(GameManager gameManager)
    {
      _gameManager = gameManager;
    }

    /// <summary>
    /// The state check makes this run once per load: after OnStartGame it advances the state to
    /// LevelResourcesLoaded, so further calls do nothing.
    /// </summary>
    public void LevelWasLoaded()
    {
      if (_gameManager.CurrentGameState == GameState.LevelWasLoaded)
      {
        OnStartGame();
        _gameManager.CurrentGameState = GameState.LevelResourcesLoaded;
      }
    }

    #endregion

    #endregion

    #region Private Methods

    #region Loading_Unloading

    private void LoadCurrentIslandObjects()
    {
      // The carrier must exist first; every manager added to it is destroyed along with it in
      // ClearAllSubmanagers.
      CreateCarrierGo();
      WorldController = _scriptsCarrierGo.AddComponent<WorldController>();
      WorldController.Init(_gameManager);
      FarmingManager = _scriptsCarrierGo.AddComponent<FarmingManager>();
      FarmingManager.Init(_gameManager);
      ConstructionManager = _scriptsCarrierGo.AddComponent<ConstructionManager>();
      ConstructionManager.Init(_gameManager);
      WorldObjectsCreator = _scriptsCarrierGo.AddComponent<WorldObjectsCreator>();
      WorldObjectsCreator.Init(_gameManager);
      SpawnPoolController = _scriptsCarrierGo.AddComponent<SpawnPoolController>();
      SpawnPoolController.Initialize(_gameManager);

      // Ground items get their own child object under the carrier, so they are removed too when
      // the carrier is destroyed.
      var gpGo = new GameObject();
      gpGo.name = "GroundPlacedItemsController";
      gpGo.transform.position = Vector3.zero;
      gpGo.transform.rotation = Quaternion.identity;
      GroundPlacedItemsController = gpGo.AddComponent<GroundPlacedItemsController>();
      gpGo.transform.parent = _scriptsCarrierGo.transform;
      GroundPlacedItemsController.Initialize();

      // Unlike the carrier components, this controller is taken from the scene and must exist. The
      // sun and item spawn controllers below are optional and skipped when absent.
      FishSpawnController = FindObjectOfType<FishSpawnController>();
      FishSpawnController.Initialize(_gameManager);
      var sunPlaceController = FindObjectOfType<RealSunPlaceController>();
      if(sunPlaceController != null)
      {
        sunPlaceController.Initialize(_gameManager);
      }

      ItemsSpawnManager = FindObjectOfType<ItemsSpawnManager>();
      if (ItemsSpawnManager != null)
      {
        ItemsSpawnManager.Initialize(_gameManager);
      }

      foreach (var spawnZone in FindObjectsOfType<SpawnZone>())
      {
        spawnZone.Init(_gameManager);
      }
      // Producer placers are handed to the SpawnPoolController created above, so it has to be set
      // up before this loop.
      foreach (var producersZone in FindObjectsOfType<ResourceProducersSpawnZone>())
      {
        foreach (var placer in producersZone.ResourceProducerPlacers)
        {
          SpawnPoolController.EnableProducerPlacer(placer);
        }
      }
      // Each animal zone has its API initialized before it is activated.
      foreach (var animalsZone in FindObjectsOfType<AnimalsSpawnZone>())
      {
        animalsZone.InitializeZoneApi();
        animalsZone.ActivateZone();
      }
    }

    private void CreateCarrierGo()
    {
      _scriptsCarrierGo = new GameObject();
      _scriptsCarrierGo.name = "ScriptsCarrier";
      _scriptsCarrierGo.transform.parent = gameObject.transform;
      _scriptsCarrierGo.transform.localPosition = Vector3.zero;
      _scriptsCarrierGo.transform.localRotation = Quaternion.identity;
    }


    public void OnStartGame()
    {
      _gameManager.DataManager.Analytics.LogScreen("GameStart");
      _gameManager.SoundManager.StopMusic("exigence", 0f);
      _gameManager.DisplayManager.ClearUi();

      Player = FindObjectOfType<PlayerViewController>();
      Player.Init(_gameManager);

      _gameManager.DataManager.SocialManager.RatingsController.DeserializeRatingsToModel();

      LoadCurrentIslandObjects();

      // Init replaces the event list each time, so running OnStartGame again discards the previous
      // events before the drone event starts.
      _gameManager.InGameEventManager.Init(_gameManager);
      _gameManager.InGameEventManager.StartEvent(InGameEvents.DroneFlying);
    }

    #endregion

    #region UnloadingObjects

    public void ClearAllSubmanagers()
    {
      // Destroying the carrier removes every component added in LoadCurrentIslandObjects, along
      // with the ground items child. The scene-found FishSpawnController is only dereferenced, not
      // destroyed.
      Destroy(_scriptsCarrierGo);
      FarmingManager = null;
      ConstructionManager = null;
      WorldObjectsCreator = null;
      GroundPlacedItemsController = null;
      WorldController = null;
      FishSpawnController = null;
    }

    #endregion

    #region Saving

    /// <summary>
    /// Reads the farm, ground item and construction submanagers, so it is only valid after
    /// LoadCurrentIslandObjects and before ClearAllSubmanagers.
    /// </summary>
    public SceneSaveModel GetModel()
    {
      var model = new SceneSaveModel
      {
        SceneName = CurrentScene,
        GardenBeds = FarmingManager.GetItemsToSerialize(),
        GroundItems = GroundPlacedItemsController.GetItemsToSerialize(),
        ConstructionObjects = ConstructionManager.GetSerializedConstructionObjects(),
      };
      return model;
    }

    #endregion

    #region Restoring

    public void SetDefaultSceneSettings()
    {
      // Starting time values come from the common parameters, and UpdateDayData runs after both
      // are set.
      WorldController.GameTimeController.SetCurrentCycleTime(_gameManager.DataManager.CommonParameters.StartGameCycleTime);
      WorldController.GameTimeController.SetCurrentGameDay(_gameManager.DataManager.CommonParameters.StartGameDay);
      WorldController.GameTimeController.UpdateDayData();

      PrePlacedConstructions prePlacedContructions = FindObjectOfType<PrePlacedConstructions>();

      if (prePlacedContructions != null)
      {
        // Every pre-placed construction is saved as this one item, taking its max condition points
        // as HP and its first name as the base item name.
        ItemBase initialConstruction = FactoryManager.ItemBasePool.GetItem("wood_foundation");

        ConstructionObject[] constructionObjects = prePlacedContructions.GetComponentsInChildren<ConstructionObject>();

        if (constructionObjects != null)
        {
          List<ConstructionObjectSaveModel> initialConstructions = new List<ConstructionObjectSaveModel>();

          foreach (ConstructionObject constructionObject in constructionObjects)
          {
            ConstructionObjectSaveModel constructionModel = new ConstructionObjectSaveModel();

            constructionModel.Position = constructionObject.transform.position;
            constructionModel.Rotation = constructionObject.transform.rotation.eulerAngles;
            constructionModel.Hp = initialConstruction.MaxConditionPoints;
            constructionModel.BaseItemName = initialConstruction.Names[0];
            constructionModel.CustomObjects = new List<CustomConstructionObjectSaveModel>();
            // The id comes from the scene object itself; position and rotation are copied as world
            // position and Euler angles.
            constructionModel.Id = constructionObject.GenerateId();

            initialConstructions.Add(constructionModel);
          }

          // The scene placeholders are destroyed once their rebuilt copies exist.
          ConstructionManager.RebuildMapConstructions(initialConstructions);

          Destroy(prePlacedContructions.gameObject);
        }
      }
    }

    public void RestoreFromModel(SaveModel saveModel)
    {
      // Day and cycle time come from the save, and then the time since the last login is added.
      // The int cast drops fractional seconds, so 90.7 s adds 90.
      WorldController.GameTimeController.SetCurrentGameDay(saveModel.PlayerSaveModel.CurrentGameDay);
      WorldController.GameTimeController.SetCurrentCycleTime(saveModel.PlayerSaveModel.CurrentCycleTime);
      WorldController.GameTimeController.AddRealTimeSeconds((int)Player.TimeDiffSinceLastLogin.TotalSeconds);

      // Pre-placed constructions are removed even when the save has no data for this scene.
      PrePlacedConstructions prePlacedContructions = FindObjectOfType<PrePlacedConstructions>();

      if (prePlacedContructions != null)
      {
        Destroy(prePlacedContructions.gameObject);
      }

      // Scene data is looked up by CurrentScene. A missing scene entry or a null list just skips
      // that part of the restore.
      if (saveModel.AllScenesSaveModel.ScenesData.ContainsKey(_gameManager.LevelManager.CurrentScene))
      {
        var scene = saveModel.AllScenesSaveModel.ScenesData[_gameManager.LevelManager.CurrentScene];
        if (scene.ConstructionObjects != null)
        {
          _gameManager.LevelManager.ConstructionManager.RebuildMapConstructions(scene.ConstructionObjects);
        }
        if (scene.GroundItems != null)
        {
          _gameManager.LevelManager.GroundPlacedItemsController.PlaceSavedItems(scene.GroundItems, _gameManager);
        }
      }

      // Farming data is refreshed and loot is spawned whether or not scene data was found.
      _gameManager.LevelManager.FarmingManager.RefreshFarmingData();

      LootManager lootManager = FindObjectOfType<LootManager>();
      if (lootManager != null)
      {
        lootManager.Init(_gameManager);
        lootManager.SpawnLoot();
      }
    }

    #endregion

    #endregion
  }
}
