/*
 * One entry in the craft list. Init shows the item's icon and localized name and subscribes to
 * clicks. A click is handed up to the inventory's CraftPanel, which calls Selected on every slot
 * to set its background color.
 */
using Controllers;
using Models.Items;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.Craft
{
	public class CraftSlotController : MonoBehaviour
	{
		public UISprite BackgroundSprite;
		public UISprite IconSprite;
		public UILabel NameLabel;

		public Color SelectedColor;
		public Color UnselectedColor;

		private ItemBase _item;
		private GameManager _gameManager;
		private bool _isSelected;
		public void Init(ItemBase item, GameManager gameManager)
		{
			_gameManager = gameManager;
			_item = item;
			// The sprite's current height is read before the sprite name changes and is reused as
			// both target height and maximum width, so any icon fits the square laid out in the
			// prefab.
			var previousSize = IconSprite.height;
			IconSprite.spriteName = _item.Icon;
			GameHelper.SetSpriteSizeByHeight(IconSprite, previousSize, previousSize);

			NameLabel.text = Localization.Get(_item.LocalizedName);
			UIEventListener.Get(gameObject).onClick += Clicked;
		}

		public void Clicked(GameObject go)
		{
			// The panel is reached through the player's interface rather than through a stored
			// reference.
			_gameManager.LevelManager.Player.Interface.InventoryPanel.CraftPanel.OnCraftSlotClicked(_item);
		}

		public void Selected(bool isSelected)
		{
			_isSelected = isSelected;
			UpdateSelection();
		}

		private void UpdateSelection()
		{
			BackgroundSprite.color = _isSelected ? SelectedColor : UnselectedColor;
		}


	}
}
