/*
 * Builds a row of page buttons for a UiSlideScreenView and keeps one of them highlighted.
 * Initialize must run first: it creates one button per page, and SetActiveButton does nothing
 * until then. A click highlights the button, turns its position in the list into a page index and
 * passes that index to the screen view's SelectPage.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UnityEngine;
using System.Collections.Generic;

namespace UI.Menu
{
    public class UiPageSelector : MonoBehaviour
    {
        public UIGrid PageButtonsGrid;
        public GameObject ButtonPrefab;

        private UiSlideScreenView _screenView;
        private bool _initialized;
        private List<ButtonController> _buttonsList = new List<ButtonController>();

        public void Initialize(UiSlideScreenView screenView)
        {
            _screenView = screenView;
            var pagesCount = screenView.GetPagesCount();

            for (int i = 0; i < pagesCount; i++)
            {
                var btn = PageButtonsGrid.gameObject.AddChild(ButtonPrefab);
                UIEventListener.Get(btn).onClick += OnPageButtonClicked;
                _buttonsList.Add(btn.GetComponent<ButtonController>());
            }

            _initialized = true;
        }

        public void SetActiveButton(int buttonIndex)
        {
            if (_initialized)
            {
                SetActiveButtonsAndResetOthers(_buttonsList[buttonIndex]);
            }
        }

        private void OnPageButtonClicked(GameObject go)
        {
            var button = go.GetComponent<ButtonController>();
            SetActiveButtonsAndResetOthers(button);

            // The list keeps creation order, so with three pages the second button yields index 1
            // and calls SelectPage(1).
            var pageIndex = _buttonsList.IndexOf(button);

            _screenView.SelectPage(pageIndex);
        }

        /// <summary>
        /// Highlighting disables every button's IconSprite and then enables only the chosen one.
        /// </summary>
        private void SetActiveButtonsAndResetOthers(ButtonController buttonController)
        {
            foreach (var btn in _buttonsList)
            {
                btn.IconSprite.enabled = false;
            }

            buttonController.IconSprite.enabled = true;
        }
    }
}
