/*
 * Opens the interactive panel together with the player's inventory panel in craft mode, and
 * optionally an extra box inventory. Callers set AsShop, ShowInventoryBox and BoxInventory before
 * Init, which reads them to set up the left panel and choose the inventory options. Clicking the
 * background hides this panel and closes the inventory.
 */
using Controllers;
using Models.PlayerItems.ItemControllers;
using UnityEngine;
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using NGUI.Scripts.Tweening;

namespace UI.HUD.raft
{
    public class InteractiveHudPanel : UIView
    {
        public InteractiveHudLeftPanel leftpanel;

        public GameObject Background;

        private GameManager _gameManager;

        /// <summary>
        /// Must be set before Init; it is passed to the left panel only at that point.
        /// </summary>
        public bool AsShop;

        public bool ShowInventoryBox;

        public InventoryBase BoxInventory;

        public override void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            base.Init(gameManager);
            Debug.Log("killer--InteractiveHudPanel--Init");

            MyAdvertisementManager.OnShowNativeAds(10);

            leftpanel.Init(gameManager, AsShop);

            // With the box option, the inventory panel also gets the box panel flag and the box's
            // data; otherwise only the craft panel is requested.
            if (ShowInventoryBox)
            {
                gameManager.LevelManager.Player.Interface.InventoryPanel.Show(new Dictionary<string, object>()
            {
                {"craft_panel", true},
                {"inventory_box_panel", ShowInventoryBox},
                {"inventory_box_data", BoxInventory}
            });
            }
            else
            {
                gameManager.LevelManager.Player.Interface.InventoryPanel.Show(new Dictionary<string, object>()
            {
                {"craft_panel", true}
            });
            }


            // Refresh follows Show so the inventory reflects the options just passed.
            gameManager.LevelManager.Player.Interface.InventoryPanel.Refresh();

            UIEventListener.Get(Background).onClick += OnBackgroundClick;
        }

        /// <summary>
        /// Hides this view and closes the inventory panel it opened, so the two are dismissed
        /// together.
        /// </summary>
        void OnBackgroundClick(GameObject go)
        {
            Hide();
            _gameManager.LevelManager.Player.Interface.InventoryPanel.Close();
        }
    }
}
