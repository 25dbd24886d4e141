/*
 * Connects the construction HUD's two buttons: one opens a building-type selection panel, the
 * other rotates the item being placed. The panel shown depends on which item the player's current
 * item controller has selected.
 */
using Controllers;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.HUD
{
    public class UiConstructionButtonsView : UiBaseWidget
    {
        public GameObject ShowConstructionTypeSelectPanelButton;
        public GameObject RotateItemButton;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(ShowConstructionTypeSelectPanelButton).onClick += ConstructionTypeSelectClicked;
            UIEventListener.Get(RotateItemButton).onClick += RotateItemButtonClicked;
        }

        private void ConstructionTypeSelectClicked(GameObject go)
        {
            UIView Panel = null;

            // Items whose name list contains "building_hammer" get the first panel; every other
            // item gets the modern construction panel.
            if(GameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController().SelectedItem.Item.Names.Contains("building_hammer"))
            {
                Panel = GameManager.DisplayManager.ShowView(@"ConstructionTypeSelectPanel");
            }
            else
            {
            Panel = GameManager.DisplayManager.ShowView(@"ConstructionModernTypeSelectPanel");
            }

            // The panel returned by the display manager is initialised and shown before use; a
            // null result from ShowView would throw here.
            Panel.Init(GameManager);
            Panel.Show();
        }

        private void RotateItemButtonClicked(GameObject go)
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.RotateClicked();
        }
    }
}
