/*
 * Initialises the embedded craft progress widget and starts with the workbench marker hidden.
 */
using Models.Items;
using UI.Craft;
using UnityEngine;

namespace UI.HUD
{
    public class UiCraftViewHud : UiBaseWidget
    {
        public GameObject WorkbenchMarker;
        public CraftProgressWidget CraftProgressWidget;

        protected override void OnInitialize()
        {
            CraftProgressWidget.Initialize(GameManager);
            WorkbenchMarker.SetActive(false);
        }
    }
}
