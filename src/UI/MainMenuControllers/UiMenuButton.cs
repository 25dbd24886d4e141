/*
 * Holds inspector references to one menu button's root, background sprite, icon and label.
 */
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.MainMenuControllers
{
    public class UiMenuButton : MonoBehaviour
    {
        public GameObject Root;
        public UISprite Background;
        public UISprite Icon;
        public UILabel Label;
    }
}
