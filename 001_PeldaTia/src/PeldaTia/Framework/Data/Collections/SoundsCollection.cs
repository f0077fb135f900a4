/*
 * Keeps a serializable list of tag and audio-clip pairs and plays, mutes or creates audio sources
 * with them. Play by tag looks the clip up with GetSound and assigns it to the source before
 * playing; Play and Mute return without effect when the source is missing.
 */
using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Collections
{
    [System.Serializable]
    public class SoundsCollection
    {
        [UnityEngine.SerializeField]
        private List<SoundProperty> sounds = new List<SoundProperty>(1);

        public SoundsCollection()
        {
            sounds = new List<SoundProperty>(1);
        }

        public List<SoundProperty> Sounds
        {
            get
            {
                if (sounds == null)
                {
                    sounds = new List<SoundProperty>(1);
                }
                return sounds;
            }
        }

        /// <summary>
        /// Reads the field directly instead of going through the null-guarding Sounds property; an
        /// out-of-range index throws.
        /// </summary>
        public AudioClip GetSound(int index)
        {
            if (sounds[index] != null)
            {
                return sounds[index].Second;
            }

            return null;
        }
        public AudioClip GetSound(string tag)
        {
            foreach (SoundProperty sound in sounds)
            {
                if (sound.First.Equals(tag))
                {
                    return sound.Second;
                }
            }

            return null;
        }

        public void Play(AudioSource source, string clip)
        {
            if(!source)
            {
                return;
            }

            // An unknown tag gives a null clip, which is still assigned and played.
            source.clip = GetSound(clip);
            source.Play();
        }
        public void Play(AudioSource source, AudioClip clip)
        {
            if (!source)
            {
                return;
            }

            source.clip = clip;
            source.Play();
        }
        public void Mute(AudioSource source, bool mute)
        {
            if(!source)
            {
                return;
            }

            source.mute = mute;
        }

        public GameObject CreateAudioSource(GameObject parent)
        {
            // Each call creates a new GameObject carrying an AudioSource, parented under the given
            // object while keeping its world position.
            GameObject source = new GameObject("[AudiSource]", typeof(AudioSource));
            source.transform.SetParent(parent.transform);
            return source;
        }
    }
}
