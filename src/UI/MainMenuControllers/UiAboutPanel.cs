/*
 * About screen that returns to the main menu: its back button shows the panel named MainMenuPanel
 * and hides this one.
 */
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.MainMenuControllers
{
    public class UiAboutPanel : UiMenuPanel
    {
        public UiMenuButton BackButton;

        private void Start()
        {
            Init();
        }

        public override void Init(Dictionary<string, object> param = null)
        {
            base.Init(param);
            // Assigned with =, which replaces any earlier handler, so repeated Init calls do not
            // stack.
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
        }

        void BackButtonClicked(GameObject go)
        {
            ShowPanel("MainMenuPanel");
            Hide();
        }
    }
}
