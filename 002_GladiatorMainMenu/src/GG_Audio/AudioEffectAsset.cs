/*
 * Loads the sound-effect list from Resources on first access and plays the clip for a type as a
 * one-shot. The first effect played creates an audio source object that lasts across scene loads,
 * and later calls reuse it; a type with no entry plays nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GG_Audio
{
    /// <summary>
    /// The menu's sound effects by type, played on one audio source that lives across scenes
    /// </summary>
    public class AudioEffectAsset : ScriptableObject
    {
        [Serializable]
        public class AudioEffect
        {
            public AudioEffectsTypes Type;
            public AudioClip Clip;
        }

        private static AudioEffectAsset inst;

        [SerializeField]
        private List<AudioEffect> effects = new List<AudioEffect>();

        private AudioSource source;

        public static AudioEffectAsset Inst
        {
            get
            {
                if (inst == null)
                {
                    inst = Resources.Load<AudioEffectAsset>("AudioEffectAsset");
                }
                return inst;
            }
        }

        public void Play(AudioEffectsTypes type)
        {
            // Find returns the first entry with the type, so any later entry with the same type is
            // never played.
            var effect = effects.Find(e => e.Type == type);
            if (effect == null)
            {
                return;
            }

            // If the persistent object has been destroyed, Unity's null check makes this true
            // again and a new source is created.
            if (source == null)
            {
                var go = new GameObject("[AudioEffects]", typeof(AudioSource));
                DontDestroyOnLoad(go);
                source = go.GetComponent<AudioSource>();
            }
            // PlayOneShot lets effects overlap on the shared source, so a new one does not cut off
            // the one already playing.
            source.PlayOneShot(effect.Clip);
        }
    }
}
