/*
 * Generic serialized list of entity profiles with id lookup and id allocation. Add, Remove,
 * RemoveAt and Replace change the list first and then call the subclass hooks. The id scans read
 * items through GetAtIndex, which returns the default value instead of throwing on a bad index.
 * Add does not check ids, so GetNextId, GetFirstAvailableId and ContainsDublicateIds exist for
 * callers to choose or check them.
 */
using PeldaTia.Framework.Data.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data
{
    public abstract class DatabaseBlueprint<T> : SOWrapper where T : IEntityProfile
    {
        [SerializeField]
        private List<T> database = new List<T>();

        public List<T> Database
        {
            get
            {
                if (database == null)
                {
                    database = new List<T>();
                }
                return database;
            }
        }

        public int Count
        {
            get
            {
                return database.Count;
            }
        }

        protected abstract void OnAddAsset(T asset);

        protected abstract void OnRemoveAsset(T asset);

        public void Add(T asset)
        {
            database.Add(asset);
            OnAddAsset(asset);
        }

        public void Remove(T asset)
        {
            database.Remove(asset);
            OnRemoveAsset(asset);
        }

        /// <summary>
        /// The asset is fetched before removal so the hook still receives it; an invalid index
        /// throws from the list's RemoveAt.
        /// </summary>
        public void RemoveAt(int index)
        {
            T asset = GetAtIndex(index);
            database.RemoveAt(index);
            OnRemoveAsset(asset);
        }

        public void Replace(int index, T asset)
        {
            T oldAsset = database[index];
            database[index] = asset;

            // The new asset's add hook runs before the old asset's remove hook.
            OnAddAsset(asset);
            OnRemoveAsset(oldAsset);
        }

        public T GetAtIndex(int index)
        {
            if (Count > 0 && index >= 0 && index < Count)
            {
                return database[index];
            }
            return default(T);
        }

        public int GetIndex(string name)
        {
            // Returns -1 when no asset has that name.
            return database.FindIndex(asset => asset.Name == name);
        }

        public T GetById(int id)
        {
            for (int i = 0; i < Count; i++)
            {
                T asset = GetAtIndex(i);
                if (asset.Id == id)
                {
                    return asset;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Smallest positive id not in use, found by restarting the scan after each hit: with ids
        /// {1, 2, 4} it finds 1, then 2, then nothing for 3, and returns 3. Cost grows with the
        /// count times the returned number.
        /// </summary>
        public int GetFirstAvailableId()
        {
            if (Count <= 0)
            {
                return 1;
            }

            int number = 1;

            bool containsCopies = false;

            while (!containsCopies)
            {
                containsCopies = true;

                for (int i = 0; i < Count; i++)
                {
                    if (GetAtIndex(i).Id == number)
                    {
                        containsCopies = false;
                        number++;

                        break;
                    }
                }
            }

            return number;
        }
        public int GetNextId()
        {
            int maximumId = 0;

            for (int i = 0; i < Count; i++)
            {
                T asset = GetAtIndex(i);
                if (asset.Id > maximumId)
                {
                    maximumId = asset.Id;
                }
            }

            // One above the largest id, so gaps are never reused: ids {1, 2, 4} give 5, and an
            // empty database gives 1.
            return maximumId + 1;
        }

        public bool ContainsDublicateIds()
        {
            // Compares every pair once; the outer loop stops one short because the last item has
            // no later partner.
            for (int i = 0; i < Count - 1; i++)
            {
                T asset1 = GetAtIndex(i);
                int j = i + 1;
                while (j < Count)
                {
                    T asset2 = GetAtIndex(j);
                    if (asset1.Id == asset2.Id)
                    {
                        return true;
                    }
                    j++;
                }
            }
            return false;
        }

        public static U GetOrCreateDb<U>(string path, string name) where U : ScriptableObject
        {
            // Strips the Resources folder and the extension, since Resources.Load takes a path
            // relative to a Resources folder without extension: "Resources/Databases/Profiles/"
            // plus "EntityProfiles.asset" becomes "Databases/Profiles/EntityProfiles".
            string pathToSearch = path.Replace("Resources/", string.Empty) + name.Replace(".asset", string.Empty);

            U database = Resources.Load<U>(pathToSearch);

            if(database == null)
            {
                Debug.Log("no db found");
                // Nothing is created here; a missing asset is logged and yields null.
                return null;
            }

            return database;
        }
    }
}
