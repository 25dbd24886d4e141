/*
 * Left-hand menu of the interactive panel. Its four category buttons each ask the shared sub-panel
 * to show one category: tools, devices, environment or resource crafting. Init stores the game
 * manager, binds the buttons, and passes the shop flag to the sub-panel.
 */
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.HUD.raft
{
    public class InteractiveHudLeftPanel : MonoBehaviour
    {
        public InteractiveHudSubpanel SubPanel;

        public GameObject ToolsButton;
        public GameObject DevicesButton;
        public GameObject EnviromentButton;
        public GameObject CraftResourcesButton;

        private Controllers.GameManager _gameManager;

        public void Init(Controllers.GameManager gameManager, bool asShop)
        {
            _gameManager = gameManager;

            // Each call to Init adds another listener to every button, so it is meant to run once
            // per panel instance.
            UIEventListener.Get(ToolsButton).onClick += OnToolsButtonClicked;
            UIEventListener.Get(DevicesButton).onClick += OnDevicesButtonClicked;
            UIEventListener.Get(EnviromentButton).onClick += OnEnviromentClicked;
            UIEventListener.Get(CraftResourcesButton).onClick += OnCraftResourcesClicked;

            // The shop flag affects only the sub-panel; this panel behaves the same in both modes.
            SubPanel.Init(gameManager, asShop);
        }

        /// <summary>
        /// The handlers log their own name and then switch the sub-panel to their category.
        /// </summary>
        void OnToolsButtonClicked(GameObject go)
        {
	        Debug.Log("killler--InteractiveHudLeftPanel--OnToolsButtonClicked");
            SubPanel.ShowPanel(SubPanelType.Tools);
        }

        void OnDevicesButtonClicked(GameObject go)
        {
	        Debug.Log("killler--InteractiveHudLeftPanel--OnDevicesButtonClicked");
            SubPanel.ShowPanel(SubPanelType.Devices);
        }

        void OnEnviromentClicked(GameObject go)
        {
	        Debug.Log("killler--InteractiveHudLeftPanel--OnEnviromentClicked");
            SubPanel.ShowPanel(SubPanelType.Enviroment);
        }

        void OnCraftResourcesClicked(GameObject go)
        {
	        Debug.Log("killler--InteractiveHudLeftPanel--OnCraftResourcesClicked");
            SubPanel.ShowPanel(SubPanelType.ResourcesCraft);
        }
    }
}
