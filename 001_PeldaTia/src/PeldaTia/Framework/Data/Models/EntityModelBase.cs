/*
 * Three levels of serializable entity data: an id with category and a name with description, then
 * a level range, then icons and a prefab. Every constructor delegates to the virtual InitModel,
 * and each override calls its base before setting its own fields, so one call fills every level of
 * a derived model.
 */
using UnityEngine;

using PeldaTia.Framework.Data.Collections;
using PeldaTia.Framework.Data.Properties;

namespace PeldaTia.Framework.Data.Models
{
    [System.Serializable]
    public class EntityModelBase
    {
        [SerializeField]
        protected IdProperty identifier;
        [SerializeField]
        protected DescriptionProperty info;

        /// <summary>
        /// The derived classes declare no constructors, so new EntityModelExt() or new
        /// EntityModelInGame() comes here and gets id -1; because InitModel is virtual, the derived
        /// override runs even from this base constructor.
        /// </summary>
        public EntityModelBase()
        {
            InitModel(-1);
        }
        /// <summary>
        /// The category defaults to Misc here; the two-argument constructor sets it.
        /// </summary>
        public EntityModelBase(int id)
        {
            InitModel(id);
        }
        public EntityModelBase(int id, EntityCategories category)
        {
            InitModel(id, category);
        }

        public IdProperty Identifier
        {
            get
            {
                return identifier;
            }
        }
        public DescriptionProperty Info
        {
            get
            {
                return info;
            }
        }

        #region Random Functions
        public virtual void InitModel(int id)
        {
            // The one-argument form always uses the Misc category.
            identifier = new IdProperty(id, EntityCategories.Misc);
            info = new DescriptionProperty(string.Empty, string.Empty);
        }
        public virtual void InitModel(int id, EntityCategories category)
        {
            identifier = new IdProperty(id, category);
            info = new DescriptionProperty(string.Empty, string.Empty);
        }
        #endregion
    }

    [System.Serializable]
    public class EntityModelExt : EntityModelBase
    {
        [SerializeField]
        protected LevelRangeProperty levels;

        public LevelRangeProperty Levels
        {
            get
            {
                return levels;
            }
        }

        public override void InitModel(int id)
        {
            base.InitModel(id);
            levels = new LevelRangeProperty(1);
        }
        public override void InitModel(int id, EntityCategories category)
        {
            base.InitModel(id, category);
            levels = new LevelRangeProperty(1);
        }
    }

    [System.Serializable]
    public class EntityModelInGame : EntityModelExt
    {
        [SerializeField]
        private SpritesCollection icons;
        [SerializeField]
        private PrefabProperty prefab;

        public SpritesCollection Icons
        {
            get
            {
                return icons;
            }
        }
        public PrefabProperty Prefab
        {
            get
            {
                return prefab;
            }
        }

        public override void InitModel(int id)
        {
            base.InitModel(id);
            prefab = new PrefabProperty();
            // The collection initializer adds to the list returned by Sprites, so each new model
            // starts with exactly one Default entry whose sprite is null.
            icons = new SpritesCollection()
            {
                Sprites = { new SpriteProperty(SpriteUsageTypes.Default, null) }
            };
        }
        public override void InitModel(int id, EntityCategories category)
        {
            base.InitModel(id, category);
            prefab = new PrefabProperty();
            icons = new SpritesCollection()
            {
                Sprites = { new SpriteProperty(SpriteUsageTypes.Default, null) }
            };
        }
    }
}
