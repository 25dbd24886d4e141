/*
 * Dialog that shows a warning text passed through Init and destroys itself when the back button is
 * clicked.
 */
using System.Collections.Generic;
using Controllers;
using NGUI.Scripts.Internal;
using UnityEngine;
using GameObject = UnityEngine.GameObject;
using UILabel = NGUI.Scripts.UI.UILabel;

namespace UI.MainMenuControllers
{
    public class UiWarningDialogPanel : UiMenuPanel
    {
        public UiMenuButton BackButton;
        public UILabel WarningText;

        private void Start()
        {
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
        }

        public override void Init(Dictionary<string, object> param = null)
        {
            base.Init(param);
            // Without parameters the label keeps its prefab text.
            if (param != null)
            {
                // "text" is a localization key, while "localizedText" is shown as given. When both
                // are present, localizedText wins because it is applied second.
                if (param.ContainsKey("text"))
                {
                    WarningText.text = Localization.Get(param["text"] as string);
                }
                if (param.ContainsKey("localizedText"))
                {
                    WarningText.text = param["localizedText"] as string;
                }
            }
        }

        private void BackButtonClicked(GameObject go)
        {
            Hide();
        }
    }
}
