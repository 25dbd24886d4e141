/*
 * Shows the icon, name, description and up to three recipe ingredients of the construction item
 * currently chosen on the player's equipped construction tool. Each ingredient count is coloured
 * by whether the inventory holds enough. Initialize must be called before UpdateCurrentItem, which
 * reads through the stored GameManager.
 */
using Controllers;
using Models;
using Models.Items;
using Models.PlayerItems.ItemControllers;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UI.HUD.raft;
using UnityEngine;

namespace UI.Menu
{
    public class UiConstructionSelectedInfo : MonoBehaviour
    {
        #region Inspector fields

        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel DescriptionLabel;
        public UIGrid RecipeItemsGrid;

        public System.Collections.Generic.List<ItemVIew> RecipeItems;

        #endregion

        #region Variables

        private GameManager _gameManager;

        #endregion

        #region Public methods

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
        }

        public void UpdateCurrentItem()
        {
            // Requires the current equipment controller to be a ConstructionItemController;
            // otherwise the as-cast yields null.
            var constructor = _gameManager.LevelManager.Player.PlayerEquipmentController.GetCurrentItemController() as ConstructionItemController;
            var item = constructor.GetCurrentConstructionItem();
            FillInfo(item);
        }

        #endregion

        #region Methods

        private void FillInfo(ItemBase item)
        {
            // A null item hides the icon, the texts and the recipe grid.
            if (item == null)
            {
                IconSprite.enabled = false;
                NameLabel.enabled = false;
                DescriptionLabel.enabled = false;
                RecipeItemsGrid.gameObject.SetActive(false);
            }
            else
            {
                IconSprite.enabled = true;
                NameLabel.enabled = true;
                DescriptionLabel.enabled = true;
                IconSprite.spriteName = item.Icon; // Icon
                NameLabel.text = Localization.Get(item.LocalizedName).ToUpper(); //Name
                DescriptionLabel.text = Localization.Get(item.LocalizedDescription); //Description

                RecipeItemsGrid.gameObject.SetActive(true);

                // The three recipe slots are hidden first, so slots left over from an earlier item
                // with more ingredients stay hidden. RecipeItems needs at least three entries.
                RecipeItems[0].gameObject.SetActive(false);
                RecipeItems[1].gameObject.SetActive(false);
                RecipeItems[2].gameObject.SetActive(false);
                int i = 0;
                foreach (var resource in item.Recipe)
                {
                    // Each recipe entry's key names the resource and is used both to look up its
                    // icon item and to count it in the inventory; its value is the amount needed.
                    var recipeItem = FactoryManager.ItemBasePool.GetItem(resource.Key); //итем из рецепта
                    RecipeItems[i].Icon.spriteName = recipeItem.Icon;
                    GameHelper.SetSpriteSizeByHeight(RecipeItems[i].Icon, 80, 80);
                    var amtInInventory = _gameManager.LevelManager.Player.Inventory.GetAmountResourceByName(resource.Key);
                    // Shows held/needed: holding 2 wood against 4 required gives "2/4" in red, and
                    // holding 4 or more gives white.
                    RecipeItems[i].CountLabel.text =
                        string.Format("{0}/{1}", amtInInventory, resource.Value);
                    if (amtInInventory < resource.Value)
                        RecipeItems[i].CountLabel.color = Color.red;
                    else
                        RecipeItems[i].CountLabel.color = Color.white;

                    RecipeItems[i].gameObject.SetActive(true);
                    // Stops once the third slot is filled, so ingredients beyond three are not
                    // shown.
                    if (i == 2)
                    {
                        i++;
                        break;
                    }
                    i++;
                }
                RecipeItemsGrid.Reposition();
            }
        }
        #endregion
    }
}
