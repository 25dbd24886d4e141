/*
 * Shows one item of a shop pack: the item's sprite and its amount as text.
 */
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.ShopUi
{
    public class ShopItemPackagePart : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel AmountLabel;

        public void Initialize(string spriteName, int amount)
        {
            Icon.spriteName = spriteName;
            AmountLabel.text = amount.ToString();
        }
    }
}
