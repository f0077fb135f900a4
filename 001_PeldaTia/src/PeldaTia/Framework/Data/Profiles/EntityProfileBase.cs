/*
 * Profile assets at three levels, each wrapping an entity model. Id, Name and Description always
 * read the base entity field. The Ext and InGame levels add their own separate model fields for
 * the level range and the art, and InitProfile does not touch those fields.
 */
using PeldaTia.Framework.Data.Common;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles
{
    [System.Serializable]
    public class EntityProfileBase : SOWrapper, IEntityProfile
    {
        [SerializeField]
        protected EntityModelBase entity = new EntityModelBase();

        public EntityModelBase Entity
        {
            get
            {
                return entity;
            }
        }

        public int Id
        {
            get
            {
                // Reads from the base entity model only, not from entityWithLevel or
                // entityWithArt.
                return entity.Identifier.First;
            }
        }

        public string Name
        {
            get
            {
                return entity.Info.First;
            }
            set
            {
                entity.Info.First = value;
            }
        }
        public string Description
        {
            get
            {
                return entity.Info.Second;
            }
        }

        #region Core
        public virtual void InitProfile(int id)
        {
            // Replaces the whole model, dropping its name and description, then overwrites the id
            // -1 set by the constructor.
            entity = new EntityModelBase();
            entity.Identifier.First = id;
        }

        private string GetLocalization(string key)
        {
            return key;
        }

        /// <summary>
        /// Returns the stored name as is; no localization lookup happens.
        /// </summary>
        public string GetLocalizedName()
        {
            return entity.Info.First;
        }
        public string GetLocalizedDescription()
        {
            return entity.Info.Second;
        }
        #endregion
    }

    [System.Serializable]
    public class EntityProfileExt : EntityProfileBase
    {
        [SerializeField]
        protected EntityModelExt entityWithLevel = new EntityModelExt();

        public EntityModelExt EntityWithLevel
        {
            get
            {
                return entityWithLevel;
            }
        }

        public bool InLevelRange(int level)
        {
            // Both bounds are inclusive: with a range of 1 to 5, levels 1 and 5 pass and 6 fails.
            if (level >= entityWithLevel.Levels.First && level <= entityWithLevel.Levels.Second)
            {
                return true;
            }

            return false;
        }
    }

    [System.Serializable]
    public class EntityProfileInGame : EntityProfileExt
    {
        [SerializeField]
        protected EntityModelInGame entityWithArt = new EntityModelInGame();

        public EntityModelInGame EntityWithArt
        {
            get
            {
                return entityWithArt;
            }
        }

        public override void InitProfile(int id)
        {
            base.InitProfile(id);
        }

        #region Core
        public Sprite GetSprite(SpriteUsageTypes type)
        {
            // Looks up by usage type; a freshly initialized model holds only a Default entry with
            // a null sprite.
            return EntityWithArt.Icons.GetSprite(type);
        }

        public GameObject GetPrefab()
        {
            return EntityWithArt.Prefab.Second;
        }
        #endregion
    }
}
