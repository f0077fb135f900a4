/*
 * Serializable list of usage-type and sprite pairs, looked up by position or by usage type.
 */
using System.Collections.Generic;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Collections
{
    [System.Serializable]
    public class SpritesCollection
    {
        [SerializeField]
        private List<SpriteProperty> sprites = new List<SpriteProperty>(1);

        public List<SpriteProperty> Sprites
        {
            get
            {
                if (sprites == null)
                {
                    sprites = new List<SpriteProperty>(1);
                }
                return sprites;
            }
        }

        public Sprite GetSprite(int index)
        {
            // Out-of-range indices throw from the list indexer; null comes back only for an empty
            // slot.
            if (sprites[index] != null)
            {
                return sprites[index].Second;
            }

            return null;
        }

        public Sprite GetSprite(SpriteUsageTypes type)
        {
            // Find returns the first pair whose usage matches, or the default when none does,
            // which leads to the log message below.
            SpriteProperty result = sprites.Find(x => x.First == type);

            if (result != null)
            {
                return result.Second;
            }

            Debug.Log(string.Format("Sprite usage {0} not found.", type));
            return null;
        }
    }
}
