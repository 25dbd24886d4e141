/*
 * Handles a tin can held on the raft, where the selected holder's item names choose which of three
 * glass visuals is shown: empty, salt water or clean water. Attacking with clean water drinks it;
 * once the stack is used up, its quick slot is cleared and the hands are emptied. Attacking with
 * an empty can while looking at water within 4 units swaps the quick slot for a new salt-water can
 * and reselects it.
 */
using UI.HUD;
using UnityEngine;

namespace Models.PlayerItems.ItemControllers
{
    public class RaftGlassItemController : BaseItemController
    {
        private HandsControllers.RaftNoHandsGlass _raftHands;

        /// <summary>
        /// Holder last passed to OnItemWasSelected. AttackClicked reads its names and its amount.
        /// </summary>
        private Controllers.World.Base.ItemHolder _selectedItemHolder;

        protected override void OnControllerEnable()
        {
            base.OnControllerEnable();
            Player.Interface.MainHud.SwitchHudMode(MainHudMode.Simple);
            _raftHands = HandsController as HandsControllers.RaftNoHandsGlass;
        }

        protected override void OnItemWasSelected(Controllers.World.Base.ItemHolder itemHolder)
        {
            _selectedItemHolder = itemHolder;
            // The three checks are not exclusive. When more than one name matches, the last
            // matching block sets the visuals.
            if (itemHolder.Item.Names.Contains("tincan"))
            {
                _raftHands.GlassCleanWater.SetActive(false);
                _raftHands.GlassSaltWater.SetActive(false);
                _raftHands.GlassEmpty.SetActive(true);
            }
            if (itemHolder.Item.Names.Contains("tincan_raw_water"))
            {
                _raftHands.GlassCleanWater.SetActive(false);
                _raftHands.GlassSaltWater.SetActive(true);
                _raftHands.GlassEmpty.SetActive(false);
            }
            if (itemHolder.Item.Names.Contains("tincan_water"))
            {
                _raftHands.GlassCleanWater.SetActive(true);
                _raftHands.GlassSaltWater.SetActive(false);
                _raftHands.GlassEmpty.SetActive(false);
            }
            
        }

        public override void AttackClicked()
        {
            base.AttackClicked();
            // Clean water is checked before the plain can, so an item carrying both names is
            // drunk, not refilled.
            if(_selectedItemHolder.Item.Names.Contains("tincan_water"))
            {
                Player.PlayerEquipmentController.ForcedUseConsumable(_selectedItemHolder);
                if(_selectedItemHolder.Amount == 0)
                {
                    int i = 0;
                    // The slot index is found by comparing holder references, because the array
                    // slot itself must be cleared, not just the local field.
                    foreach(var holder in Player.Inventory.QuickSlots)
                    {
                        if(holder == _selectedItemHolder)
                        {
                            Player.Inventory.QuickSlots[i] = null;
                            _selectedItemHolder = null;
                            Player.Interface.QuickslotsPanel.Refresh();
                            Player.PlayerEquipmentController.SetEmptyHands();
                            return;
                        }
                        i++;
                    }
                }
            }
            else if (_selectedItemHolder.Item.Names.Contains("tincan"))
            {
                Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;
                if (Player.RaycastIgnorePlayer(ray, out hit, 4f)
                    && hit.collider.GetComponent<Controllers.World.WaterVolumeController>() != null)
                {
                    int i = 0;
                    foreach (var holder in Player.Inventory.QuickSlots)
                    {
                        if (holder == _selectedItemHolder)
                        {
                            Player.Inventory.QuickSlots[i] =
                                FactoryManager.ItemHolderFactory.GetItem("tincan_raw_water", 1);
                            Player.Interface.QuickslotsPanel.Refresh();
                            // Reselecting the new holder updates _selectedItemHolder and switches
                            // the glass visuals to salt water.
                            OnItemWasSelected(Player.Inventory.QuickSlots[i]);
                            return;
                        }
                        i++;
                    }
                }

            }
        }
    }
}
