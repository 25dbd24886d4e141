/*
 * Owns the NGUI interface root and the views opened on it, and locks player movement while a view
 * that asks for it is on screen. Initialize must run first: it finds the root, loader, interface
 * camera and full-screen text, sets the UI height for the screen's aspect ratio and shows the
 * loader. ShowView adds views and records them, and once a level is initialized Update checks the
 * recorded views each frame and tells the player only when the lock changes.
 */
using System.Collections.Generic;
using Controllers.ScriptedScenes;
using UI;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Controllers
{
    public class DisplayManager : MonoBehaviour
    {
        public LoaderScreen LoaderScreen;
        public BackgroundCameraSelector CameraSelector;

        //NGUI
        public UIRoot UIRoot { get; private set; }
        public UICamera InterfaceCamera { get; private set; }

        public FullScreenTextController FullScreenText { get; private set; }

        private GameManager _gameManager;
        private List<UIView> _openedViews;
        private bool _playerViewLocked;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            // The first root NGUI has registered is used, and the loader found below replaces
            // anything assigned in the inspector.
            UIRoot = UIRoot.list[0];
            LoaderScreen = UIRoot.gameObject.GetComponentInChildren<LoaderScreen>();
            InterfaceCamera = UIRoot.gameObject.GetComponentInChildren<UICamera>();
            FullScreenText = UIRoot.gameObject.GetComponentInChildren<FullScreenTextController>();
            _openedViews = new List<UIView>();
            _playerViewLocked = false;
            InitDefaults();
            LoaderScreen.Initialize();
            LoaderScreen.Show();
        }

        private void InitDefaults()
        {
            float aspectRation = (float) Screen.width/ (float)Screen.height;
            // The ratio picks a fixed UI height: 1024 by 768 gives 1.33 and height 1280, 1920 by
            // 1080 gives 1.78 and height 1080; a ratio of 1.2 or less keeps the root's own
            // setting.
            if (aspectRation > 1.2f && aspectRation < 1.45f)
            {
                UIRoot.list[0].manualHeight = 1280;
            }
            else if (aspectRation >= 1.45f && aspectRation < 1.52f)
            {
                UIRoot.list[0].manualHeight = 1180;
            }
            else if (aspectRation >= 1.52f)
            {
                UIRoot.list[0].manualHeight = 1080;
            }
            
            Application.targetFrameRate = 30;
        }

        public void ClearUi()
        {
            // Passing true includes inactive views, so hidden ones are destroyed too; the main HUD
            // is removed separately, only when a player and HUD exist.
            var childViews = UIRoot.GetComponentsInChildren<UIView>(true);
            foreach (var view in childViews)
            {
                Destroy(view.gameObject);
            }

            if (_gameManager.LevelManager.Player != null && _gameManager.LevelManager.Player.Interface.MainHud != null)
            {
                Destroy(_gameManager.LevelManager.Player.Interface.MainHud.gameObject);
            }
        }

        public UIView ShowView(GameObject viewPrefab, GameObject placer = null)
        {
            var child = NGUITools.AddChild((placer != null) ? placer : InterfaceCamera.gameObject, viewPrefab);
            var view = child.GetComponent<UIView>();
            // Views are only ever added to this list; destroyed ones stay in it and are passed
            // over by the null checks in the loops below.
            _openedViews.Add(view);
            return view;
        }
        public UIView ShowView(string viewPrefab, GameObject placer = null)
        {
            var prefabViewObject = GameResourcesManager.LoadPrefabFromReference(viewPrefab);
            var child = NGUITools.AddChild((placer != null) ? placer : InterfaceCamera.gameObject, prefabViewObject);
            var view = child.GetComponent<UIView>();
            _openedViews.Add(view);
            return view;
        }

        private void Update()
        {
            if (_gameManager.CurrentGameState == GameState.LevelInitialized)
            {
                var needLock = NeedToLockPlayerView();

                // Comparing with the stored flag means the player's LockMovement is called once
                // per change rather than every frame.
                if (needLock != _playerViewLocked)
                {
                    _playerViewLocked = needLock;
                    LockPlayerView(needLock);
                }
            }
        }

        private bool NeedToLockPlayerView()
        {
            foreach (var view in _openedViews)
            {
                if (view != null && view.LockMovement)
                {
                    // A view that locks movement and cannot be hidden counts even when not
                    // showing; a hideable one counts only while showing.
                    if (!view.Hideable || view.IsShowing)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool CanShow(UIView view)
        {
            foreach (var openedView in _openedViews)
            {
                if (openedView != null && openedView.IsShowing)
                {
                    // Each side slot holds one view at a time: a view is refused when any showing
                    // view already claims the same left, right or centre slot.
                    if ((openedView.LeftSideSingle && view.LeftSideSingle)
                        || (openedView.RightSideSingle && view.RightSideSingle)
                        || (openedView.CenterSideSingle && view.CenterSideSingle))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public bool IsOpenedLockMovementViews()
        {
            foreach (var openedView in _openedViews)
            {
                if (openedView != null && openedView.IsShowing && openedView.LockMovement)
                {
                    return true;
                }
            }
            return false;
        }

        private void LockPlayerView(bool needLock)
        {
            _gameManager.LevelManager.Player.LockMovement(needLock);
        }
    }
}
