/*
 * Shows the in-game multiplayer menu, whose buttons depend on whether MainMultiplayerController
 * reports being online. RefreshStatus runs from Init and again on every Show, so the panel shows
 * the current connection state each time it opens. When online, only the disconnect button is
 * shown, plus the IP address label when hosting; when offline, the start-server and connect
 * buttons are shown. Starting a server, opening the connect panel and disconnecting each hide this
 * view afterward.
 */
using NGUI.Scripts.Internal;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.UI;
using UnityEngine;
using Controllers;
using Controllers.Multiplayer;

namespace UI.Menu
{
    public class UiIngameMultiplayerView : UIView
    {
        public UIGrid ButtonsGrid;
        public GameObject CloseWindowButton;
        public GameObject StartLocalServerButton;
        public GameObject ConnectToServerButton;
        public GameObject DisconnectButton;
        public UILabel MyIpAdressLabel;
        public GameObject ConnectToServerPanelPrefab;
        /// <summary>
        /// Created from ConnectToServerPanelPrefab on the first connect click and reused on later
        /// clicks.
        /// </summary>
        private UiEnterServerIpPanel ConnectToServerPanel;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = true;

            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            RefreshStatus();
        }

        private void RefreshStatus()
        {
            // Hidden by default, so the label appears only in the host case below.
            MyIpAdressLabel.gameObject.SetActive(false);
            if (GameManager.MultiplayerManager.MainMultiplayerController.IsOnline())
            {
                if (GameManager.MultiplayerManager.MainMultiplayerController.MpState == MultiplayerControllerState.Host)
                {
                    MyIpAdressLabel.gameObject.SetActive(true); 
                    MyIpAdressLabel.text = "My IP Adress is: " + GameManager.MultiplayerManager.MainMultiplayerController.GetMyIpAdress();
                }

                DisconnectButton.SetActive(true);
                StartLocalServerButton.SetActive(false);
                ConnectToServerButton.SetActive(false);
                // Removing the handler before adding it keeps exactly one subscription, because
                // RefreshStatus runs on every Show.
                UIEventListener.Get(DisconnectButton).onClick -= Disconnect;
                UIEventListener.Get(DisconnectButton).onClick += Disconnect;

            }
            else
            {
                DisconnectButton.SetActive(false);
                StartLocalServerButton.SetActive(true);
                ConnectToServerButton.SetActive(true);

                UIEventListener.Get(StartLocalServerButton).onClick -= StartLocalServerClicked;
                UIEventListener.Get(ConnectToServerButton).onClick -= ConnectToServerClicked;
                UIEventListener.Get(StartLocalServerButton).onClick += StartLocalServerClicked;
                UIEventListener.Get(ConnectToServerButton).onClick += ConnectToServerClicked;
            }

            // Repositioned after the buttons are toggled, so the grid lays out the set that is now
            // shown.
            ButtonsGrid.Reposition();
        }

        private void Disconnect(GameObject go)
        {
            GameManager.MultiplayerManager.MainMultiplayerController.Disconnect();
            Hide();
        }

        private void OnInviteClicked(GameObject go)
        {

        }

        private void ShowInvitesClicked(GameObject go)
        {

        }

        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }

        private void StartLocalServerClicked(GameObject go)
        {
            GameManager.MultiplayerManager.MainMultiplayerController.StartServer();
            Hide();
        }

        private void ConnectToServerClicked(GameObject go)
        {
            if (ConnectToServerPanel == null)
            {
                // The view returned by ShowView is cast to UiEnterServerIpPanel and initialized
                // only on this first creation.
                ConnectToServerPanel = GameManager.DisplayManager.ShowView(ConnectToServerPanelPrefab) as UiEnterServerIpPanel;
                ConnectToServerPanel.Init(GameManager);
            }

            ConnectToServerPanel.Show();
            Hide();
        }

        public override bool Show()
        {
            // Refreshes before base.Show so the buttons already match the connection state when
            // the view appears.
            RefreshStatus();
            return base.Show();
        }
    }
}
