/*
 * Menu panel holding references to the invite, accept-invite, random-match and back button
 * objects.
 */
using UI.MainMenuControllers;
using UnityEngine;

namespace Multiplayer
{
    public class UiMultiplayerMenu : UiMenuPanel
    {

        public GameObject InviteFriendButton;
        public GameObject AcceptInviteButton;
        public GameObject RandomMatchButton;
        public GameObject BackButton;

    }
}
