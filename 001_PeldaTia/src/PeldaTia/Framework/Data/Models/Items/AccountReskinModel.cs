/*
 * Holds a reskin that belongs to an account, copied from a shop entry. The file also defines the
 * record that says whether a reskin profile is available, and the pattern placement settings a
 * reskin carries. Colors are stored as "#RRGGBBAA" strings and become Color values on each read,
 * falling back to black when the text does not parse. Profile and texture lookups go to
 * EntityProfilesDb and PatternTexureAsset.Instance on every call and are not cached here.
 */
using System;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using TPC_Controller;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    /// <summary>
    /// Ties a reskin type, cloth value, character color and pattern to a target id; targetId stays
    /// -1 unless a caller sets it.
    /// </summary>
    [Serializable]
    public class AccountReskinModel
    {
        [SerializeField]
        private int reskinType;
        [SerializeField]
        private float clothColor;
        [SerializeField]
        private string characterColor;
        /// <summary>
        /// Created up front so a freshly built model already has a PatternProperty to edit;
        /// deserialized data may replace it.
        /// </summary>
        [SerializeField]
        private ReskinPatternProperty patternProperty = new ReskinPatternProperty();
        [SerializeField]
        private int targetId = -1;

        public AccountReskinModel()
        {
        }

        /// <summary>
        /// Copies type, cloth value and character color from the shop entry and starts a fresh
        /// pattern that has only the shop's texture id. Scale, angle and position therefore start
        /// at 0, and the pattern color reads as black until it is set.
        /// </summary>
        public AccountReskinModel(ReskinShopModel reskinShopModel, int targetId = -1)
        {
            this.ReskinType = reskinShopModel.ReskinType;
            this.ClothColor = reskinShopModel.ClothColor;
            this.PatternProperty = new ReskinPatternProperty(reskinShopModel.PatternTextureId);
            this.CharacterColor = reskinShopModel.CharacterColor;
            this.TargetId = targetId;
        }

        public Color CharacterColor
        {
            get
            {
                return (ColorUtility.TryParseHtmlString(characterColor, out var color) ? color : Color.black);
            }
            set
            {
                // ToHtmlStringRGBA yields eight hex digits, so opaque red is stored as
                // "#FF0000FF"; the "#" prefix makes the getter parse the text as hex.
                this.characterColor = "#" + ColorUtility.ToHtmlStringRGBA(value);
            }
        }

        public float ClothColor
        {
            get => clothColor;
            set => clothColor = value;
        }

        public ReskinType ReskinType
        {
            get { return (ReskinType)reskinType; }
            set { reskinType = (int)value; }
        }

        public ReskinPatternProperty PatternProperty
        {
            get => patternProperty;
            set => patternProperty = value;
        }

        public int TargetId
        {
            get => targetId;
            set => targetId = value;
        }
        
        /// <summary>
        /// Copies every field from another model. PatternProperty is taken by reference, so both
        /// models then share one pattern object and an edit through either shows in both.
        /// </summary>
        public void SetNewModel(AccountReskinModel accountReskinModel)
        {
            this.ReskinType = accountReskinModel.ReskinType;
            this.ClothColor = accountReskinModel.ClothColor;
            this.PatternProperty = accountReskinModel.PatternProperty;
            // Goes through the Color getter and setter, so a source string that does not parse
            // arrives here as "#000000FF".
            this.CharacterColor = accountReskinModel.CharacterColor;
            this.TargetId = accountReskinModel.TargetId;
        }
    }

    /// <summary>
    /// Records whether a reskin profile is available permanently; profileId stays -1 until it is
    /// assigned.
    /// </summary>
    [Serializable]
    public class AvailableReskinProperty
    {
        [SerializeField]
        private bool isPermanent;
        [SerializeField]
        private int profileId = -1;
        public AvailableReskinProperty()
        {
        }

        public int ProfileId
        {
            get => profileId;
            set => profileId = value;
        }

        public bool IsPermanent
        {
            get => isPermanent;
            set => isPermanent = value;
        }

        public ReskinShopProfile GetReskinShopProfile()
        {
            // Only positive ids are looked up, so the -1 default and 0 give null; the as cast also
            // gives null when the id names a profile of another type.
            if (profileId > 0)
            {
                return EntityProfilesDb.GetProfile(profileId) as ReskinShopProfile;
            }

            return null;
        }
    }

    /// <summary>
    /// Placement of a pattern texture on the reskin: position and angle are clamped when set
    /// through the properties, scale is not.
    /// </summary>
    [Serializable]
    public class ReskinPatternProperty
    {
        [SerializeField]
        private float scale;
        [SerializeField]
        private float angle;
        [SerializeField]
        private float positionX;
        [SerializeField]
        private float positionY;
        [SerializeField]
        private string patternColor;
        [SerializeField]
        private int patternTextureId = -1;
        
        public ReskinPatternProperty()
        {
        }

        public ReskinPatternProperty(int patternTextureId)
        {
            this.patternTextureId = patternTextureId;
        }
        
        public float PositionX
        {
            get => positionX;
            // Keeps the offset within half a unit either way, so 0.8 is stored as 0.5; fields
            // filled by deserialization skip this clamp.
            set => positionX = Mathf.Clamp(value, -0.5f, 0.5f);
        }

        public float PositionY
        {
            get => positionY;
            set => positionY = Mathf.Clamp(value, -0.5f, 0.5f);
        }
        
        public Vector2 Position
        {
            get => new Vector2(positionX, positionY);
            set
            {
                positionX = Mathf.Clamp(value.x, -0.5f, 0.5f);
                positionY = Mathf.Clamp(value.y, -0.5f, 0.5f);
            }
        }
        public float Scale { get => scale; set => scale = value; }

        /// <summary>
        /// Limits the angle to one turn centred on zero, so 4.0 becomes π (about 3.14).
        /// </summary>
        public float Angle { get => angle; set => angle = Mathf.Clamp(value, -Mathf.PI, Mathf.PI); }
        public Color PatternColor
        {
            get
            {
                return (ColorUtility.TryParseHtmlString(patternColor, out var color) ? color : Color.black);
            }
            set
            {
                this.patternColor = "#" + ColorUtility.ToHtmlStringRGBA(value);
            }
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
                // A negative id, including the -1 default, or one past the end of the asset's
                // texture array yields null instead of an index error.
                if (patternTextureId < 0 || patternTextureId >= PatternTexureAsset.Instance.PatternTextures.Length)
                {
                    return null;
                }
                return PatternTexureAsset.Instance.PatternTextures[patternTextureId];
            }
        }

    }
}
