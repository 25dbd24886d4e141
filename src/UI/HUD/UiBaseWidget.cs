/*
 * Base for HUD widgets: Initialize stores the game manager and then runs the subclass's
 * OnInitialize. Enable and Disable toggle only Root, so this component's own Update keeps running
 * while the widget is hidden.
 */
using Controllers;
using UnityEngine;

namespace UI.HUD
{
    public class UiBaseWidget : MonoBehaviour
    {
        public GameObject Root;
        protected GameManager GameManager;

        public void Initialize(GameManager gameManager)
        {
            GameManager = gameManager;
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }

        public void Enable()
        {
            Root.SetActive(true);
        }

        public void Disable()
        {
            Root.SetActive(false);
        }
    }
}
