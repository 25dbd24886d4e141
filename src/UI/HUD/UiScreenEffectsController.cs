using System.Collections;
using NGUI.Scripts.Internal;
using UnityEngine;

namespace UI.HUD
{
    /// <summary>
    /// Flashes a widget for damage: it fades in over a quarter second, holds, then fades out over
    /// about one second. A new hit restarts the effect only after the fade-in has finished.
    /// </summary>
    public class UiScreenEffectsController : MonoBehaviour
    {
        public UIWidget WidgetToFade;
        public float WidgetShowTime;
        const float MAX_ALPHA = 0.5f;

        private bool _canInterrupt = true;

        public void ShowDamageEffect()
        {
            // Calls made during the fade-in are ignored, so repeated hits cannot keep resetting it
            // to the start.
            if (_canInterrupt)
            {
                StopAllCoroutines();
                StartCoroutine(ShowEffectCoroutine());
            }
        }

        private IEnumerator ShowEffectCoroutine()
        {
            _canInterrupt = false;
            WidgetToFade.alpha = 1f;
            float timer = 0f;
            while (timer < 0.25f)
            {
                timer += Time.deltaTime;
                // The factor of four reaches MAX_ALPHA at 0.25 seconds. Example: at 0.125 s the
                // alpha is 0.25.
                WidgetToFade.alpha = timer*4*MAX_ALPHA;
                yield return new WaitForEndOfFrame();
            }

            // From here on, a new hit may stop this coroutine and start over.
            _canInterrupt = true;
            yield return new WaitForSeconds(WidgetShowTime - MAX_ALPHA);

            timer = 1;
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                // Counting down from 1 takes about one second to reach zero, with the alpha
                // falling from 0.5.
                WidgetToFade.alpha = timer*MAX_ALPHA;
                yield return new WaitForEndOfFrame();
            }
            WidgetToFade.alpha = 0;
        }
    }
}
