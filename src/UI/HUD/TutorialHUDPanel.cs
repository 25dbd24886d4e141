/*
 * Steps through a list of tutorial pages and keeps the page at CurrentState active. Init assigns
 * the Next and Back handlers and activates the current page. Back steps down to page 0, and Next
 * steps up or, on the last page, hides the panel and resets the index to 0.
 */
using System.Collections.Generic;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.HUD {
    public class TutorialHUDPanel : UIView
    {
        public GameObject NextButton;
        public GameObject BackButton;

        public int CurrentState;

        public List<GameObject> States;
        public override void Init(Controllers.GameManager gameManager)
        {
            base.Init(gameManager);
            // Assigns with = rather than +=, replacing any handlers already on these buttons, so
            // calling Init again does not stack them.
            UIEventListener.Get(NextButton).onClick = OnNextClicked;
            UIEventListener.Get(BackButton).onClick = OnBackClicked;
            Hideable = true;
            EnableState();
        }

        void OnNextClicked(GameObject go)
        {
            // On the last page the panel hides and the index returns to 0 without changing any
            // page's active state; with three pages, Next on index 2 leaves page 2 active and page
            // 0 as it was.
            if (CurrentState == States.Count - 1)
            {
                Hide();
                CurrentState = 0;
                return;
            }
            if (CurrentState < States.Count)
            {
                DisableState();
                CurrentState++;
                EnableState();
            }
        }

        void OnBackClicked(GameObject go)
        {
            if (CurrentState > 0)
            {
                DisableState();
                CurrentState--;
                EnableState();
            }
        }

        private void EnableState()
        {
            // An unassigned or empty list makes this a no-op.
            if (States != null && States.Count > 0)
            {
                States[CurrentState].SetActive(true);
            }
        }

        private void DisableState()
        {
            if (States != null && States.Count > 0)
            {
                States[CurrentState].SetActive(false);
            }
        }
    }
}
