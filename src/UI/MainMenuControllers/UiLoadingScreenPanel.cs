/*
 * Declares a menu panel type that adds nothing to UiMenuPanel.
 */
using UnityEngine;

namespace UI.MainMenuControllers
{
    public class UiLoadingScreenPanel : UiMenuPanel
    {
    }
}
