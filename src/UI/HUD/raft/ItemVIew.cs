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
            Icon = icon;
            CountLabel.text = $"{inventoryCount}/{recipeCount}";
        }
        
    }
}
