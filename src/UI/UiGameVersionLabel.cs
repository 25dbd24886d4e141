/*
 * On start, writes the current game version, prefixed with V, into the label.
 */
using Controllers;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI
{
    public class UiGameVersionLabel : MonoBehaviour
    {
        public UILabel VersionLabel;

        private void Start()
        {
            VersionLabel.text = "V" + GameVersionInfo.CurrentVersion;
        }
    }
}
