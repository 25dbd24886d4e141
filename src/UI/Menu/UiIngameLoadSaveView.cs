/*
 * Offers to load the saved game from inside a level. The load button shows the loader screen,
 * starts the load through SaveLoadManager and hides this view; the back button only hides it.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UnityEngine;
using Controllers;
using Controllers.Multiplayer;
using UI.MainMenuControllers;

namespace UI.Menu
{
    public class UiIngameLoadSaveView : UIView
    {
        public UiMenuButton LoadGameButton;
        public UiMenuButton BackButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = false;
            // Assigning with = rather than += replaces any handler already on these listeners, so
            // calling Init again does not stack up calls.
            UIEventListener.Get(LoadGameButton.gameObject).onClick = LoadGameButtonClicked;
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
        }

        public void LoadGameButtonClicked(GameObject go)
        {
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DataManager.SaveLoadManager.LoadGame();
            Hide();
        }

        private void BackButtonClicked(GameObject go)
        {
            Hide();
        }
    }
}
