/*
 * Keypad panel for typing a server IP address. Digit buttons append characters and the clear
 * button deletes the last one. Connect passes the typed string to the multiplayer client start and
 * hides the panel. The address is reset to empty on each Init.
 */
using System.Collections.Generic;
using Controllers;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.Menu
{
    public class UiEnterServerIpPanel : UIView
    {
        public UIGrid ButtonsGrid;
        public GameObject CloseWindowButton;
        public GameObject ClearButton;
        public GameObject ConnectToServerButton;

        public List<GameObject> DigitButtons;
        public UILabel IpAdressLabel;

        string _currentIpAdress;


        #region Overridden methods

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            UIEventListener.Get(ClearButton).onClick += OnClearClicked;
            UIEventListener.Get(ConnectToServerButton).onClick += ConnectToServerClicked;

            foreach (var button in DigitButtons)
            {
                UIEventListener.Get(button).onClick += OnDigitButtonClicked;
            }

            _currentIpAdress = string.Empty;
            IpAdressLabel.text = _currentIpAdress;
            
            RefreshStatus();
        }

        #endregion

        #region Methods

        private void RefreshStatus()
        {
            ButtonsGrid.Reposition();
        }

        #endregion

        #region Events

        private void OnDigitButtonClicked(GameObject go)
        {
            // Fifteen characters is the length of the longest dotted IPv4 address, such as
            // 255.255.255.255.
            if (_currentIpAdress.Length == 15)
                return;
            // A button's position in DigitButtons decides its character: indices 0–9 append that
            // digit and index 10 appends a dot, so clicking indices 1, 9, 2, 10, 1 yields "192.1".
            // Other indices add nothing.
            for (int i = 0; i < DigitButtons.Count; i++)
            {
                if (DigitButtons[i] == go)
                {
                    if (i < 10)
                    {
                        _currentIpAdress += i;
                    }
                    if (i == 10)
                    {
                        _currentIpAdress += ".";
                    }
                }
            }
			IpAdressLabel.text = _currentIpAdress;
		}

        private void OnClearClicked(GameObject go)
        {
            // Acts as a backspace and does nothing on an empty address.
            if(_currentIpAdress.Length > 0)
                _currentIpAdress = _currentIpAdress.Remove(_currentIpAdress.Length - 1);
            IpAdressLabel.text = _currentIpAdress;
        }

        /// <summary>
        /// Disconnects the main multiplayer controller and hides the panel.
        /// </summary>
        private void Disconnect(GameObject go)
        {
            GameManager.MultiplayerManager.MainMultiplayerController.Disconnect();
            Hide();
        }

        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }

        private void ConnectToServerClicked(GameObject go)
        {
            GameManager.MultiplayerManager.MainMultiplayerController.StartClient(_currentIpAdress);
            Hide();
        }

        /// <summary>
        /// Repositions the button grid each time the panel is shown.
        /// </summary>
        public override bool Show()
        {
            RefreshStatus();
            return base.Show();
        }
        #endregion
    }
}
