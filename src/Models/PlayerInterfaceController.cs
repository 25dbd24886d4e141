/*
 * Builds the player's HUD and inventory UI for one player and destroys that UI together with this
 * component.
 */
using Controllers;
using Models;
using UI.HUD;
using UI.InventoryControllers;
using UI.Menu;
using UnityEngine;

namespace Models
{
    public class PlayerInterfaceController : MonoBehaviour
    {
        public InventoryPanel InventoryPanel { get; private set; }
        public QuickslotsPanel QuickslotsPanel { get; private set; }
        public PlayerMainHUD MainHud { get; private set; }
        public UiCharacterStatsPanel StatsPanel { get; private set; }

        private GameManager _gameManager;
        private PlayerViewController _player;

        /// <summary>
        /// Init must run before the panel properties are read; it takes the GameManager from the
        /// player.
        /// </summary>
        public void Init(PlayerViewController player)
        {
            _player = player;
            _gameManager = player.GameManager;

            SetupInterface();
        }

        /// <summary>
        /// The main HUD is added under the first NGUI UIRoot, and the quickslots panel is the one
        /// inside it; both are bound to the player's inventory. The inventory and stats panels are
        /// opened through DisplayManager so they exist and get initialized, then they are hidden at
        /// once. Each as-cast gives null if the view is of another type.
        /// </summary>
        private void SetupInterface()
        {
            MainHud = GameResourcesManager.AddChildFromReference(NGUI.Scripts.UI.UIRoot.list[0].gameObject, "MainHud").GetComponent<PlayerMainHUD>();
            MainHud.Init(_gameManager);

            QuickslotsPanel = MainHud.QuickSlotsPanel;
            QuickslotsPanel.Init(_gameManager);
            QuickslotsPanel.SetInventory(_player.Inventory);

            InventoryPanel = _gameManager.DisplayManager.ShowView("InventoryPanel") as InventoryPanel;
            InventoryPanel.Init(_gameManager);
            InventoryPanel.SetInventory(_player.Inventory);
            InventoryPanel.Hide();

            StatsPanel = _gameManager.DisplayManager.ShowView("CharacterStatsPanel") as UiCharacterStatsPanel;
            StatsPanel.Init(_gameManager);
            StatsPanel.Hide();
        }

        /// <summary>
        /// Each panel is null-checked, since Init may never have run.
        /// </summary>
        private void OnDestroy()
        {
            if (InventoryPanel != null)
            {
                Destroy(InventoryPanel.gameObject);
            }
            if (QuickslotsPanel != null)
            {
                Destroy(QuickslotsPanel.gameObject);
            }
            if (MainHud != null)
            {
                Destroy(MainHud.gameObject);
            }
        }
    }
}
