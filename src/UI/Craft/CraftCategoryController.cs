using Models.Items;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.Craft
{
	/// <summary>
	/// A craft category button: it tints its sprite with the panel's active or inactive colour.
	/// </summary>
	public class CraftCategoryController : MonoBehaviour
	{
		public CraftCategory Category;
		public UISprite BackgroundSprite;

		private CraftPanel _craftPanel;

		public void Initialize(CraftPanel craftPanel)
		{
			_craftPanel = craftPanel;
		}

		public void Select(bool isSelected)
		{
			BackgroundSprite.color = isSelected ? _craftPanel.CategoryActiveColor : _craftPanel.CategoryInactiveColor;
		}
	}
}
