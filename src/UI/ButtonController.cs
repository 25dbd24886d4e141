using NGUI.Scripts.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A prefab button's parts: icon, fill and label, and the message it carries. Clicks come
    /// through UIEventListener on its GameObject.
    /// </summary>
    public class ButtonController : MonoBehaviour
    {
        public UISprite IconSprite;
        public UISprite FillSprite;
        public UILabel Label;

        public string ButtonMessage { get; set; }
    }
}
