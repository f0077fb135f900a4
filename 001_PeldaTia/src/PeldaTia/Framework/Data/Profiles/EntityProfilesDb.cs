/*
 * Static access point to one profile database asset, loaded lazily from Resources on first use of
 * Instance and cached afterwards. Creating a profile allocates the id one above the current
 * maximum and adds the profile; the type-filtered queries scan the whole list on each call.
 */
using PeldaTia.Framework.Data.Collections;
using PeldaTia.Framework.Data.Models;
using PeldaTia.Framework.Data.Profiles;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PeldaTia.Framework.Data.Profiles
{
    /// <summary>
    /// Data storage for any game entities
    /// </summary>
    public class EntityProfilesDb : SODatabaseBase<EntityProfileBase>
    {
        private const string dbPath = "Resources/Databases/Profiles/";
        private const string dbName = "EntityProfiles.asset";

        private static EntityProfilesDb instance;

        public static EntityProfilesDb Instance
        {
            get
            {
                try
                {
                    if (instance == null)
                    {
                        // A null result from the loader is not cached, so later accesses try
                        // loading again.
                        instance = GetOrCreateDb<EntityProfilesDb>(dbPath, dbName);
                    }
                }
                catch
                {
                    Debug.LogError("Failed to create or load database. Check database file structure.");
                    // The error is logged and the original exception rethrown unchanged.
                    throw;
                }
                return instance;
            }
        }

        #region Set Values
        public static void Save()
        {
        }
        #endregion

        #region Get Values
        public static int GetCount()
        {
            return Instance.Count;
        }

        public static EntityProfileBase GetProfile(int id)
        {
            return Instance.GetById(id);
        }

        public static EntityProfileBase GetProfile(string id)
        {
            // Matches on the profile's name, not its numeric id; First throws
            // InvalidOperationException when nothing matches, while the int overload returns null.
            return Instance.Database.First(x => x.Entity.Info.First == id);
        }

        public static int GetAssetsCount<T>() where T : EntityProfileBase
        {
            return GetProfiles<T>().Length;
        }

        public static T CreateNewProfile<T>() where T : EntityProfileBase
        {
            T profile = ScriptableObject.CreateInstance(typeof(T)) as T;

            // GetNextId never reuses gaps, so deleting profiles does not free their ids for new
            // ones.
            profile.InitProfile(Instance.GetNextId());

            Instance.Add(profile);

            return profile;
        }

        public static T[] GetProfiles<T>() where T : EntityProfileBase
        {
            // Keeps profiles of type T and its subclasses, so GetProfiles<EntityProfileBase>
            // returns all of them.
            return Instance.Database.Where(x => x is T).Cast<T>().ToArray();
        }
        #endregion

        #region Delete Values
        /// <summary>
        /// Clear all profiles of type T from database.
        /// </summary>
        public static void ClearProfiles<T>() where T : EntityProfileBase
        {
            T[] profiles = GetProfiles<T>();

            // Iterates the array snapshot, so the removals don't change the sequence being
            // enumerated.
            foreach (T profile in profiles)
            {
                Instance.Remove(profile);
            }
        }
        public static void ClearProfiles(int min, int max)
        {
            List<EntityProfileBase> profiles = new List<EntityProfileBase>();

            // Both bounds are inclusive: min 3 and max 5 check ids 3, 4 and 5. Profiles are
            // collected first and removed afterwards.
            for(int i = min; i <= max; i++)
            {
                EntityProfileBase profile = GetProfile(i);

                if(profile)
                {
                    profiles.Add(profile);
                }
            }

            for(int i = 0; i < profiles.Count; i ++)
            {
                Instance.Remove(profiles[i]);
            }
        }
        #endregion
    }
}
