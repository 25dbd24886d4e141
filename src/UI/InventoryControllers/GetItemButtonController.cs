/*
 * Each time it is enabled, it resizes its icon through GameHelper.SetSpriteSizeByHeight with 90
 * for both size arguments.
 */
using NGUI.Scripts.UI;
using UI.HUD;
using UnityEngine;

namespace UI.InventoryControllers
{
    public class GetItemButtonController : MonoBehaviour
    {
        public UISprite IconSprite;

        private void OnEnable()
        {
            GameHelper.SetSpriteSizeByHeight(IconSprite, 90, 90);
        }
    }
}
