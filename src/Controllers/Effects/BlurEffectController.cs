/*
 * Fades a full-screen blur in and out by driving one material property from a coroutine.
 * Initialize must run first to cache the renderer and its material; EnableEffect and DisableEffect
 * each stop any running fade, in or out, before starting their own, and the renderer is shown when a
 * fade in starts and hidden when a fade out ends.
 */
using System.Collections;
using UnityEngine;

namespace Controllers.Effects
{
    public class BlurEffectController : MonoBehaviour
    {
        private GameManager _gameManager;

        private Transform _cachedTransform;
        private Material _material;
        private Renderer _renderer;

        private float _effectValue;
        private Coroutine _enableCoroutine;
        private Coroutine _disableCoroutine;

        private const float MIN_EFFECT_VALUE = 0.0f;
        private const float MAX_EFFECT_VALUE = 10.0f;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _cachedTransform = transform;
            _renderer = _cachedTransform.GetComponent<Renderer>();
            // Reading renderer.material gives this renderer its own material instance, so blur
            // changes do not reach other objects sharing the asset.
            _material = _renderer.material;
        }
        
        public void EnableEffect(float effectValue, float adjustTime)
        {
            if (_disableCoroutine != null)
            {
                StopCoroutine(_disableCoroutine);
            }
            if (_enableCoroutine != null)
            {
                StopCoroutine(_enableCoroutine);
            }
            _enableCoroutine = StartCoroutine(EnableEffectCoroutine(effectValue, adjustTime));
            
        }

        public void DisableEffect(float adjustTime)
        {
            if (_enableCoroutine != null)
            {
                StopCoroutine(_enableCoroutine);
            }
            if (_disableCoroutine != null)
            {
                StopCoroutine(_disableCoroutine);
            }
            _disableCoroutine = StartCoroutine(DisableEffectCoroutine(adjustTime));
        }

        private void SetEffectValue(float effectValue)
        {
            _effectValue = effectValue;
            // The effect value is a fraction mapped onto a blur size from 0 to 10, so 0.5 gives 5;
            // Lerp clamps, so anything above 1 still gives 10.
            _material.SetFloat("_blurSizeXY", Mathf.Lerp(MIN_EFFECT_VALUE, MAX_EFFECT_VALUE, effectValue));
        }

        private IEnumerator EnableEffectCoroutine(float effectValue, float adjustTime)
        {
            // Each fade in restarts from no blur, so the ramp always runs from 0 up to the target.
            SetEffectValue(0);
            _renderer.enabled = true;
            var timer = 0f;
            while (timer < adjustTime)
            {
                SetEffectValue(effectValue * (timer / adjustTime));
                timer += Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }

            SetEffectValue(effectValue);
            _enableCoroutine = null;
        }

        private IEnumerator DisableEffectCoroutine(float adjustTime)
        {
            var timer = adjustTime;
            // The fade out starts from the current blur, so stopping a fade in part way still
            // ramps down from where it was.
            var currentValue = _effectValue;

            while (timer > 0)
            {
                SetEffectValue(currentValue * (timer / adjustTime));
                timer -= Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }

            SetEffectValue(0);
            _renderer.enabled = false;
            _disableCoroutine = null;
        }
    }
}
