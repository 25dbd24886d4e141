/*
 * Shows a brief muzzle flash for each shot and times weapon reloads, then reports completion to
 * the player's equipment controller. A shot fired while a reload is pending cancels that reload,
 * so ReloadFinished is never reported for it. Initialize must set the player before any reload
 * completes.
 */
using System.Collections;
using System.Collections.Generic;
using Models;
using UnityEngine;

namespace Controllers.WeaponControllers
{
    public class GunController : MonoBehaviour 
    {
        public GameObject FireEffect;

        private PlayerViewController _pvc;

        private Coroutine _reloadCoroutine;

        private bool _reloadStarted;

        public void Initialize(PlayerViewController player)
        {
            _pvc = player;
        }
    
        public void MakeShotEffect()
        {
            // _reloadStarted ensures StopCoroutine is only called while the stored reload
            // coroutine is still running.
            if (_reloadStarted)
            {
                _reloadStarted = false;
                StopCoroutine(_reloadCoroutine);
            }
			StartCoroutine(AnimCoroutine());
        }
    
        private IEnumerator AnimCoroutine()
        { 
            FireEffect.SetActive(true);
            // The flash object stays visible for 0.05 seconds per shot.
            yield return new WaitForSeconds(0.05f);
            FireEffect.SetActive(false);
        }

        private IEnumerator ReloadCoroutine(float reloadTime)
        {
            _reloadStarted = true;
            yield return new WaitForSeconds(reloadTime);
            _reloadStarted = false;
            OnReloadFinished();
        }

        public void ReloadWeapon(float reloadTime)
        {
            _reloadCoroutine = StartCoroutine(ReloadCoroutine(reloadTime));
        }

        public void OnReloadFinished()
        {
            _pvc.PlayerEquipmentController.ReloadFinished();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }
    }
}
