/*
 * Shows the game's recorded errors one at a time. Buttons step forward and backward through
 * GameManager.DataManager.GameErrors and wrap around at both ends. _currentErrorId is the only
 * state. Every step ends in RefreshErrorInfo, which writes the error count, the one-based
 * position, and the entry's condition and stack trace, or a no-errors message when the list is
 * empty.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;
using Controllers;
using Controllers.Multiplayer;

namespace UI.Menu
{
    public class UiIngameErrorsView : UIView
    {
        public GameObject CloseWindowButton;
        public GameObject NextErrorButton;
        public GameObject PrevErrorButton;
        public UILabel ErrorsCount;
        public UILabel CurrentError;
        public UILabel CurrentErrorType;
        public UILabel CurrentErrorDescription;

        private int _currentErrorId;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            UIEventListener.Get(NextErrorButton).onClick += OnNextErrorClicked;
            UIEventListener.Get(PrevErrorButton).onClick += OnPrevErrorClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            _currentErrorId = 0;
            RefreshErrorInfo();
        }

        private void OnNextErrorClicked(GameObject go)
        {
            // With no errors the index is left unchanged and nothing is redrawn.
            if (GameManager.DataManager.GameErrors.Count > 0)
            {
                _currentErrorId++;

                // Wraps past the end: with 3 errors, index 2 becomes 3 and is then reset to 0.
                if (_currentErrorId >= GameManager.DataManager.GameErrors.Count)
                {
                    _currentErrorId = 0;
                }

                RefreshErrorInfo();
            }
        }

        private void OnPrevErrorClicked(GameObject go)
        {
            if (GameManager.DataManager.GameErrors.Count > 0)
            {
                _currentErrorId--;

                // Wraps before the start: with 3 errors, index 0 becomes -1 and then jumps to 2.
                if (_currentErrorId < 0)
                {
                    _currentErrorId = GameManager.DataManager.GameErrors.Count - 1;
                }

                RefreshErrorInfo();
            }
        }

        private void RefreshErrorInfo()
        {
            if (GameManager.DataManager.GameErrors.Count > 0)
            {
                ErrorsCount.text = Localization.Get("ui-errors_count") + ": " + GameManager.DataManager.GameErrors.Count;
                // The index is zero-based, so one is added for display: index 0 shows as error 1.
                CurrentError.text = Localization.Get("ui-current_error") + ": " + (_currentErrorId + 1);
                CurrentErrorType.text = GameManager.DataManager.GameErrors[_currentErrorId].Condition;
                CurrentErrorDescription.text = GameManager.DataManager.GameErrors[_currentErrorId].StackTrace;
            }
            else
            {
                ErrorsCount.text = Localization.Get("ui-no_errors");
                CurrentError.text = string.Empty;
                CurrentErrorType.text = string.Empty;
                CurrentErrorDescription.text = string.Empty;
            }
        }

        /// <summary>
        /// Hide keeps the object, so _currentErrorId is kept until Init resets it to 0.
        /// </summary>
        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }
    }
}
