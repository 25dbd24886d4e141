/*
 * Base screen that shows and hides by toggling Root, or destroys itself on hide when it is not
 * hideable. Init marks the view as showing with no side restriction, and subclasses set Hideable
 * and the side flags. Show acts only on a hideable, hidden view, and asks the DisplayManager for
 * permission when any side flag is set.
 */
using System.Collections.Generic;
using Controllers;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace UI
{
    public class UIView : MonoBehaviour
    {
        public GameObject Root;

        public bool LockMovement { get; protected set; }
        /// <summary>
        /// Stays false unless a subclass sets it, since Init leaves it unchanged.
        /// </summary>
        public bool Hideable { get; protected set; }
        public bool IsShowing { get; protected set; }
        public bool LeftSideSingle { get; protected set; }
        public bool RightSideSingle { get; protected set; }
        public bool CenterSideSingle { get; protected set; }

        protected GameManager GameManager;
        protected Dictionary<string, object> ShowParams;

        public virtual void Init(GameManager gameManager)
        {
            Debug.Log("killer--UIView--Init:" + gameObject.name);
            GameManager = gameManager;
            LockMovement = true;
            IsShowing = true;
            CenterSideSingle = false;
            LeftSideSingle = false;
            RightSideSingle = false;
        }

        public virtual bool Show()
        {
            // A non-hideable or already visible view returns true without any change.
            if (Hideable && !IsShowing)
            {
                // смотрим, может ли экран отображаться согласно конфигурации менеджера.
                if (CenterSideSingle || LeftSideSingle ||RightSideSingle)
                {
                    if (!GameManager.DisplayManager.CanShow(this))
                        return false;
                }

                Root.SetActive(true);
                IsShowing = true;
            }
            return true;
        }

        public virtual bool Show(Dictionary<string, object> showParams)
        {
            // The parameters are stored even when Show then refuses to display the view.
            ShowParams = showParams;
            return Show();
        }

        public virtual void Hide()
        {
            if (Hideable)
            {
                if (IsShowing)
                {
                    Root.SetActive(false);
                    IsShowing = false;
                }
            }
            else
            {
                // Non-hideable views are removed entirely rather than deactivated.
                Destroy(gameObject);
            }
        }

        private void Update()
        {
        }
    }
}
