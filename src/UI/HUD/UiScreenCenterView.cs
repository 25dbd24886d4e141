using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.HUD
{
    /// <summary>
    /// Holds references to the screen-centre HUD elements: info log, crosshair and label.
    /// </summary>
    public class UiScreenCenterView : UiBaseWidget
    {
        public InfoLogTextController InfoLog;
        public UISprite Crosshair;
        public UILabel CentralInfoLabel;
    }
}
