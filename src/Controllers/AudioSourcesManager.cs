/*
 * Owns the mixer and the pooled sound sources of each channel for SoundManager. A channel whose
 * list the scene leaves empty gets its pool of sources made as child objects on Awake.
 */
using System.Collections.Generic;
using Controllers.AudioControllers;
using UnityEngine;
using UnityEngine.Audio;

namespace Controllers
{
    public class AudioSourcesManager : MonoBehaviour
    {
        public AudioMixer Mixer;

        public List<SoundSourceController> MusicSources = new List<SoundSourceController>();
        public List<SoundSourceController> AtmosphereSources = new List<SoundSourceController>();
        public List<SoundSourceController> AtmosphereFxSources = new List<SoundSourceController>();
        public List<SoundSourceController> GameFxSources = new List<SoundSourceController>();
        public List<SoundSourceController> UiSoundSources = new List<SoundSourceController>();

        private void Awake()
        {
            FillPool(MusicSources, "MusicSource", 2);
            FillPool(AtmosphereSources, "AtmosphereSource", 3);
            FillPool(AtmosphereFxSources, "AtmosphereFxSource", 4);
            FillPool(GameFxSources, "GameFxSource", 8);
            FillPool(UiSoundSources, "UiSoundSource", 3);
        }

        private void FillPool(List<SoundSourceController> sources, string sourceName, int amount)
        {
            if (sources.Count > 0)
            {
                return;
            }

            for (int i = 0; i < amount; i++)
            {
                var sourceObject = new GameObject(sourceName + i);
                sourceObject.transform.parent = transform;
                sources.Add(sourceObject.AddComponent<SoundSourceController>());
            }
        }
    }
}
