/*
 * Shows a label across the screen that fades in, holds and fades out. Awake hides the label, and
 * ShowText makes it visible at zero alpha before starting the timed sequence.
 */
using System.Collections;
using NGUI.Scripts.UI;
using UnityEngine;

namespace Controllers.ScriptedScenes
{
    public class FullScreenTextController : MonoBehaviour
    {
        public UILabel Text;
        Color _textColor;

        private void Awake()
        {
            _textColor = Text.color;
            Text.enabled = false;
        }

        public void ShowText(string text,float fadeInTime, float showTime, float fadeOutTime)
        {
            Text.text = text;
            Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, 0);
            Text.enabled = true;
            StartCoroutine(ShowAndHideText(text, fadeInTime, showTime,fadeOutTime));
        }

        /// <summary>
        /// The fade-in runs in parallel, so the wait covers fade-in plus show time. With 3, 4 and 2
        /// seconds, the text is fully shown from 3s, fades from 7s and is hidden at about 9s. The
        /// fade-out is awaited before the label is disabled.
        /// </summary>
        IEnumerator ShowAndHideText(string text, float fadeInTime, float showTime, float fadeOutTime)
        {
            StartCoroutine(ChangeAlpha(fadeInTime, 0, 1));
            yield return new WaitForSeconds(fadeInTime + showTime);
            yield return StartCoroutine(ChangeAlpha(fadeOutTime, 1, 0));
            Text.enabled = false;
        }

        /// <summary>
        /// Lerps alpha once per frame; a time of zero or less skips the loop and leaves alpha
        /// unchanged.
        /// </summary>
        IEnumerator ChangeAlpha(float time, float from, float to)
        {
            var i = 0f;
            while (i < time)
            {
                Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, Mathf.Lerp(from, to, i / time));
                i += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
