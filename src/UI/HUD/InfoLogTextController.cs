/*
 * Shows one log message with a short bounce and then a fade. ShowText sets the label and starts a
 * coroutine that lifts the label and drops it back, holds it, then fades the widget out. A new
 * message replaces the running one only after the bounce has ended.
 */
using System.Collections;
using NGUI.Scripts.Internal;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI.HUD
{
    public class InfoLogTextController : MonoBehaviour
    {
        public UIWidget WidgetToFade;
        public UILabel TextLabel;
        public float TextShowTime;

        /// <summary>
        /// False only during the bounce. OnDisable resets it because deactivating the GameObject
        /// stops its coroutines, and the coroutine would then never set it back.
        /// </summary>
        private bool _canInterrupt = true;

        public void ShowText(string textToShow)
        {
            if (_canInterrupt)
            {
                // Stops the previous message's fade so it cannot lower the new message's alpha.
                StopAllCoroutines();
                TextLabel.text = textToShow;
                StartCoroutine(ShowTextCoroutine());
            }
        }

        private void OnDisable()
        {
            _canInterrupt = true;
        }
        
        private IEnumerator ShowTextCoroutine()
        {
            _canInterrupt = false;
            WidgetToFade.alpha = 1;
            // первая часть
            var pos = Vector3.zero;
            TextLabel.transform.localPosition = pos;
            float timer = 0;
            // The label rises for 0.25 s at 40 units per second, peaking near 10 units, and the
            // second loop runs the same path back to zero.
            while (timer < 0.25f)
            {
                timer += Time.deltaTime;
                pos.y = timer*40f;
                TextLabel.transform.localPosition = pos;
                yield return new WaitForEndOfFrame();
            }
            // вторая часть
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                pos.y = timer*40f;
                TextLabel.transform.localPosition = pos;
                yield return new WaitForEndOfFrame();
            }
            TextLabel.transform.localPosition = Vector3.zero;
            _canInterrupt = true;
            // The hold lasts TextShowTime minus 1.5 s; with TextShowTime 3 the message stays for
            // 1.5 s before the fade that follows.
            yield return new WaitForSeconds(TextShowTime - 1.5f);
            {
                // Alpha drops from 1 to 0 over about one second of frame time.
                timer = 1;
                while (timer > 0)
                {
                    timer -= Time.deltaTime;
                    WidgetToFade.alpha = timer;
                    yield return new WaitForEndOfFrame();
                }
            }
            WidgetToFade.alpha = 0;
        }
    }
}
