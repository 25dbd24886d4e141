/*
 * Plays named audio clips through pools of reusable sources for the music, atmosphere, atmosphere
 * effect, game effect and interface channels, and sets the music and effects mixer levels.
 * Initialize loads every clip listed in GameResourcesManager.Sounds, finds the AudioSourcesManager
 * that owns the pools and publishes Instance. Until Initialize runs, every Play call does nothing.
 * Each Play call passes through IsCanPlay, which also loads a clip missing from the cache.
 * PlaySound then either refades a source that already holds that name or starts the clip on the
 * first idle source. Stop calls fade the first source holding the name down to zero.
 */
using System.Collections.Generic;
using Models;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Audio;

namespace Controllers
{
    public class SoundManager : MonoBehaviour
    {
     
        public AudioSourcesManager AudioSources;

        //Singleton
        private static SoundManager _instance;
        /// <summary>
        /// Null until Initialize runs; the public setter lets other code replace the instance.
        /// </summary>
        public static SoundManager Instance { get { return _instance; } set { _instance = value; } }

        /// <summary>
        /// Gates every Play method and PlayWorldObjectSound; the stop and volume methods do not
        /// check it.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Mixer level in decibels for a slider value of zero; the volume setters add up to 20 dB
        /// on top of it.
        /// </summary>
        private const float _minVolume = -20f;

        /// <summary>
        /// Clip cache keyed by sound name, filled in Initialize and topped up on demand by
        /// IsCanPlay.
        /// </summary>
        private Dictionary<string, AudioClip> _sounds = new Dictionary<string, AudioClip>();

        public void Initialize(GameManager gameManager)
        {
                        
            foreach (var sound in GameResourcesManager.Sounds)
            {
                _sounds[sound.Key] = Resources.Load<AudioClip>(sound.Value);
            }
                     
            AudioSources = FindObjectOfType<AudioSourcesManager>();
            _instance = this;
            _isInitialized = true;
        }

        //---------------------------------PUBLIC AUDIO METHOD----------------------------------------

        public void SetCommonMusicVolume(float volume)
        {
            // Maps a 0 to 1 slider linearly onto -20 to 0 dB of the exposed MusicVolume parameter,
            // so 0 gives -20, 0.5 gives -10 and 1 gives 0; at least one group named Music must
            // exist or the [0] index throws.
            AudioSources.Mixer.FindMatchingGroups("Music")[0].audioMixer.SetFloat("MusicVolume", _minVolume + 20f * volume);
        }

        public void SetCommonFxVolume(float volume)
        {
            // Same mapping as the music volume, applied to the exposed SoundVolume parameter of
            // the Sounds group's mixer.
            AudioSources.Mixer.FindMatchingGroups("Sounds")[0].audioMixer.SetFloat("SoundVolume", _minVolume + 20f * volume);
        }

        public void PlayAtmoshere(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = true)
        {
            if (IsCanPlay(soundName))
            {
                PlaySound(AudioSources.AtmosphereSources, soundName, fadeIn, volume, looped);
            }
        }

        public void SetAtmoshereVolume(string soundName, float volume = 1f)
        {
            // Changes only a source that is busy with this sound; if no such source exists,
            // nothing happens.
            SetSoundVolume(AudioSources.AtmosphereSources, soundName, volume);
        }

        public void StopAtmoshere(string soundName, float fadeOut = 0f)
        {
            StopSound(AudioSources.AtmosphereSources, soundName, fadeOut);
        }

        public void PlayGameFxForced(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = false)
        {
            if (IsCanPlay(soundName))
            {
                // Forcing skips the search for a source already holding this name, so a second
                // copy can overlap the first as long as an idle source remains.
                PlaySound(AudioSources.GameFxSources, soundName, fadeIn, volume, looped, true);
            }
        }

        public void PlayGameFx(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = false)
        {
            if (IsCanPlay(soundName))
            {
                PlaySound(AudioSources.GameFxSources, soundName, fadeIn, volume, looped);
            }
        }

        public void StopGameFx(string soundName, float fadeOut = 0f)
        {
            StopSound(AudioSources.GameFxSources, soundName, fadeOut);
        }

        public void PlayMusic(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = true)
        {
            if (IsCanPlay(soundName))
            {
                PlaySound(AudioSources.MusicSources, soundName, fadeIn, volume, looped);
            }
        }

        public void StopMusic(string soundName, float fadeOut = 0f)
        {
            StopSound(AudioSources.MusicSources, soundName, fadeOut);
        }

        public void PlayAtmosphereFx(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = false)
        {
            if (IsCanPlay(soundName))
            {
                PlaySound(AudioSources.AtmosphereFxSources, soundName, fadeIn, volume, looped);
            }
        }

        public void StopAtmosphereFx(string soundName, float fadeOut = 0f)
        {
            StopSound(AudioSources.AtmosphereFxSources, soundName, fadeOut);
        }

        public void PlayUiSound(string soundName, float fadeIn = 0f, float volume = 1f, bool looped = false)
        {
            if (IsCanPlay(soundName))
            {
                PlaySound(AudioSources.UiSoundSources, soundName, fadeIn, volume, looped);
            }
        }

        public void StopUiSound(string soundName, float fadeOut = 0f)
        {
            StopSound(AudioSources.UiSoundSources, soundName, fadeOut);
        }

        /// <summary>
        /// Plays on the caller's own AudioSource instead of a pooled one, always once and at full
        /// volume, so the channel pools and their fades are not involved.
        /// </summary>
        public void PlayWorldObjectSound(string soundName, AudioSource audioSource)
        {
            if (IsCanPlay(soundName))
            {
                // The clip is present in the cache here because IsCanPlay adds it when missing.
                audioSource.clip = _sounds[soundName];
                audioSource.loop = false;
                audioSource.volume = 1f;
                audioSource.Play();
            }
        }

        //--------------------------------PRIVATE AUDIO METHODS---------------------------------------

        private bool IsCanPlay(string soundName)
        {
            // Returns false before Initialize or for a null or empty name, so those calls are
            // ignored silently.
            if (!_isInitialized || string.IsNullOrEmpty(soundName))
            {
                return false;
            }

            // Covers names that are not cached yet by loading their resource path from
            // GameResourcesManager.Sounds on first use.
            if (!_sounds.ContainsKey(soundName))
            {
                _sounds[soundName] = Resources.Load<AudioClip>(GameResourcesManager.Sounds[soundName]);
            }

            return true;
        }

        private void SetSoundVolume(List<Controllers.AudioControllers.SoundSourceController> sourcesToPlay, string soundName, float volume = 1f)
        {
            foreach (var audioSourceController in sourcesToPlay)
            {
                // Only the first busy source with a matching name is changed.
                if (audioSourceController.IsBusy && audioSourceController.SoundName == soundName)
                {
                    audioSourceController.SetSoundVolume(volume);
                    break;
                }
            }

        }

        private void PlaySound(List<Controllers.AudioControllers.SoundSourceController> sourcesToPlay, string soundName, float fadeIn = 0f, float volume = 1f, bool looped = true, bool forced = false)
        {
            // Without forcing, a source that already holds this name, busy or not, is faded to the
            // requested volume over fadeIn instead of starting a duplicate.
            if (!forced)
            {
                foreach (var audioSourceController in sourcesToPlay)
                {
                    if (audioSourceController.SoundName == soundName)
                    {
                        audioSourceController.FadeSound(fadeIn, volume, false);
                        return;
                    }
                }
            }

            // Takes the first idle source; if every source in the pool is busy, the request is
            // dropped without a warning.
            foreach (var audioSourceController in sourcesToPlay)
            {
                if (!audioSourceController.IsBusy)
                {
                    audioSourceController.PlaySound(_sounds[soundName], soundName, volume, looped, fadeIn);
                    break;
                }
            }
        }

        private void StopSound(List<Controllers.AudioControllers.SoundSourceController> sourcesToPlay, string soundName, float fadeOut = 0f)
        {
            foreach (var audioSourceController in sourcesToPlay)
            {
                // Matches by name only, not by IsBusy, and fades that source to volume 0 over
                // fadeOut with the flag set to true.
                if (audioSourceController.SoundName == soundName)
                {
                    audioSourceController.FadeSound(fadeOut, 0f, true);
                    return;
                }
            }

            // Reached only when no source in the channel holds the name.
            Debug.LogWarning("Sound "+soundName+" is not active! Cant stop it.");
        }
    }
}
