/*
 * Wraps an NGUI scroll bar as a titled slider. It shows its position as a whole step out of
 * MaxLevel and passes the raw 0–1 value to an optional callback on each change.
 */
using System;
using NGUI.Scripts.Interaction;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.MainMenuControllers
{
    public class UiMenuSlider : MonoBehaviour
    {
        public UILabel Title;
        public UIScrollBar ScrollBar;
        public UILabel AmountLabel;
        public int MaxLevel = 100;
        public Action<float> OnSliderValueChange;

        private void Start()
        {
            EventDelegate.Add(ScrollBar.onChange, OnSliderChange);
            // The step is truncated to int, so value 0.37 with MaxLevel 100 shows "37 / 100".
            AmountLabel.text = ((int)(ScrollBar.value * MaxLevel)) + " / " + MaxLevel.ToString();
        }

        private void OnSliderChange()
        {
            AmountLabel.text = ((int)(ScrollBar.value * MaxLevel)) + " / " + MaxLevel.ToString();
            if (OnSliderValueChange != null)
            {
                OnSliderValueChange(ScrollBar.value);
            }
        }

        private void OnDestroy()
        {
            EventDelegate.Remove(ScrollBar.onChange, OnSliderChange);
        }
    }
}
