/*
 * Each time the object is enabled, shows a random localized tip from the keys tip_text_0 through
 * tip_text_(TipsCount-1).
 */
using NGUI.Scripts.UI;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI
{
    public class TipTextController : MonoBehaviour
    {
        public UILabel TipText;

        public int TipsCount;

        private void OnEnable()
        {
            TipText.text = Localization.Get("tip_text_" + Random.Range(0, TipsCount));
        }
    }
}
