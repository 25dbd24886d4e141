/*
 * Shows stacked pop-ups for items added to the player's inventory. Each inventory event is
 * resolved to an item and merged into a small pending table keyed by item. Update releases at most
 * one pending entry every half second as a spawned notification view, and removes views that
 * report they are finished.
 */
using System.Collections.Generic;
using Controllers.CraftResources;
using Models;
using Models.Items;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.HUD
{
    public class UiAddedInfoItemsView : UiBaseWidget
    {
        public GameObject AddResourceInfoPrefab;
        /// <summary>
        /// Caps the number of distinct items waiting; an item that is already pending still has
        /// amounts added to it.
        /// </summary>
        private const int _maxNotifs = 4;
        private float _timeToNextNotif;
             private List<AddedResourcesNotifView> _currentViews = new List<AddedResourcesNotifView>();
        /// <summary>
        /// Holds summed amounts per item, so two quick pickups of the same item show as one pop-up.
        /// Example: adding 3 and then 2 of one item shows 5.
        /// </summary>
        private Dictionary<ItemBase, int> _queueToShow = new Dictionary<ItemBase, int>();

        protected override void OnInitialize()
        {
            base.OnInitialize();
            GameManager.LevelManager.Player.Inventory.OnItemAdded += OnItemAdded;
        }

        private void OnDestroy()
        {
            // Unsubscribes so the inventory event does not call into a destroyed widget.
            GameManager.LevelManager.Player.Inventory.OnItemAdded -= OnItemAdded;
        }

        private void OnItemAdded(string itemName, int amount)
        {
            // Names that the pool cannot resolve are dropped without a notification.
            var item = FactoryManager.ItemBasePool.GetItem(itemName);

            if (item != null)
            {
                AddNotif(item, amount);
            }
        }

        public void AddNotif(ItemBase item, int amount)
        {
            if (_queueToShow.ContainsKey(item))
            {
                _queueToShow[item] += amount;
            }
            else if (_queueToShow.Count < _maxNotifs)
            {
                _queueToShow[item] = amount;
            }
        }

        private void Update()
        {
            // While the cooldown runs, neither spawning nor cleanup of finished views happens.
            if (_timeToNextNotif > 0)
            {
                _timeToNextNotif -= Time.deltaTime;
            }
            else
            {
                if (_queueToShow.Count > 0)
                {
                    ItemBase showItem = null;
                    // Takes whichever entry the dictionary enumerates first; the order of release
                    // is not tied to arrival order.
                    foreach (var pair in _queueToShow)
                    {
                        showItem = pair.Key;
                        break;
                    }

                    var newView = SpawnItem();

                    newView.gameObject.transform.localPosition = Vector3.zero;
                    newView.Init(showItem, _queueToShow[showItem]);
                    _queueToShow.Remove(showItem);
                    _currentViews.Add(newView);
                    // Sets the half-second gap before the next pending item can appear.
                    _timeToNextNotif = 0.5f;
                }

                if (_currentViews.Count > 0)
                {
                    // Finished views are collected first and removed afterwards, because removing
                    // from the list while enumerating it would throw.
                    var toDestroy = new List<AddedResourcesNotifView>();
                    foreach (var currentView in _currentViews)
                    {
                        if (currentView.Finished)
                        {
                            toDestroy.Add(currentView);
                        }
                    }

                    foreach (var viewToDestroy in toDestroy)
                    {
                        _currentViews.Remove(viewToDestroy);
                        Destroy(viewToDestroy.gameObject);
                    }
                }
            }
        }

        private AddedResourcesNotifView SpawnItem()
        {
            return
                NGUITools.AddChild(gameObject, AddResourceInfoPrefab).GetComponent<AddedResourcesNotifView>();
        }
    }
}
