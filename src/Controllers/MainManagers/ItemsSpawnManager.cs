/*
 * Periodically spawns floating items (wood, leaves, metal, loot boxes and bottles) at randomly
 * chosen spawn points once Initialize has run. Update counts each kind's own timer down by frame
 * time. When a timer reaches zero, the matching Spawn method creates an item if that kind is below
 * its cap, drops destroyed items from its list and draws a new random delay. Each kind keeps its
 * own list of live controllers, and spawned objects are parented under one root object.
 */
using System.Collections.Generic;
using Controllers.CraftResources;
using UnityEngine;

namespace Controllers.MainManagers
{
  public class ItemsSpawnManager : MonoBehaviour
  {
    /// <summary>
    /// Marker objects whose position sets where an item appears and whose forward vector is handed
    /// to the item.
    /// </summary>
    public List<GameObject> SpawnPoints;
    public GameObject SwimWoodPrefab;
    public GameObject SwimLeavesPrefab;
    public GameObject SwimMetalPrefab;
    public GameObject SwimBoxPrefab;
    public GameObject SwimBottlePrefab;

    GameManager _gameManager;
    /// <summary>
    /// Seconds left until each kind's next spawn attempt; a value at or below zero triggers the
    /// attempt on the next Update.
    /// </summary>
    private float _timeToSpawnWood;
    private float _timeToSpawnBottle;
    private float _timeToSpawnLeaves;
    private float _timeToSpawnMetal;
    private float _timeToSpawnLootBox;

    /// <summary>
    /// Delay ranges in seconds and caps on tracked items per kind. A delay is drawn between MIN and
    /// MAX after every attempt, whether or not an item spawned.
    /// </summary>
    private const float WOOD_SPAWN_TIME_MIN = 2f;
    private const float WOOD_SPAWN_TIME_MAX = 10f;
    private const int WOOD_MAX_AMOUNT = 10;
    private const float LEAVES_SPAWN_TIME_MIN = 2f;
    private const float LEAVES_SPAWN_TIME_MAX = 10f;
    private const int LEAVES_MAX_AMOUNT = 10;
    private const float METAL_SPAWN_TIME_MIN = 4f;
    private const float METAL_SPAWN_TIME_MAX = 18f;
    private const int METAL_MAX_AMOUNT = 7;
    private const float LOOT_SPAWN_TIME_MIN = 20f;
    private const float LOOT_SPAWN_TIME_MAX = 60f;
    private const int LOOT_MAX_AMOUNT = 2;
    private const float BOTTLE_SPAWN_TIME_MIN = 20f;
    private const float BOTTLE_SPAWN_TIME_MAX = 60f;
    private const int BOTTLE_MAX_AMOUNT = 2;

    private bool _initialized;

    private GameObject _spawnRoot;

    /// <summary>
    /// Entries compare equal to null by Unity's equality once their object is destroyed, and they
    /// are pruned only when that kind next attempts a spawn.
    /// </summary>
    private List<SwimmingItemController> _woodList = new List<SwimmingItemController>();
    private List<SwimmingItemController> _leavesList = new List<SwimmingItemController>();
    private List<SwimmingItemController> _metalList = new List<SwimmingItemController>();
    private List<SwimmingItemController> _boxList = new List<SwimmingItemController>();
    private List<SwimmingItemController> _bottlesList = new List<SwimmingItemController>();

    public void Initialize(GameManager gameManager)
    {
      _gameManager = gameManager;

      // The first attempts come after 2 s for wood and leaves, 5 s for metal, 12 s for loot boxes
      // and 20 s for bottles; later delays come from the ranges.
      _timeToSpawnWood = WOOD_SPAWN_TIME_MIN;
      _timeToSpawnLeaves = LEAVES_SPAWN_TIME_MIN;
      _timeToSpawnMetal = 5f;
      _timeToSpawnLootBox = 12f;
      _timeToSpawnBottle = 20f;

      _spawnRoot = new GameObject("ItemSpawnRoot");
      _spawnRoot.transform.position = Vector3.zero;
      _spawnRoot.transform.rotation = Quaternion.identity;

      foreach (var spawnPoint in SpawnPoints)
      {
        // Spawn point meshes are hidden so the markers are invisible during play.
        var mr = spawnPoint.GetComponent<MeshRenderer>();
        if (mr != null)
        {
          mr.enabled = false;
        }
      }

      // Update does nothing until this flag is set, so the timers only run after Initialize.
      _initialized = true;
    }

    void Update()
    {
      if (!_initialized)
      {
        return;
      }
      float deltaTime = Time.deltaTime;
      // Each countdown is independent, so several kinds can spawn in the same frame.
      _timeToSpawnWood -= deltaTime;
      if (_timeToSpawnWood <= 0)
      {
        SpawnWood();
      }
      _timeToSpawnLeaves -= deltaTime;
      if (_timeToSpawnLeaves <= 0)
      {
        SpawnLeaves();
      }
      _timeToSpawnMetal -= deltaTime;
      if (_timeToSpawnMetal <= 0)
      {
        SpawnMetal();
      }
      _timeToSpawnLootBox -= deltaTime;
      if (_timeToSpawnLootBox <= 0)
      {
        SpawnLootBox();
      }
      _timeToSpawnBottle -= deltaTime;
      if (_timeToSpawnBottle <= 0)
      {
        SpawnBottle();
      }
    }

    void SpawnWood()
    {
      // The cap is checked before pruning, so a destroyed item still counts on this attempt. With
      // 10 wood tracked and one destroyed, nothing spawns, the list drops to 9, and the next
      // attempt spawns.
      if (_woodList.Count < WOOD_MAX_AMOUNT)
      {
        var go = Instantiate(SwimWoodPrefab);
        // The integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
        // picked.
        var swimPoint = SpawnPoints[Random.Range(0, SpawnPoints.Count)];
        go.transform.parent = _spawnRoot.transform;
        go.transform.position = swimPoint.transform.position;
        var swimItemController = go.GetComponent<SwimmingItemController>();
        swimItemController.Initialize(swimPoint.transform.forward);
        _woodList.Add(swimItemController);
      }
      // Destroyed entries are collected first because removing from the list inside foreach would
      // invalidate the enumerator; each Remove(null) then drops one null entry.
      var removeWoodList = new List<SwimmingItemController>();
      foreach (var swimmingItemController in _woodList)
      {
        if (swimmingItemController == null)
        {
          removeWoodList.Add(swimmingItemController);
        }
      }
      foreach (var removeWood in removeWoodList)
      {
        _woodList.Remove(removeWood);
      }
      // The new delay replaces the timer instead of being added to it, so any overshoot below zero
      // is discarded.
      _timeToSpawnWood = Random.Range(WOOD_SPAWN_TIME_MIN, WOOD_SPAWN_TIME_MAX);
    }

    /// <summary>
    /// Same flow as SpawnWood, for leaves: cap 10, delay 2 to 10 s.
    /// </summary>
    void SpawnLeaves()
    {
      if (_leavesList.Count < LEAVES_MAX_AMOUNT)
      {
        var go = Instantiate(SwimLeavesPrefab);
        var swimPoint = SpawnPoints[Random.Range(0, SpawnPoints.Count)];
        go.transform.parent = _spawnRoot.transform;
        go.transform.position = swimPoint.transform.position;
        var swimItemController = go.GetComponent<SwimmingItemController>();
        swimItemController.Initialize(swimPoint.transform.forward);
        _leavesList.Add(swimItemController);
      }
      var removeList = new List<SwimmingItemController>();
      foreach (var swimmingItemController in _leavesList)
      {
        if (swimmingItemController == null)
        {
          removeList.Add(swimmingItemController);
        }
      }
      foreach (var removeItem in removeList)
      {
        _leavesList.Remove(removeItem);
      }
      _timeToSpawnLeaves = Random.Range(LEAVES_SPAWN_TIME_MIN, LEAVES_SPAWN_TIME_MAX);
    }

    /// <summary>
    /// Same flow, for bottles: cap 2, delay 20 to 60 s.
    /// </summary>
    void SpawnBottle()
    {
      if (_bottlesList.Count < BOTTLE_MAX_AMOUNT)
      {
        var go = Instantiate(SwimBottlePrefab);
        var swimPoint = SpawnPoints[Random.Range(0, SpawnPoints.Count)];
        go.transform.parent = _spawnRoot.transform;
        go.transform.position = swimPoint.transform.position;
        var swimItemController = go.GetComponent<SwimmingItemController>();
        swimItemController.Initialize(swimPoint.transform.forward);
        _bottlesList.Add(swimItemController);
      }
      var removeList = new List<SwimmingItemController>();
      foreach (var swimmingItemController in _bottlesList)
      {
        if (swimmingItemController == null)
        {
          removeList.Add(swimmingItemController);
        }
      }
      foreach (var removeItem in removeList)
      {
        _bottlesList.Remove(removeItem);
      }
      _timeToSpawnBottle = Random.Range(BOTTLE_SPAWN_TIME_MIN, BOTTLE_SPAWN_TIME_MAX);
    }

    /// <summary>
    /// Same flow, for metal: cap 7, delay 4 to 18 s.
    /// </summary>
    void SpawnMetal()
    {
      if (_metalList.Count < METAL_MAX_AMOUNT)
      {
        var go = Instantiate(SwimMetalPrefab);
        var swimPoint = SpawnPoints[Random.Range(0, SpawnPoints.Count)];
        go.transform.parent = _spawnRoot.transform;
        go.transform.position = swimPoint.transform.position;
        var swimItemController = go.GetComponent<SwimmingItemController>();
        swimItemController.Initialize(swimPoint.transform.forward);
        _metalList.Add(swimItemController);
      }
      var removeList = new List<SwimmingItemController>();
      foreach (var swimmingItemController in _metalList)
      {
        if (swimmingItemController == null)
        {
          removeList.Add(swimmingItemController);
        }
      }
      foreach (var removeItem in removeList)
      {
        _metalList.Remove(removeItem);
      }
      _timeToSpawnMetal = Random.Range(METAL_SPAWN_TIME_MIN, METAL_SPAWN_TIME_MAX);
    }
    /// <summary>
    /// Same flow, for loot boxes: cap 2, delay 20 to 60 s.
    /// </summary>
    void SpawnLootBox()
    {
      if (_boxList.Count < LOOT_MAX_AMOUNT)
      {
        var go = Instantiate(SwimBoxPrefab);
        var swimPoint = SpawnPoints[Random.Range(0, SpawnPoints.Count)];
        go.transform.parent = _spawnRoot.transform;
        go.transform.position = swimPoint.transform.position;
        var swimItemController = go.GetComponent<SwimmingItemController>();
        swimItemController.Initialize(swimPoint.transform.forward);
        _boxList.Add(swimItemController);
      }
      var removeList = new List<SwimmingItemController>();
      foreach (var swimmingItemController in _boxList)
      {
        if (swimmingItemController == null)
        {
          removeList.Add(swimmingItemController);
        }
      }
      foreach (var removeItem in removeList)
      {
        _boxList.Remove(removeItem);
      }
      _timeToSpawnLootBox = Random.Range(LOOT_SPAWN_TIME_MIN, LOOT_SPAWN_TIME_MAX);
    }

  }
}
