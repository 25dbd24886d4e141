/*
 * Drives building mode. Choosing a piece type loads its item from the pool and puts its template
 * in the player's hands. Each frame the template snaps to a matching placer under the
 * screen-centre ray, or follows the carry point if none is found. Attack spends the recipe and
 * places a real part on the placer. Rotation is kept as a Y angle that steps by 90 degrees and is
 * applied both to the template and to placed parts.
 */
using System.Collections.Generic;
using Controllers;
using Controllers.CraftResources;
using Controllers.EventBusSystem;
using Controllers.PlayerActions;
using Controllers.World.Base;
using Models.Items;
using Models.MapConstructions;
using Models.PlayerItems.HandsControllers;
using Models.PlayerItems.ItemControllers;
using UI.HUD;
using UnityEngine;
using NGUI.Scripts.Internal;

namespace Models.PlayerItems.ItemControllers
{
    public class ConstructionItemController : BaseItemController
    {
        /// <summary>
        /// These two fields are set together in SetCurrentConstructionType, and the item is null in
        /// Repair mode, which leaves the hands empty.
        /// </summary>
        protected CurrentConstructionType _constructionType;
        protected ItemBase _currentConstructionItem;
        /// <summary>
        /// Cast from HandsController in OnControllerEnable, which runs before OnItemWasSelected;
        /// AttackClicked plays its build animation after each placement.
        /// </summary>
        RaftNoHands _raftHands;

        float _constructionHeightMod;
        /// <summary>
        /// Clamped to the range -1 to 1: setting 1.5 stores 1 and setting -3 stores -1. It is reset
        /// to 0 on each selection.
        /// </summary>
        public float ConstructionHeightMod
        {
            get { return _constructionHeightMod; }
            set
            {
                _constructionHeightMod = value;
                if (_constructionHeightMod < -1f)
                    _constructionHeightMod = -1;

                if (_constructionHeightMod > 1f )
                    _constructionHeightMod = 1f;
            }
        }

        /// <summary>
        /// Degrees around Y. Each rotate adds 90 and the value is never wrapped, so four rotations
        /// give 360, which faces the same way as 0.
        /// </summary>
        float _constructionAngle;

        /// <summary>
        /// Fetched once from the construction manager on the first selection and kept afterwards,
        /// as the parent for placed parts.
        /// </summary>
        GameObject _constructionsRoot;

        private const float RAYCAST_DISTANCE = 10;

        bool _isModern;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            _raftHands = HandsController as RaftNoHands;
        }

        /// <summary>
        /// Turns on construction mode, then resets to Repair with angle and height at 0, so each
        /// selection starts with no template. If neither hammer name is present, _isModern keeps
        /// its old value.
        /// </summary>
        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            if(_constructionsRoot == null)
                _constructionsRoot = GameManager.LevelManager.ConstructionManager.GetConstructionsRoot();

            GameManager.LevelManager.ConstructionManager.SetConstructionMode(true);
            if (itemHolder.Item.Names.Contains("building_hammer"))
                _isModern = false;
            
            if (itemHolder.Item.Names.Contains("modern_hammer"))
                _isModern = true;

            SetCurrentConstructionType(CurrentConstructionType.Repair);
            _constructionAngle = 0;
            ConstructionHeightMod = 0f;
            
            Debug.LogWarning("OnItemWasSelectedModern " + _isModern);
        }

        /// <summary>
        /// Maps the piece type to a fixed item id in the pool, then rebuilds the hand template. A
        /// type not listed here keeps the previous item, whose template is then re-created.
        /// </summary>
        public virtual void SetCurrentConstructionType(CurrentConstructionType constructionType)
        {
            _constructionType = constructionType;

            if (_constructionType == CurrentConstructionType.Repair)
            {
                _currentConstructionItem = null;
            }

            else if (_constructionType == CurrentConstructionType.ItemCatcher)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("item_catcher");
            }
            else if (_constructionType == CurrentConstructionType.Foundation)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("wood_foundation");
            }
            else if (_constructionType == CurrentConstructionType.Floor)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("wood_ceiling");
            }
            else if (_constructionType == CurrentConstructionType.Wall)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("wood_wall");
            }
            else if (_constructionType == CurrentConstructionType.WallWindow)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("wood_wall_window");
            }
            else if (_constructionType == CurrentConstructionType.Stairs)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("wood_stairs");
            }
            else if (_constructionType == CurrentConstructionType.Pillar)
            {
                _currentConstructionItem = FactoryManager.ItemBasePool.GetItem("metal_pillar");
            }

            InstantiateTemplate();
        }

        public CurrentConstructionType GetCurrentConstructionType()
        {
            return _constructionType;
        }

        public ItemBase GetCurrentConstructionItem()
        {
            return _currentConstructionItem;
        }

        /// <summary>
        /// Both branches clear the hands first, so only one template exists at a time. The item
        /// must be an ItemConstruction; its TemplatePrefab is spawned with no parent and stored as
        /// InstantiatedWeapon for the per-frame update to position.
        /// </summary>
        protected void InstantiateTemplate()
        {
            if (_currentConstructionItem != null)
            {
                HandsController.ClearHands();
                HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReference((_currentConstructionItem as ItemConstruction).TemplatePrefab, null);
                GameManager.LevelManager.Player.Interface.MainHud.SwitchHudMode(UI.HUD.MainHudMode.Construction);
            }
            else
            {
                HandsController.ClearHands();
                GameManager.LevelManager.Player.Interface.MainHud.SwitchHudMode(UI.HUD.MainHudMode.Construction);
            }
        }

        /// <summary>
        /// Only leaves construction mode, because DisableController has already cleared the hands
        /// and the selection before this hook runs.
        /// </summary>
        protected override void OnControllerDisable()
        {
            GameManager.LevelManager.ConstructionManager.SetConstructionMode(false);
        }

        public override void RotateClicked()
        {
            RotateConstructionItem();
        }

        /// <summary>
        /// Applies the new angle to an existing template at once, instead of waiting for the next
        /// frame update.
        /// </summary>
        void RotateConstructionItem()
        {
            _constructionAngle += 90f;
            if (HandsController.InstantiatedWeapon != null)
                UpdateConstructionRotation(HandsController.InstantiatedWeapon.transform);
        }
        
        public override void ManualUpdate(float deltaTime)
        {
            CheckConstructionTemplateUpdate();
        }

        /// <summary>
        /// With a placer found, the template copies the placer's position and rotation, and then
        /// its local Y angle is replaced by the chosen rotation. With no placer, or no
        /// ItemConstruction, only its position moves to the carry point and it keeps its last
        /// rotation.
        /// </summary>
        void CheckConstructionTemplateUpdate()
        {
            if (HandsController.InstantiatedWeapon == null)
                return;

            var constructionTransform = HandsController.InstantiatedWeapon.transform;

            var item = _currentConstructionItem as ItemConstruction;
            if (item != null)
            {
                var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                var constructionMount = RaycastWhileNotFoundConstructionPlacer(ray, RAYCAST_DISTANCE, item.ConstructionType);
                
                if (constructionMount != null)
                {
                    constructionTransform.position = constructionMount.transform.position;
                    constructionTransform.rotation = constructionMount.transform.rotation;
                    var currEulerAngles = constructionTransform.localEulerAngles;
                    currEulerAngles.y = _constructionAngle;
                    constructionTransform.localEulerAngles = currEulerAngles;
                    return;
                }
            }

            constructionTransform.position = Player.CarryObjectPoint.transform.position;
        }

        void UpdateConstructionRotation(Transform constructionTransform)
        {
            Vector3 localEulerAngles = constructionTransform.localEulerAngles;
            localEulerAngles.y = _constructionAngle;
            constructionTransform.localEulerAngles = localEulerAngles;
        }

        /// <summary>
        /// Places only when the player can build, the item is an ItemConstruction, the craft check
        /// for one unit returns Ok and a placer accepts the type. NotEnoughResources shows a
        /// localized message, and any other result does nothing.
        /// </summary>
        public override void AttackClicked()
        {
            if (!Player.CanBuild) return;
            
            var cs = _currentConstructionItem as ItemConstruction;
            if (cs != null)
            {
                var craftState = Player.CraftController.CanStartCraft(cs, 1);
                if (craftState == TryToStartCraftState.Ok)
                {
                    var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                    var constructionMount = RaycastWhileNotFoundConstructionPlacer(ray, RAYCAST_DISTANCE, cs.ConstructionType);

                    if (constructionMount != null)
                    {
                        // Spawned at the placer's local origin with unit scale and no rotation, so
                        // it takes the placer's pose. Setting parent afterwards keeps that world
                        // pose under the root.
                        GameObject part = GameResourcesManager.InstantiateFromReferenceLocal(
                            cs.Prefab,
                            constructionMount.gameObject,
                            Vector3.zero,
                            Vector3.one,
                            Quaternion.identity
                            );

                        part.transform.parent = _constructionsRoot.transform;

                        Vector3 localEulerAngles = part.transform.localEulerAngles;
                        localEulerAngles.y = _constructionAngle;
                        part.transform.localEulerAngles = localEulerAngles;

                        // Links the part both ways: it records the placer's main object as its
                        // parent, that object records the part on this placer, and the manager
                        // registers the part.
                        ConstructionManager constructionManager = Player.GameManager.LevelManager.ConstructionManager;
                        ConstructionObject partController = part.GetComponent<ConstructionObject>();
                        partController.Init(constructionManager, cs);
                        partController.Parent = constructionMount.MainObject;
                        constructionMount.MainObject.Place(partController, constructionMount);
                        constructionManager.PlaceObject(partController);

                        // Each recipe entry removes its value by name, so an entry with value 4
                        // removes 4 of that resource. Both panels then refresh so the counts they
                        // show match.
                        foreach (KeyValuePair<string, int> recipeItem in _currentConstructionItem.Recipe)
                        {
                            Player.Inventory.RemoveAmountResourceByName(recipeItem.Key, recipeItem.Value);
                        }
                        Player.Interface.InventoryPanel.Refresh();
                        Player.Interface.QuickslotsPanel.Refresh();
                        _raftHands.WeaponAnimation.Play("build");
                        EventBus.Instance.Publish(Topic.EnvironmentChanged);
                    }
                }
                else if(craftState == TryToStartCraftState.NotEnoughResources)
                {
                    GameManager.LevelManager.Player.Interface.MainHud.ShowLogText(Localization.Get("ui-not_enough_resources_to_craft"));
                }
            }

        }
        
        /// <summary>
        /// Casts the same ray up to maxIterations times, looking for a placer whose
        /// ConnectableObjects contains the type. A placer that rejects the type has its collider
        /// disabled, so the next cast passes through it; with the default of 4, a fourth placer
        /// behind three rejecting ones can still be reached. Every disabled collider is enabled
        /// again on each return path.
        /// </summary>
        public ConstructionPartPlacer RaycastWhileNotFoundConstructionPlacer(Ray ray, float dist, ConstructionObjectType constructionType, int maxIterations = 4)
        {
            var iterations = maxIterations;

            RaycastHit hit;
            List<Collider> erasedColliders = new List<Collider>();

            while (iterations > 0)
            {
                if (Player.RaycastIgnorePlayer(ray, out hit, dist))
                {
                    var placer = hit.collider.gameObject.GetComponent<ConstructionPartPlacer>();
                    if (placer != null)
                    {
                        if (placer.ConnectableObjects.Contains(constructionType))
                        {
                            foreach (var collider in erasedColliders)
                            {
                                collider.enabled = true;
                            }
                            return placer;
                        }

                        erasedColliders.Add(hit.collider);
                        hit.collider.enabled = false;
                    }
                }
                else
                {
                    foreach (var collider in erasedColliders)
                    {
                        collider.enabled = true;
                    }
                    return null;
                }

                iterations--;
            }

            foreach (var collider in erasedColliders)
            { 
                collider.enabled = true;
            }
            return null;
        }
    }
}
