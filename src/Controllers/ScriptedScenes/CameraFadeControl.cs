/*
 * Drives a scripted camera scene by fading the alpha of a full-screen quad and triggering sounds
 * and an engine fire effect. Awake makes the quad fully opaque, stops the music and hides the
 * fire. The public Start methods have no caller in this class, and StartNewGame ends the scene by
 * handing over to SaveLoadManager.
 */
using System.Collections;
using Controllers;
using UI;
using UnityEngine;

namespace Controllers.ScriptedScenes
{
    public class CameraFadeControl : MonoBehaviour
    {
        public Renderer FadeQuadRenderer;
        public GameObject EngineFire;
        private GameManager _gameManager;

        private void Awake()
        {
            _gameManager=FindObjectOfType<GameManager>();
            _gameManager.SoundManager.StopMusic("exigence", 0.3f);
            // Reading .material gives this renderer its own material instance, so alpha changes
            // affect only this quad.
            var material = FadeQuadRenderer.material;
            material.color = new Color(material.color.r, material.color.g, material.color.b, 1);
            EngineFire.SetActive(false);
        }

        public void StartFadeIn()
        {
            // Fades from opaque to clear over 3.5 seconds, revealing the scene behind the quad.
            StartCoroutine(ChangeAlpha(3.5f, 1, 0));
            _gameManager.SoundManager.PlayAtmoshere("airplane_engine_work",0.5f, 1.0f, true);
        }

        public void StartFadeOut()
        {
            // Fades back to opaque over 4 seconds while the title text runs its own 3+4+2 second
            // fade sequence.
            StartCoroutine(ChangeAlpha(4, 0, 1));
            _gameManager.DisplayManager.FullScreenText.ShowText("OCEAN IS HOME",3f,4f,2f);

        }

        /// <summary>
        /// Progress is elapsed frame time divided by time. For time 4, after 1 second a 0-to-1 fade
        /// sits at alpha 0.25.
        /// </summary>
        IEnumerator ChangeAlpha(float time, float from, float to)
        {
            var material = FadeQuadRenderer.material;

            var i = 0f;
            while (i < time)
            {
                material.color = new Color(material.color.r, material.color.g, material.color.b, Mathf.Lerp(from, to, i / time));
                i += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }

        public void StartEngineFailureSounds()
        {
            _gameManager.SoundManager.StopAtmoshere("airplane_engine_work", 0f);
            _gameManager.SoundManager.PlayAtmoshere("airplane_crash", 0 ,1 ,false);
        }

        public void StartEngineFire()
        {
            EngineFire.SetActive(true);
        }

        /// <summary>
        /// Shows the loader itself, as SaveLoadManager.StartIntro does, before the new game's scene
        /// load begins.
        /// </summary>
        public void StartNewGame()
        {
            _gameManager.DisplayManager.LoaderScreen.Show();
            _gameManager.DataManager.SaveLoadManager.StartNewGame();
        }
    }
}
