/*
 * Holds the icon and count label of one recipe row; Init copies a sprite name and writes the
 * counts as "have/need".
 */
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.HUD.raft
{
    public class ItemVIew : MonoBehaviour
    {
        public UISprite Icon;
        public UILabel CountLabel;

        public void Init(UISprite icon, int inventoryCount, int recipeCount)
        {
            Icon.spriteName = icon.spriteName;
            CountLabel.text = $"{inventoryCount}/{recipeCount}";
        }
        
    }
}
