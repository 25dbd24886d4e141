/*
 * Runs the player character: Init builds and wires the crafting, respawn, movement, touch picking,
 * inventory, equipment, HUD and screen-effect parts, gathers no-construction-zone colliders, and
 * only then sets Initialized so OnUpdate starts doing work. While the player is alive, each update
 * advances stats, the auto-aim and nearby-item targets, the no-build check, the running player
 * action, keyboard input, the use-button hold timer and a throttled screen-centre raycast that
 * drives the HUD label and highlight. UI button handlers turn taps into equipment calls, movement
 * flags or interactions found by a raycast from the screen centre. Damage can lead to a death
 * sequence, and GetModel and RestoreDataFromSaveModel move position, stats, skills and inventory
 * to and from a save model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Controllers;
using Controllers.Characters;
using Controllers.World;
using Controllers.World.Base;
using Models.Interactive;
using UnityEngine;
using static Controllers.Characters.Behaviours.BasicLifeFormBehavior;
using Controllers.CraftResources;
using Controllers.Effects;
using Controllers.PlayerActions;
using Models.MapConstructions;
using Models.PlayerItems;
using Models.SaveModels;
using NGUI.Scripts.Internal;
using UI;
using BaseInteractiveReference = Controllers.BaseInteractiveReference;
using Character = Models.Character;

namespace Models
{
    /// <summary>
    /// Player-specific Character that shares its per-frame OnUpdate, inventory, stats manager and
    /// death flag with the base class and adds input, interaction and save handling.
    /// </summary>
    public class PlayerViewController : Character
	{
        public GameObject CarryObjectPoint;
        public Camera PlayerCamera;
        /// <summary>
        /// Item currently offered for pickup; UpdateNearWorldItem sets it, and UpdateGetItem or a
        /// successful pickup clears it.
        /// </summary>
        public WorldItem NearWorldItem;
        /// <summary>
        /// Auto-aim target, kept only while AutoAimMode is on; UpdateNearAnimal fills it and
        /// UpdateAutoAim releases it.
        /// </summary>
        public BasicLifeForm NearAnimal;
        public CameraShaking CameraShaking;

        /// <summary>
        /// Added lazily the first time Space is pressed, so touch-only play never creates it.
        /// </summary>
        private KeyboardInputController _keyboardInputController;
        /// <summary>
        /// Object the player is carrying; while it is set, the next use tap or grab places it
        /// instead of interacting with anything.
        /// </summary>
        private IMoveable _currentMoveableObj;
        /// <summary>
        /// Hold state written by UseButtonPressed and read each frame by CheckUseButton to tell a
        /// tap from a long press.
        /// </summary>
        private bool _useButtonPressed;
        private float _useButtonPressTime;
        /// <summary>
        /// Seconds the use button must be held before the press counts as a grab instead of a tap.
        /// </summary>
        private const float UseButtonPressTreshold = 1f;
        /// <summary>
        /// Reach in world units for every interaction raycast; the water floor probe uses 60
        /// percent of it.
        /// </summary>
        private const float USE_OBJECT_DISTANCE = 5f;
        private GameManager _gameManager;
        /// <summary>
        /// The one interactive whose highlight view is on, so it can be turned off when the aim
        /// moves elsewhere.
        /// </summary>
        private IBaseInteractive _lastInteractiveObject;
        /// <summary>
        /// Countdown to the next screen-centre raycast. It starts at 0.2 so the first check comes
        /// soon after start, then resets to 1 for one check per second.
        /// </summary>
        private float _raycastTimer = 0.2f;

        public Transform CachedTransform { get; private set; }
        public FpsControls MoveController { get; private set; }
        public PlayerInterfaceController Interface { get; private set; }
        public PlayerEquipmentController PlayerEquipmentController { get; private set; }
        public PlayerRespawnController RespawnController { get; private set; }
        public ScreenEffectsController ScreenEffects { get; private set; }
        public bool AutoAimMode { get; private set; }
        public bool Initialized { get; private set; }
        public bool CanBuild { get; private set; }

        /// <summary>
        /// Non-null only for the duration of an interactive's Use call in TryUseObject.
        /// </summary>
        public IBaseInteractive CurrentUsableObject { get; set; }

        public PlayerCommonParameters PlayerParams { get; private set; }
        /// <summary>
        /// While non-null, attack and reload taps are ignored; UpdatePlayerActions clears it once
        /// the action reports IsDone.
        /// </summary>
        public BasePlayerAction CurrentPlayerAction { get; set; }

        public TouchItemPicker TouchItemPicker { get; set; }

        private void Start()
        {
            // Looked up in Start rather than Init so MakeDamage can shake the camera regardless of
            // when Init runs.
            CameraShaking = GetComponent<CameraShaking>();
        }

        public override void Init(GameManager gameManager = null)
        {
            // Kept locally for MapButtonClicked; other members go through the inherited
            // GameManager property.
            _gameManager = gameManager;
            base.Init(gameManager);

            PlayerParams = GameManager.DataManager.CommonParameters;

            CachedTransform = transform;

            CraftController = new CraftController();
            CraftController.Init(gameManager);

            RespawnController = new PlayerRespawnController();
            RespawnController.Initialize(gameManager);

            MoveController = GetComponent<FpsControls>();
            MoveController.Initialize();

            // The camera sits on the movement controller's pivot, so this lookup must follow
            // MoveController's initialization.
            PlayerCamera = MoveController.CameraPivot.gameObject.GetComponent<Camera>();

            // Added at runtime instead of being expected on the prefab, then given this player as
            // its owner.
            TouchItemPicker = gameObject.AddComponent<TouchItemPicker>();
            TouchItemPicker.Initialize(this);

            // A fresh inventory is created here; RestoreDataFromSaveModel later fills its slots
            // from a save.
            Inventory = new Inventory();
            Inventory.Init();
            Inventory.PlayerInventory = true;

            PlayerEquipmentController = gameObject.GetComponent<PlayerEquipmentController>();

		    // The HUD controller is also added at runtime; Interface.Init receives this player
		    // before the equipment controller is initialized below.
		    Interface = gameObject.AddComponent<PlayerInterfaceController>();
            Interface.Init(this);

            PlayerEquipmentController.Initialize(gameManager);
            ScreenEffects = GetComponent<ScreenEffectsController>();
            ScreenEffects.Initialize(gameManager);

            // Zones are gathered once, at Init. Zones without a Collider are skipped, and zones
            // created later are never checked.
            var noConstructionZone = FindObjectsOfType<NoConstructionZoneController>();
            foreach (var ncz in noConstructionZone)
            {
                var collider = ncz.GetComponent<Collider>();
                if (collider != null)
                {
                    _noConstructionZoneColliders.Add(collider);
                }
            }

            // OnUpdate returns at once until this flag is set, so nothing per-frame touches the
            // components created above before they exist.
            Initialized = true;
        }

        protected override void OnUpdate(float deltaTime)
        {
            if (!Initialized)
                return;

            // After death no stats, input, raycasts or crafting are updated.
            if (IsDead)
                return;

            base.OnUpdate(deltaTime);

            PlayerStatsManager.UpdateMainPlayerStats(deltaTime);

            if (AutoAimMode)
                UpdateAutoAim();

            UpdateGetItem();
            UpdateNoConstructionZone(deltaTime);
            // Runs before input handling, so an action finishing this frame already frees the
            // attack and reload buttons.
            UpdatePlayerActions();
            
            CheckControls();
            CheckUseButton();
            CheckRaycastTimer(deltaTime);

            CraftController.Update(deltaTime);
        }

        /// <summary>
        /// Steps the current action with Time.deltaTime and drops it as soon as it reports IsDone.
        /// </summary>
        private void UpdatePlayerActions()
        {
            if (CurrentPlayerAction != null)
            {
                CurrentPlayerAction.OnUpdate(Time.deltaTime);
                if (CurrentPlayerAction.IsDone)
                {
                    CurrentPlayerAction = null;
                }
            }
        }

        /// <summary>
        /// Sets IsDead first so OnUpdate and MakeDamage stop acting. It stops the underwater loop,
        /// which would otherwise keep playing because SetUnderwaterMode is no longer reached, then
        /// removes the HUD and locks the controls before the camera animation starts.
        /// </summary>
        public override void ProcessDeath()
        {
            IsDead = true;
            if (IsUnderWater)
            {
                GameManager.SoundManager.StopGameFx("underwater_sounds");
            }

            Destroy(Interface.MainHud.gameObject);
            MoveController.Locked = true;

            StartCoroutine(ProcessDeathAnimation());
        }

        /// <summary>
        /// Death camera: equipment is disabled, the camera's local rotation is blended toward a
        /// pitch of -90 degrees with yaw and roll kept, then after a half-second pause the
        /// AfterDeathPanel view is shown and initialized.
        /// </summary>
        IEnumerator ProcessDeathAnimation()
        {
            PlayerEquipmentController.DisableCurrentController();
            Transform cameraTransform = PlayerCamera.transform;
            Quaternion startQuaternion = cameraTransform.localRotation;
            Vector3 eulerAngles = cameraTransform.localRotation.eulerAngles;
            // In Unity a negative x rotation pitches upward, so the end pose faces straight up
            // relative to the camera's parent.
            eulerAngles.x = -90;
            Quaternion endQuaternion = Quaternion.Euler(eulerAngles);

            float t = 0;
            while (t < 1)
            {
                // t grows by frame time, so the blend takes about one second (around 60 frames at
                // 60 fps). Quaternion.Lerp clamps t, so overshooting 1 on the last step lands
                // exactly on the end pose.
                t += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                cameraTransform.localRotation = Quaternion.Lerp(startQuaternion, endQuaternion, t);
            }

            yield return new WaitForSeconds(0.5f);

            var view = GameManager.DisplayManager.ShowView("AfterDeathPanel");
            view.Init(GameManager);
            Debug.Log("killer--PlayerViewController--Die");
            MyAdvertisementManager.OnShowNativeAds(10);
        }

        /// <summary>
        /// The first Space press both jumps and switches to PC controls; nothing here turns
        /// PcControlsMode back off, so keyboard input is then processed every frame.
        /// </summary>
        private void CheckControls()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                JumpButtonClicked(null);

                MoveController.PcControlsMode = true;
                if (_keyboardInputController == null)
                {
                    _keyboardInputController = gameObject.AddComponent<KeyboardInputController>();
                }
            }

            if (MoveController.PcControlsMode && _keyboardInputController != null)
            {
                _keyboardInputController.ProcessInput(this);
            }
        }

        /// <summary>
        /// Long-press action. If something is already carried it is placed and false is returned.
        /// Otherwise an IMoveable on the object at the screen centre within reach is grabbed and
        /// remembered, and true is returned only when its Grab accepts this player.
        /// </summary>
        private bool GrabItem()
        {
            if (_currentMoveableObj != null)
            {
                _currentMoveableObj.Place();
                _currentMoveableObj = null;
                return false;
            }

            // Viewport point (0.5, 0.5) is the centre of Camera.main; all interaction raycasts aim
            // from there.
            var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            if (RaycastIgnorePlayer(ray, out hit, USE_OBJECT_DISTANCE))
            {
                if (hit.collider != null)
                {
                    Interface.MainHud.SetCenterInfoText(string.Empty);

                    var moveable = hit.collider.gameObject.GetComponent<IMoveable>();
                    if (moveable != null)
                    {
                        if (moveable.Grab(this))
                        {
                            _currentMoveableObj = moveable;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Once per second, casts from the screen centre and updates the HUD centre label and the
        /// highlighted interactive; on other frames it only counts down.
        /// </summary>
        private void CheckRaycastTimer(float deltaTime)
        {
            if (_raycastTimer < 0)
            {
                var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

                RaycastHit hit;
                if (RaycastIgnorePlayer(ray, out hit, USE_OBJECT_DISTANCE))
                {
                    if (hit.collider != null)
                    {
                        // The label is cleared first, then producer, world item and inventory box
                        // each overwrite it in that order, so if an object has several of these
                        // the last match wins.
                        Interface.MainHud.SetCenterInfoText(string.Empty);

                        var producer = hit.collider.gameObject.GetComponent<ResourceProducer>();
                        if (producer != null)
                        {
                            Interface.MainHud.SetCenterInfoText(producer.ProducerType.ToString());
                        }

                        var worldItem = hit.collider.gameObject.GetComponent<WorldItem>();
                        if (worldItem != null)
                        {
                            // Uses the localized item name when LocalizedName is non-empty,
                            // otherwise falls back to the raw ItemType text.
                            Interface.MainHud.SetCenterInfoText(!string.IsNullOrEmpty(worldItem.ItemHolder.Item.LocalizedName) ? Localization.Get(worldItem.ItemHolder.Item.LocalizedName) : worldItem.ItemType);
                        }

                        var inventoryBox = hit.collider.gameObject.GetComponent<InventoryBox>();
                        if (inventoryBox != null)
                        {
                            Interface.MainHud.SetCenterInfoText(inventoryBox.Name);
                        }

                        var interactiveObj = hit.collider.gameObject.GetComponent<IBaseInteractive>();
                        if (interactiveObj != null)
                        {
                            // Highlight only changes when the aimed interactive differs: the old
                            // one's view is disabled before the new one's is enabled, so at most
                            // one stays highlighted.
                            if (_lastInteractiveObject != interactiveObj)
                            {
                                if (_lastInteractiveObject != null)
                                    _lastInteractiveObject.DisableInteractiveView();

                                _lastInteractiveObject = interactiveObj;
                                interactiveObj.EnableInteractiveView();
                            }
                        }
                        else
                        {
                            if (_lastInteractiveObject != null)
                            {
                                _lastInteractiveObject.DisableInteractiveView();
                                _lastInteractiveObject = null;
                            }
                        }
                    }
                    else
                    {
                        Interface.MainHud.SetCenterInfoText(string.Empty);
                        if (_lastInteractiveObject != null)
                        {
                            _lastInteractiveObject.DisableInteractiveView();
                            _lastInteractiveObject = null;
                        }
                    }
                }
                else
                {
                    Interface.MainHud.SetCenterInfoText(string.Empty);
                    if (_lastInteractiveObject != null)
                    {
                        _lastInteractiveObject.DisableInteractiveView();
                        _lastInteractiveObject = null;
                    }
                }

                // With 60 fps this gives roughly one raycast per 60 frames. Because the test is
                // strictly below zero, a timer landing exactly on 0 waits one more frame.
                _raycastTimer = 1;
            }
            else
            {
                _raycastTimer -= deltaTime;
            }
        }

        /// <summary>
        /// Turns hold time into tap or long press. Example: held 0.4 s then released, the fill
        /// shows 0.4 and the release branch sees 0.4 &lt; 1 and calls UseButtonClicked. Held past 1
        /// s, GrabItem fires while the button is still down and the pressed flag is cleared; the
        /// next frame's release branch sees a time above the threshold, so it only resets.
        /// </summary>
        private void CheckUseButton()
        {
            if (_useButtonPressed)
            {
                _useButtonPressTime += Time.deltaTime;
                // The fill ratio equals seconds held over the threshold, e.g. 0.25 s gives a
                // quarter-filled button.
                Interface.MainHud.ActionButtons.UseButton.FillSprite.fillAmount = (_useButtonPressTime / UseButtonPressTreshold);
                if (_useButtonPressTime > UseButtonPressTreshold)
                {
                    GrabItem();
                    Interface.MainHud.ActionButtons.UseButton.FillSprite.fillAmount = 0;
                    // Clearing the flag here means a long hold triggers GrabItem once, even if the
                    // finger stays down.
                    _useButtonPressed = false;
                }
            }
            else if (_useButtonPressTime > 0)
            {
                if (_useButtonPressTime < UseButtonPressTreshold)
                {
                    UseButtonClicked(null);
                }

                Interface.MainHud.ActionButtons.UseButton.FillSprite.fillAmount = 0;
                _useButtonPressTime = 0;
            }
        }

        /// <summary>
        /// Only records the state; all timing happens in CheckUseButton on the next updates.
        /// </summary>
        public void UseButtonPressed(GameObject go, bool pressed)
        {
            _useButtonPressed = pressed;
        }

        /// <summary>
        /// Tap action. It places a carried object if there is one. Otherwise, for the object at the
        /// screen centre within reach, it tries in order: a raft item's Use, then any interactive
        /// (direct or through a reference), then picking up a world item. The first that applies
        /// ends the search.
        /// </summary>
        public void UseButtonClicked(GameObject go)
        {
            if (_currentMoveableObj != null)
            {
                _currentMoveableObj.Place();
                _currentMoveableObj = null;
                return;
            }

            var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));

            RaycastHit hit;
            if (RaycastIgnorePlayer(ray, out hit, USE_OBJECT_DISTANCE))
            {
                if (hit.collider != null)
                {
                    var hitObject = hit.collider.gameObject;

                    var raftItem = hitObject.GetComponent<RaftInteractiveItemController>();
                    if (raftItem != null)
                    {
                        raftItem.Use(this);
                        return;
                    }

                    if (TryUseObject(hitObject)) 
                        return;
                    TryGetObject(hitObject);
                }
            }
        }

        /// <summary>
        /// CurrentUsableObject is exposed only while Use runs. True is returned whenever an
        /// interactive was found, whatever Use did.
        /// </summary>
        private bool TryUseObject(GameObject obj)
        {
            var interactiveObj = GetInteractiveObject(obj);
            if (interactiveObj != null)
            {
                CurrentUsableObject = interactiveObj;
                interactiveObj.Use(this);
                
                CurrentUsableObject = null;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true for any WorldItem, even when Inventory.Add refuses it. On success it clears
        /// NearWorldItem if it was this item, then removes the item through the spawn pool, falling
        /// back to the world objects creator when the pool reports it did not own the item.
        /// </summary>
        private bool TryGetObject(GameObject obj)
        {
            var worldItem = obj.GetComponent<WorldItem>();
            if (worldItem != null)
            {
                var itemHolder = worldItem.ItemHolder;
                if (Inventory.Add(itemHolder))
                {
                    if (NearWorldItem == worldItem)
                    {
                        NearWorldItem = null;
                    }

                    var result = GameManager.LevelManager.SpawnPoolController.RemoveWorldItem(worldItem);
                    if (!result)
                    {
                        GameManager.LevelManager.WorldObjectsCreator.RemoveWorldItem(worldItem);
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks for IBaseInteractive on the hit object first; only if none is there does it
        /// resolve one through a BaseInteractiveReference on that object. It returns null when
        /// neither exists.
        /// </summary>
        private IBaseInteractive GetInteractiveObject(GameObject mainGameObject)
        {
            var interactiveObj = mainGameObject.GetComponent<IBaseInteractive>();
            if (interactiveObj == null)
            {
                var reference = mainGameObject.GetComponent<BaseInteractiveReference>();
                if (reference != null)
                {
                    interactiveObj = reference.GetInteractive();
                }
            }
            return interactiveObj;
        }

        public void InventoryButtonClicked(GameObject go)
        {
            if (Interface.InventoryPanel.IsShowing)
                Interface.InventoryPanel.Hide();
            else
            {
                Interface.InventoryPanel.Show();
                // Refresh follows Show so the panel content matches the inventory at the moment it
                // opens.
                Interface.InventoryPanel.Refresh();
            }
        }

        public void StatsPanelButtonClicked(GameObject go)
        {
            if (Interface.StatsPanel.IsShowing)
                Interface.StatsPanel.Hide();
            else
                Interface.StatsPanel.Show();

        }

        /// <summary>
        /// Always requests a jump. In water it also probes downward from a point 0.5 units ahead
        /// and 1 unit up, over 3 units (5 × 0.6). If that ray hits a hitable whose object is a
        /// ConstructionObject, the player is moved to the probe point. Example: standing at y = 0
        /// facing +z, the player moves to (0, 1, 0.5).
        /// </summary>
        public void JumpButtonClicked(GameObject go)
        {
            MoveController.Jump = true;
            if (MoveController.InWaterMode)
            {
                //check that we are close to the floor - otherwise we have to jump.
                var forwardVector = CachedTransform.TransformDirection(new Vector3(0, 0, 1));
                var floorCheckPoint = CachedTransform.position + forwardVector * 0.5f;
                floorCheckPoint.y += 1;
                var ray = new Ray(floorCheckPoint, Vector3.down);

                RaycastHit hit;
                if (RaycastIgnorePlayer(ray, out hit, USE_OBJECT_DISTANCE*0.6f))
                {
                    var reference = hit.collider.gameObject.GetComponent<HitableReference>();
                    if (reference != null)
                    {
                        var obj = reference.HitableObject.gameObject.GetComponent<ConstructionObject>();
                        if (obj != null)
                        {
                            //we are close to the floor, so we have to get at it
                            CachedTransform.position = floorCheckPoint;
                        }
                    }
                }
            }
        }

        public void SprintButtonPressed(GameObject go, bool pressed)
        {
            // Movement speed is 8 while sprint is held and 4 otherwise, and run mode follows the
            // same flag.
            MoveController.Speed = !pressed ? 4 : 8;
            MoveController.RunMode = pressed;
        }

        public void StatsButtonClicked(GameObject go)
        {
            Interface.MainHud.ToggleView();
        }

        /// <summary>
        /// Ignored while a player action is running, so attacks can't overlap it.
        /// </summary>
        public void AttackButtonClicked(GameObject go)
        {
            if (CurrentPlayerAction != null)
            {
                return;
            }
            PlayerEquipmentController.AttackClicked();
        }


        /// <summary>
        /// Ignored while a player action is running, like attack.
        /// </summary>
        public void ReloadButtonClicked(GameObject go)
        {
            if (CurrentPlayerAction != null)
            {
                return;
            }
            PlayerEquipmentController.ReloadClicked();
        }

        /// <summary>
        /// Fetches FpsControls itself when called before Init has set MoveController.
        /// </summary>
        public void LockRotation(bool enableLock)
        {
            if (MoveController == null)
            {
                MoveController = GetComponent<FpsControls>();
            }

            MoveController.Locked = enableLock;
        }

        /// <summary>
        /// Same lazy lookup as LockRotation, and it drives the same Locked flag.
        /// </summary>
        public void LockMovement(bool enableLock)
        {
            if (MoveController == null)
            {
                MoveController = GetComponent<FpsControls>();
            }

            MoveController.Locked = enableLock;
        }

        /// <summary>
        /// Takes a target only when auto-aim is on, no target is held, and the squared distance is
        /// below 64 (8 units). The first qualifying caller wins, not the nearest one.
        /// </summary>
        public void UpdateNearAnimal(float sqrDistance, BasicLifeForm animal)
        {
            if (AutoAimMode)
            {
                if (NearAnimal == null)
                {
                    if (sqrDistance < 64f)
                    {
                        NearAnimal = animal;
                    }
                }
            }
        }

        /// <summary>
        /// Releases the target beyond a squared distance of 100 (10 units) or once it is in a dead
        /// state. A target gained within 8 units is therefore kept until it passes 10.
        /// </summary>
        public void UpdateAutoAim()
        {
            if (NearAnimal != null)
            {
                if (NearAnimal.SqrDistanceToPlayer > 100 || NearAnimal.Behaviour.CurrentState is BaseDeadState)
                {
                    NearAnimal = null;
                }
            }
        }

        /// <summary>
        /// Takes an item within a squared distance of 20 (about 4.5 units) when none is held. A
        /// held item whose ItemHolder has become null is dropped instead.
        /// </summary>
        public void UpdateNearWorldItem(float sqrDistance, WorldItem wItem)
        {
            if (NearWorldItem == null)
            {
                if (sqrDistance < 20f)
                {
                    NearWorldItem = wItem;
                }
            }
            else if (NearWorldItem.ItemHolder == null)
            {
                NearWorldItem = null;
            }
        }

        /// <summary>
        /// Releases the held item beyond a squared distance of 30 (about 5.5 units), leaving a band
        /// between acquiring and losing it.
        /// </summary>
        public void UpdateGetItem()
        {
            if (NearWorldItem != null)
            {
                if (NearWorldItem.SqrDistToPlayer > 30f)
                {
                    NearWorldItem = null;
                }
            }
        }

        private readonly List<Collider> _noConstructionZoneColliders = new List<Collider>();
        private float _constructionZoneCheckTimer = 1;

        /// <summary>
        /// First check after 1 second, then every 3 seconds. Zones are tested with their
        /// axis-aligned bounds, not their exact shape. The first zone containing the player sets
        /// CanBuild false and shows the marker. With no zones, or outside all of them, building is
        /// allowed. CanBuild stays false until the first check runs.
        /// </summary>
        private void UpdateNoConstructionZone(float timeDelta)
        {
            _constructionZoneCheckTimer -= timeDelta;

            if (_constructionZoneCheckTimer <= 0)
            {
                _constructionZoneCheckTimer = 3;
                if (Initialized)
                {
                    foreach (var ncz in _noConstructionZoneColliders)
                    {
                        if (ncz.bounds.Contains(CachedTransform.position))
                        {
                            CanBuild = false;
                            Interface.MainHud.EnableNoConstructionMarker(true);
                            return;
                        }
                    }
                    CanBuild = true;
                    Interface.MainHud.EnableNoConstructionMarker(false);
                }
            }
        }

        public void SetUnderwaterMode(bool underWater)
        {
            // The underwater loop starts or stops only on a change of state, so repeated calls
            // don't stack sounds.
            if (underWater != IsUnderWater)
            {
                if (underWater)
                {
                    GameManager.SoundManager.PlayGameFx("underwater_sounds", 0.1f, 1f, true);
                }
                else
                {
                    GameManager.SoundManager.StopGameFx("underwater_sounds");
                }
            }
            IsUnderWater = underWater;

            // Unlike the sound, equipment is told about underwater mode on every call with true,
            // not only on entering water.
            if (underWater)
            {
                PlayerEquipmentController.UnderwaterOn();    
            }
        }

        public void UseItem(ItemHolder itemHolder)
        {
            PlayerEquipmentController.OnQuickSlotClicked(itemHolder);
        }

        /// <summary>
        /// Hurt effects and the health loss apply only while health is above 0. Random.Range with
        /// int bounds excludes the max, so sounds 1 to 4 are picked. Example: health 10, damage 15
        /// leaves -5, and since the player isn't dead yet ProcessDeath runs.
        /// </summary>
        public void MakeDamage(float damage)
        {
            if (PlayerStatsManager.Health.CurrentValue > 0)
            {
                CameraShaking.Shake();
                var ind = UnityEngine.Random.Range(1, 5);
                GameManager.SoundManager.PlayGameFx("player_hurt_" + ind);
                Interface.MainHud.ShowDamageEffect();
                PlayerStatsManager.Health.CurrentValue -= damage;
            }

            if (PlayerStatsManager.Health.CurrentValue <= 0 && !IsDead)
            {
                ProcessDeath();
            }
        }

        /// <summary>
        /// Turns off the player's CharacterController for the cast so its own capsule can't be hit,
        /// then restores its previous enabled state.
        /// </summary>
        public bool RaycastIgnorePlayer(Ray ray, out RaycastHit hitInfo, float dist)
        {
            var enabled = MoveController.CharacterContr.enabled;
            MoveController.CharacterContr.enabled = false;
            var res = Physics.Raycast(ray, out hitInfo, dist);
            MoveController.CharacterContr.enabled = enabled;
            return res;
        }

        /// <summary>
        /// Finds a component T along a ray by casting repeatedly, disabling each collider that
        /// lacks T so the next cast passes through it. It stops with default on terrain, on no hit,
        /// or after maxIterations casts. Every exit re-enables the colliders it turned off.
        /// Example: with 4 casts, a wall and a fence are skipped and T on the third hit is
        /// returned.
        /// </summary>
        public T RaycastWhileNotFound<T>(Ray ray, float dist, int maxIterations = 4)
        {
            var iterCount = maxIterations;
            RaycastHit hit;
            var collidersToIgnore = new List<Collider>();
            while (iterCount > 0)
            {
                if (RaycastIgnorePlayer(ray, out hit, dist))
                {
                    if (hit.collider is TerrainCollider)
                    {
                        foreach (var collider in collidersToIgnore)
                        {
                            collider.enabled = true;
                        }
                        return default (T);
                    }
                    else
                    {
                        var item = hit.collider.gameObject.GetComponent<T>();
                        if (item != null)
                        {
                            foreach (var collider in collidersToIgnore)
                            {
                                collider.enabled = true;
                            }
                            return item;
                        }

                        collidersToIgnore.Add(hit.collider);
                        hit.collider.enabled = false;
                    }
                }
                else
                {
                    foreach (var collider in collidersToIgnore)
                    {
                        collider.enabled = true;
                    }
                    return default (T);
                }
                iterCount--;
            }
            foreach (var collider in collidersToIgnore)
            {
                collider.enabled = true;
            }
            return default (T);
        }

        /// <summary>
        /// Placement in the world goes through the inventory panel's drop place, for a single
        /// holder or for a recipe's output.
        /// </summary>
        public void CreateWorldObject(ItemHolder itemHolder)
        {
            Interface.InventoryPanel.DropPlace.CreateWorldObject(itemHolder);
        }

        public void CreateWorldObjectFromRecipe(Models.Items.ItemBase item)
        {
            Interface.InventoryPanel.DropPlace.CreateWorldObjectsFromRecipe(item);
        }

        public void SetWorkbench(WorkbenchController workbenchController)
        {
            CraftController.SetWorkbench(workbenchController);
        }

        public void UnsetWorkbench(WorkbenchController workbenchController)
        {
            CraftController.UnsetWorkbench(workbenchController);
        }

        public void SetAutoAimMode(bool enabled)
        {
            AutoAimMode = enabled;
        }

        /// <summary>
        /// Interface is a component added in Init, so it is removed together with the player.
        /// </summary>
        private void OnDestroy()
        {
            Destroy(Interface);
        }

        #region SaveableImplementation

        /// <summary>
        /// Stats are saved under lowercase keys and skills under the same names the stats manager
        /// uses; RestoreDataFromSaveModel reads the same keys.
        /// </summary>
        public PlayerSaveModel GetModel()
        {
            var model = new PlayerSaveModel
                {
                    SaveVersion = 1,
                    LogoutTs = DateTime.Now,
                    //store cycle time and day
                    CurrentCycleTime = GameManager.LevelManager.WorldController.GameTimeController.GetCurrentCycleTime(),
                    CurrentGameDay = GameManager.LevelManager.WorldController.GameTimeController.GetCurrentGameDay(),
                    Position = transform.localPosition,
                    Rotation = transform.localEulerAngles,
                    Stats =
                        new Dictionary<string, float>
                            {
                                {"health", PlayerStatsManager.Stats["Health"].CurrentValue},
                                {"hunger", PlayerStatsManager.Stats["Hunger"].CurrentValue},
                                {"thirst", PlayerStatsManager.Stats["Thirst"].CurrentValue},
                                {"comfort", PlayerStatsManager.Stats["Comfort"].CurrentValue}
                            },
                    Skills =
                        new Dictionary<string, float>
                            {
                                {"Strength", PlayerStatsManager.UpgradableStats["Strength"].CurrentValue},
                                {"Agility", PlayerStatsManager.UpgradableStats["Agility"].CurrentValue},
                                {"Luck", PlayerStatsManager.UpgradableStats["Luck"].CurrentValue},
                                {"Medical", PlayerStatsManager.UpgradableStats["Medical"].CurrentValue},
                                {"Craft", PlayerStatsManager.UpgradableStats["Craft"].CurrentValue},
                                {"Electronics", PlayerStatsManager.UpgradableStats["Electronics"].CurrentValue},
                                {"Mechanics", PlayerStatsManager.UpgradableStats["Mechanics"].CurrentValue},
                                {"Farming", PlayerStatsManager.UpgradableStats["Farming"].CurrentValue}
                            },
                    PlayerInventory = Inventory.GetModel()
                };

            // Whole seconds since the last save or restore. Fractions are dropped by the cast, and
            // StartGameTime is reset below, so each call adds only the new time. Example: restore
            // at T, save at T+120 s adds 120, save again at T+180 s adds 60.
            var currSecondsPlayed = (int)(DateTime.Now.Subtract(StartGameTime)).TotalSeconds;
            
            TotalSecondsPlayed += currSecondsPlayed;
            model.TotalSecondsPlayed = TotalSecondsPlayed;
            StartGameTime = DateTime.Now;
            model.LastAirDropDay = LastAirDropDay;

            return model;
        }

        public void RestoreDataFromSaveModel(PlayerSaveModel saveModel)
        {
            //store time diff
            var diff = DateTime.Now.Subtract(saveModel.LogoutTs);
            // Wall-clock time between the saved logout and now, exposed for other systems to use.
            TimeDiffSinceLastLogin = diff;
            StartGameTime = DateTime.Now;
            TotalSecondsPlayed = saveModel.TotalSecondsPlayed;
            LastAirDropDay = saveModel.LastAirDropDay;

            //set up transform
            transform.localPosition = saveModel.Position;
            transform.localEulerAngles = saveModel.Rotation;

            //set up stat values
            PlayerStatsManager.Stats["Health"].CurrentValue = saveModel.Stats["health"];
            PlayerStatsManager.Stats["Hunger"].CurrentValue = saveModel.Stats["hunger"];
            PlayerStatsManager.Stats["Thirst"].CurrentValue = saveModel.Stats["thirst"];
            PlayerStatsManager.Stats["Comfort"].CurrentValue = saveModel.Stats["comfort"];

            // Defaults are loaded first, so a skill missing from an older save keeps its default
            // value instead of a stale one.
            PlayerStatsManager.LoadDefaultSkillsData();

            if (saveModel.Skills.ContainsKey("Strength"))
                PlayerStatsManager.UpgradableStats["Strength"].CurrentValue = saveModel.Skills["Strength"];

            if (saveModel.Skills.ContainsKey("Agility"))
                PlayerStatsManager.UpgradableStats["Agility"].CurrentValue = saveModel.Skills["Agility"];

            if (saveModel.Skills.ContainsKey("Luck"))
                PlayerStatsManager.UpgradableStats["Luck"].CurrentValue = saveModel.Skills["Luck"];

            if (saveModel.Skills.ContainsKey("Medical"))
                PlayerStatsManager.UpgradableStats["Medical"].CurrentValue = saveModel.Skills["Medical"];
            if (saveModel.Skills.ContainsKey("Craft"))
                PlayerStatsManager.UpgradableStats["Craft"].CurrentValue = saveModel.Skills["Craft"];
            if (saveModel.Skills.ContainsKey("Electronics"))
                PlayerStatsManager.UpgradableStats["Electronics"].CurrentValue = saveModel.Skills["Electronics"];
            if (saveModel.Skills.ContainsKey("Mechanics"))
                PlayerStatsManager.UpgradableStats["Mechanics"].CurrentValue = saveModel.Skills["Mechanics"];
            if (saveModel.Skills.ContainsKey("Farming"))
                PlayerStatsManager.UpgradableStats["Farming"].CurrentValue = saveModel.Skills["Farming"];
            // Level is the number of MaxOnLevels thresholds the value reaches, capped at the last
            // index. Example: thresholds 10, 20, 30 with value 25 give 2; value 35 gives 3, capped
            // to 2.
            foreach (var skill in PlayerStatsManager.UpgradableStats.Values) skill.CurrentLevel = Math.Min(skill.MaxOnLevels.FindAll(max => skill.CurrentValue >= max).Count, skill.MaxOnLevels.Count - 1);

            //set up inventory
            for (int i = 0; i < 15; i++)
            {
                var itemObjectModel = saveModel.PlayerInventory.ItemsInSlots[i];
                if (itemObjectModel != null)
                {
                    Inventory.Slots[i] = FactoryManager.ItemHolderFactory.GetItem(itemObjectModel);
                }
            }

            for (int i = 0; i < 5; i++)
            {
                var itemObjectModel = saveModel.PlayerInventory.ItemsInQuickSlots[i];
                if (itemObjectModel != null)
                {
                    Inventory.QuickSlots[i] = FactoryManager.ItemHolderFactory.GetItem(itemObjectModel);
                }
            }

            for (int i = 0; i < 4; i++)
            {
                var itemObjectModel = saveModel.PlayerInventory.ItemsInEquipSlots[i];
                if (itemObjectModel != null)
                {
                    // Equipment goes through SetEquipmentSlotItem instead of direct assignment, as
                    // the other slots use.
                    Inventory.SetEquipmentSlotItem(i, FactoryManager.ItemHolderFactory.GetItem(itemObjectModel));
                }
            }

            // The quick slot panel is re-bound to the inventory so it shows the restored items.
            Interface.QuickslotsPanel.SetInventory(Inventory);
        }

        #endregion


        public void MapButtonClicked(GameObject go)
        {
            // Uses the GameManager stored by Init; the panel is shown only after it is initialized
            // with it.
            var view = _gameManager.DisplayManager.ShowView("MapPanel");
            view.Init(_gameManager);
            view.Show();
        }
    }
}
