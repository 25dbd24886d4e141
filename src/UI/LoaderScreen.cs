/*
 * Full-screen loading overlay: Show displays the background, its blocking collider and the loading
 * content. When a level finishes loading, the content is hidden and the background fades out in a
 * coroutine, after which the collider is disabled and IsEnabled turns false. Calling Show during
 * the fade stops it and restores full opacity.
 */
using System.Collections;
using NGUI.Scripts.UI;
using Object = UnityEngine.Object;

namespace UI
{
	using UnityEngine;
	
	public class LoaderScreen : MonoBehaviour
	{
		public UISprite LoaderBackground;
		public BoxCollider LoaderBackgroundCollider;
		public GameObject LoaderContent;
		public UILabel PlayerIdText;
		public UiProgressBarController LoadingBar;

        public bool IsEnabled { get; private set; }

		private Coroutine _fadeCoroutine;

		public void Initialize()
		{
			LoaderBackground.enabled = false;
			LoaderContent.SetActive(false);
		    IsEnabled = false;
		}

		public void Show()
		{
            LoadingBar.Disable();
		    // Stops a running fade so it cannot hide the overlay that is being shown again.
		    if (_fadeCoroutine != null)
		    {
		        StopCoroutine(_fadeCoroutine);
                LoaderBackground.color = new Color(LoaderBackground.color.r,
		                LoaderBackground.color.g, LoaderBackground.color.b, 1);
                _fadeCoroutine = null;
		    }
			LoaderBackground.enabled = true;
			LoaderBackgroundCollider.enabled = true;
			LoaderContent.SetActive(true);
		    IsEnabled = true;
		}

        public void SetProgressBarFillAmount(float fillAmount)
        {
            LoadingBar.SetFillAmount(fillAmount);
        }

        public void SetProgressBarFillAmount(float fillAmount, string textToShow)
        {
            LoadingBar.SetFillAmount(fillAmount, textToShow);
        }

		/// <summary>
		/// Unity message sent after a scene load; the background stays and fades while the content
		/// hides at once.
		/// </summary>
		private void OnLevelWasLoaded(int level)
		{
		    _fadeCoroutine = StartCoroutine(FadeBackground());
			LoaderContent.SetActive(false);

            LoadingBar.Disable();
		}
 
		/// <summary>
		/// Waits 1 s, then scales alpha by time over lifetime across 2 s, e.g. 1.5 s left gives
		/// alpha 0.75.
		/// </summary>
		private IEnumerator FadeBackground()
		{
			yield return new WaitForSeconds(1);
		    float time;
		    float lifetime;
		    lifetime = time = 2;
			while (time > 0)
			{
				LoaderBackground.color = new Color(LoaderBackground.color.r, 
                    LoaderBackground.color.g, LoaderBackground.color.b, time / lifetime);
				yield return new WaitForEndOfFrame();
				time -= Time.deltaTime;
			}
			LoaderBackground.enabled = false;
			LoaderBackgroundCollider.enabled = false;
			// Alpha goes back to 1 so the next Show starts opaque.
			LoaderBackground.color = new Color(LoaderBackground.color.r,
                    LoaderBackground.color.g, LoaderBackground.color.b, 1);
            IsEnabled = false;
            _fadeCoroutine = null;
		}
	}
}
