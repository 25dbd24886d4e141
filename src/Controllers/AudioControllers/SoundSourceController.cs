/*
 * One pooled audio source: plays a named clip, changes its volume at once or fades it over time
 * (stopping at the end of a fade-out if asked), and forgets the name when the sound stops.
 */
using UnityEngine;

namespace Controllers.AudioControllers
{
    /// <summary>
    /// Playback starts in PlaySound, and Update then advances any fade each frame. Update also
    /// clears SoundName after a clip ends on its own, so after that frame a null SoundName means
    /// the source is silent.
    /// </summary>
    public class SoundSourceController : MonoBehaviour
    {
        private AudioSource _audioSource;

        /// <summary>
        /// Fade state is set together by FadeSound and read only while _isFading is true.
        /// </summary>
        private bool _isFading;
        private float _fadeTime;
        private float _fadeTimer;
        private float _startVolume;
        private float _targetVolume;
        private bool _stopAtEnd;

        public string SoundName { get; private set; }

        public bool IsBusy
        {
            // Reads the source directly, so IsBusy can turn false one frame before Update clears
            // SoundName.
            get { return _audioSource.isPlaying; }
        }

        private void Awake()
        {
            // An AudioSource already on the object is reused, and one is added only if none
            // exists; every other member needs _audioSource and relies on Awake having run.
            _audioSource = GetComponent<AudioSource>();
            if (_audioSource == null)
            {
                _audioSource = gameObject.AddComponent<AudioSource>();
            }
        }

        public void PlaySound(AudioClip clip, string soundName, float volume, bool loop, float fadeIn)
        {
            SoundName = soundName;
            _isFading = false;
            _audioSource.clip = clip;
            _audioSource.loop = loop;
            // With a fade-in, the clip starts silent and FadeSound ramps it from 0 to volume. With
            // fadeIn 0, it starts at volume and FadeSound simply sets that same volume again.
            _audioSource.volume = fadeIn > 0f ? 0f : volume;
            _audioSource.Play();
            FadeSound(fadeIn, volume, false);
        }

        public void SetSoundVolume(float volume)
        {
            // Setting a volume directly cancels any running fade, so Update will not overwrite it.
            _isFading = false;
            _audioSource.volume = volume;
        }

        public void FadeSound(float time, float targetVolume, bool stopAtEnd)
        {
            // A zero or negative time applies the target at once and stops the sound if asked, so
            // Update never divides by a zero _fadeTime.
            if (time <= 0f)
            {
                SetSoundVolume(targetVolume);
                if (stopAtEnd)
                {
                    StopSound();
                }
                return;
            }

            _isFading = true;
            _fadeTime = time;
            _fadeTimer = 0f;
            // The fade starts from the current volume, so a fade begun partway through another one
            // continues from where the volume is now.
            _startVolume = _audioSource.volume;
            _targetVolume = targetVolume;
            _stopAtEnd = stopAtEnd;
        }

        private void Update()
        {
            if (_isFading)
            {
                _fadeTimer += Time.deltaTime;
                // Lerp clamps t to 0..1. Fading from 1 to 0 over 2 seconds gives 0.75 after 0.5
                // seconds, and a timer that overshoots lands exactly on the target.
                _audioSource.volume = Mathf.Lerp(_startVolume, _targetVolume, _fadeTimer / _fadeTime);
                if (_fadeTimer >= _fadeTime)
                {
                    _isFading = false;
                    if (_stopAtEnd)
                    {
                        StopSound();
                    }
                }
            }

            // This catches clips that end without StopSound, for example a non-looping clip that
            // plays to its end.
            if (SoundName != null && !_audioSource.isPlaying)
            {
                SoundName = null;
            }
        }

        private void StopSound()
        {
            _audioSource.Stop();
            _isFading = false;
            SoundName = null;
        }
    }
}
