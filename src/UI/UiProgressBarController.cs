/*
 * Progress bar whose root turns on by itself whenever a fill value is set. The label can be
 * hidden, and the overload that takes text shows it again.
 */
using UnityEngine;
using NGUI.Scripts.UI;
using NGUI.Scripts.Internal;

namespace UI
{
    public class UiProgressBarController : MonoBehaviour
    {
        public GameObject Root;
        public UISprite FillSprite;
        public UILabel ProgressBarLabel;

        public void Enable()
        {
            Root.SetActive(true);
        }

        public void Disable()
        {
            Root.SetActive(false);
        }

        public bool IsEnabled()
        {
            return Root.activeSelf;
        }

        public void DisableTextLabel()
        {
            ProgressBarLabel.enabled = false;
        }

        public void SetFillAmount(float fillAmount)
        {
            if (!Root.activeSelf)
            {
                Enable();
            }
            // Values outside 0..1 are clamped, so 1.3 shows a full bar and -0.2 an empty one.
            FillSprite.fillAmount = Mathf.Clamp(fillAmount, 0, 1);
        }

        public void SetFillAmount(float fillAmount, string textToWrite)
        {
            SetFillAmount( fillAmount);
            ProgressBarLabel.enabled = true;
            // The text is used as a localization key.
            ProgressBarLabel.text = Localization.Get(textToWrite);
        }
    }
}
