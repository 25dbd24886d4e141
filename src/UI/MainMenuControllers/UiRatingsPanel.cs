/*
 * Ratings panel whose only wiring is an exit button that destroys the panel.
 */
using System.Collections.Generic;
using Controllers;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.MainMenuControllers
{
    public class UiRatingsPanel : UiMenuPanel
    {
        public GameObject ExitButton;

        private GameManager _gameManager;
        /// <summary>
        /// Looks up the scene's GameManager object by name and wires the exit button.
        /// </summary>
        public override void Init(Dictionary<string, object> param = null)
        {
            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            UIEventListener.Get(ExitButton).onClick = ExitButtonClicked;
        }

        private void ExitButtonClicked(GameObject go)
        {
            Hide();
        }
    }
}
