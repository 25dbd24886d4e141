/*
 * Keeps a registry of objects placed on the ground, keyed by the scene object and mapped to the
 * item name, and turns that registry into save models and back. Placement code calls an ItemPlaced
 * overload for each new object. That call also registers the object with WorldObjectsPool when it
 * has an IBaseInteractive component. GetItemsToSerialize reads each live object's transform,
 * health, processing state and inventory. PlaceSavedItems rebuilds objects from those models under
 * a shared root and then restores the same fields. Initialize must run first, because the restored
 * objects are parented to the root it creates.
 */
using Models;
using Models.Interactive;
using Models.Items;
using Models.MultiplayerWorld;
using Models.SaveModels;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Controllers
{
    public class GroundPlacedItemsController : MonoBehaviour
    {
        /// <summary>
        /// Parent for every object restored from a save; created by Initialize at the origin with
        /// no rotation and unit scale.
        /// </summary>
        private GameObject _groundItemsRoot;

        /// <summary>
        /// Each placed object maps to the item name that is stored in its save model;
        /// Dictionary.Add throws if the same object is registered twice.
        /// </summary>
        public Dictionary<GameObject, string> PlacedItems = new Dictionary<GameObject, string>();

        public void Initialize()
        {
            _groundItemsRoot = new GameObject("GroundItemsRoot");
            _groundItemsRoot.transform.position = Vector3.zero;
            _groundItemsRoot.transform.localScale = Vector3.one;
            _groundItemsRoot.transform.rotation = Quaternion.identity;
        }

        public void ItemPlaced(ItemBase item, GameObject go)
        {
            // The first entry of Names is the name used both for saving and for the
            // ItemHolderFactory lookup on load.
            this.PlacedItems.Add(go, item.Names[0]);
            IBaseInteractive baseInteractiveItem = go.GetComponent<IBaseInteractive>();
            if (baseInteractiveItem != null) WorldObjectsPool.AddGroundPlacedItem(baseInteractiveItem);
        }

        public void ItemPlaced(GameObject go, string itemName)
        {
            PlacedItems.Add(go, itemName);
            IBaseInteractive baseInteractiveItem = go.GetComponent<IBaseInteractive>();
            if (baseInteractiveItem != null) WorldObjectsPool.AddGroundPlacedItem(baseInteractiveItem);
        }

        /// <summary>
        /// Models whose item is not an ItemGroundPlaced, or has an empty TemplatePrefab, are
        /// skipped.
        /// </summary>
        public void PlaceSavedItems(List<GroundItemSaveModel> items, GameManager gameManager)
        {
            foreach (GroundItemSaveModel model in items)
            {
                ItemGroundPlaced itemGrounPlaced = FactoryManager.ItemHolderFactory.GetItem(model.BaseItemName, 1).Item as ItemGroundPlaced;

                if (itemGrounPlaced != null && !string.IsNullOrEmpty(itemGrounPlaced.TemplatePrefab))
                {
                    GameObject groundItem = GameResourcesManager.InstantiateFromReference(itemGrounPlaced.Prefab, this._groundItemsRoot);
                    Vector3 pos = model.Position;
                    // Restored objects are raised 0.5 units above the saved position.
                    pos.y += 0.5f;
                    groundItem.transform.position = pos;
                    groundItem.transform.rotation = Quaternion.Euler(model.Rotation);

                    ItemPlaced(groundItem, itemGrounPlaced.Names[0]);

                    //we set the HP
                    if (model.Hp > 0f)
                    {
                        World.Base.IDamageable itemHp = groundItem.GetComponent<World.Base.IDamageable>();
                        if (itemHp != null) itemHp.SetHp(model.Hp);
                    }

                    if (model.ProgressAmount >= 0f)
                    {
                        CraftResources.RaftInteractiveItemController interactiveItemController =
                                        groundItem.GetComponent<CraftResources.RaftInteractiveItemController>();
                        if (interactiveItemController != null)
                        {
                            // The processing item name is set before the progress amount.
                            interactiveItemController.SetProcessingItemName(model.ProcessingItemName);
                            interactiveItemController.SetProgressAmount(model.ProgressAmount);
                        }
                    }

                    //lets see if it needs to set the inventory if it has one
                    IInventoryThing inventoryItem = groundItem.GetComponent<IInventoryThing>();
                    // A null InventoryList means the object had no storage when saved; the entries
                    // are rebuilt in their saved order.
                    if (model.InventoryList != null && inventoryItem != null)
                    {
                        List<InventoryBase> itemList = new List<InventoryBase>();
                        foreach (InventoryBaseSaveModel inventoryBase in model.InventoryList.InventoryList)
                        {
                            itemList.Add(inventoryBase.BuildInventoryBase());
                        }
                        inventoryItem.SetInventoryList(itemList);
                    }
                }
            }
        }

        public List<GroundItemSaveModel> GetItemsToSerialize()
        {
            List<GroundItemSaveModel> savedGroundItems = new List<GroundItemSaveModel>();

            // Builds one save model per registered object, with position and rotation in world
            // space and rotation stored as Euler angles.
            foreach (KeyValuePair<GameObject, string> placedItem in PlacedItems)
            {
                // Objects destroyed since placement compare equal to null through Unity's
                // overloaded equality, so they are skipped but stay in the dictionary.
                if (placedItem.Key == null) continue;

                GroundItemSaveModel itemSaveModel = new GroundItemSaveModel();
                itemSaveModel.BaseItemName = placedItem.Value;

                CraftResources.RaftInteractiveItemController rawInteractiveItem =
                placedItem.Key.GetComponent<CraftResources.RaftInteractiveItemController>();

                if (rawInteractiveItem != null)
                {
                    itemSaveModel.ProgressAmount = rawInteractiveItem.GetProgressAmount();
                    itemSaveModel.ProcessingItemName = rawInteractiveItem.GetProcessingItemName();
                }

                World.Base.IDamageable itemHp = placedItem.Key.GetComponent<World.Base.IDamageable>();
                // Objects without IDamageable save 0, which PlaceSavedItems treats as "don't
                // restore health".
                itemSaveModel.Hp = itemHp != null ? itemHp.GetHp() : 0f;

                //set the position
                Transform itemTransform = placedItem.Key.transform;
                itemSaveModel.Position = itemTransform.transform.position;
                itemSaveModel.Rotation = itemTransform.transform.rotation.eulerAngles;

                //lets see if it has storage
                itemSaveModel.InventoryList = null;
                IInventoryThing inventoryItem = placedItem.Key.GetComponent<IInventoryThing>();
                if (inventoryItem != null) itemSaveModel.InventoryList = new InventoryBaseListSaveModel(inventoryItem.GetInventoryList());
                savedGroundItems.Add(itemSaveModel);
            }

            return savedGroundItems;
        }
    }
}
