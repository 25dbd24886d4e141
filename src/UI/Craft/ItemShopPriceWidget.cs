/*
 * Holds a reference to a price label and has no logic of its own.
 */
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.Craft
{
	public class ItemShopPriceWidget : MonoBehaviour
	{
		public UILabel PriceLabel;
	}
}
