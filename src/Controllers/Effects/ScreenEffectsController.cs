/*
 * Entry point for screen effects: Initialize stores the game manager and passes it to the blur
 * controller, which must be assigned beforehand. Each ShowDamageEffect call starts the damage
 * coroutine again, and StopDamageEffect stops it only while BloodAnimationPlayed is true.
 */
using System.Collections;
using UnityEngine;

namespace Controllers.Effects
{
    public class ScreenEffectsController : MonoBehaviour
    {
        private GameManager _gameManager;
        public bool BloodAnimationPlayed { get; set; }
        public BlurEffectController BlurEffect;
        
        private Coroutine _bloodAnimationCoroutine;

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            BlurEffect.Initialize(_gameManager);
        }

        public void ShowDamageEffect()
        {
            if (BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }
            _bloodAnimationCoroutine = StartCoroutine(ShowDamageEffectAnimation());
        }

        public void StopDamageEffect()
        {
            if (BloodAnimationPlayed && _bloodAnimationCoroutine != null)
            {
                BloodAnimationPlayed = false;
                StopCoroutine(_bloodAnimationCoroutine);
            }
        }

        private IEnumerator ShowDamageEffectAnimation()
        {
            yield break;
        }
    }
}
