/*
 * Death screen whose load button tears down the running level and its UI, then reloads the last
 * save behind the loader screen.
 */
using Controllers;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.Menu
{
    public class UiDeadView : UIView
    {
        #region Inspector fields

        public GameObject LoadLastSaveButton;

        #endregion

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            UIEventListener.Get(LoadLastSaveButton).onClick += OnLoadClicked;
        }

        private void OnLoadClicked(GameObject go)
        {
            GameManager.LevelManager.ClearAllSubmanagers();
            // Destroys every UIView under the first UI root, including this one. Unity destroys
            // objects at the end of the frame, so the rest of this method still runs.
            var views = UIRoot.list[0].GetComponentsInChildren<UIView>();
            foreach (var view in views)
            {
                Destroy(view.gameObject);
            }
            if (GameManager.LevelManager.Player.Interface.MainHud != null)
                Destroy(GameManager.LevelManager.Player.Interface.MainHud.gameObject);
            GameManager.DisplayManager.LoaderScreen.Show();
            GameManager.DataManager.SaveLoadManager.LoadGame();
            CloseWindow(null);
        }

        private void CloseWindow(GameObject go)
        {
            Destroy(gameObject);
        }
    }
}
