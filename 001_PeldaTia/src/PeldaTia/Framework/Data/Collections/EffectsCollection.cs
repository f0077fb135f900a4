/*
 * Serializable list of name and particle-system pairs with lookup by position or by name; the
 * Effects getter recreates the list if serialization left it null.
 */
using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Collections
{
    [System.Serializable]
    public class EffectsCollection
    {
        [UnityEngine.SerializeField]
        private List<EffectProperty> effects = new List<EffectProperty>(1);

        public List<EffectProperty> Effects
        {
            get
            {
                if(effects == null)
                {
                    effects = new List<EffectProperty>(1);
                }
                return effects;
            }
        }

        public ParticleSystem GetEffect(int index)
        {
            // An index outside the list throws from the list indexer instead of returning null;
            // null comes back only for an empty slot.
            if(Effects[index] != null)
            {
                return Effects[index].Second;
            }

            return null;
        }
        public ParticleSystem GetEffect(string name)
        {
            foreach (EffectProperty effect in Effects)
            {
                // The first matching name wins.
                if (effect.First.Equals(name))
                {
                    return effect.Second;
                }
            }

            return null;
        }
    }
}
