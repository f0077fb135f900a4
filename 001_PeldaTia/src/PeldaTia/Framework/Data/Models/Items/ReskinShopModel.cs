/*
 * Describes one reskin offered in the shop: its type, pattern texture index, cloth value,
 * character color, and price in a currency. AccountReskinModel's constructor copies type, cloth
 * value, color and texture id from it; currency and price stay here. Enum values are stored as
 * ints and the color as an HTML string, converted on each access.
 */
using System;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;
using TPC_Controller;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class ReskinShopModel
    {
        [SerializeField]
        private int reskinType;
        /// <summary>
        /// Has no initializer, so a new shop entry points at texture 0, unlike
        /// ReskinPatternProperty, whose -1 default yields no texture.
        /// </summary>
        [SerializeField]
        private int patternTextureId;
        [SerializeField]
        private float clothColor;
        [SerializeField]
        private string characterColor;
        [SerializeField]
        private int currency;
        [SerializeField]
        private int price;

        public ReskinShopModel()
        {
            InitModel();
        }

        public Color CharacterColor
        {
            get
            {
                return (ColorUtility.TryParseHtmlString(characterColor, out var color) ? color : Color.black);
            }
            set
            {
                characterColor = "#" + ColorUtility.ToHtmlStringRGBA(value);
            }
        }

        public float ClothColor
        {
            get => clothColor;
            set => clothColor = value;
        }

        public ReskinType ReskinType
        {
            get { return (ReskinType) reskinType; }
            set { reskinType = (int) value; }
        }

        public int PatternTextureId
        {
            get => patternTextureId;
            set => patternTextureId = value;
        }

        public Texture PatternTexture
        {
            get
            {
                // Out-of-range ids give null; the texture array is read from
                // PatternTexureAsset.Instance on each call.
                if (patternTextureId < 0 || patternTextureId >= PatternTexureAsset.Instance.PatternTextures.Length)
                {
                    return null;
                }
                return PatternTexureAsset.Instance.PatternTextures[patternTextureId];
            }
        }

        public Currency Currency
        {
            get { return (Currency) currency; }
            set { currency = (int) value; }
        }

        public int Price
        {
            get => price;
            set => price = value;
        }

        public void InitModel()
        {
            
        }
    }
}
