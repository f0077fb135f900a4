/*
 * Serializable base types for small generic records: an empty root, empty two-field and
 * three-field markers, and concrete two-field and three-field generics whose values are exposed
 * through read-write properties. Named property types such as the description pair derive from the
 * two-field generic.
 */
using UnityEngine;

namespace PeldaTia.Framework.Data.Properties
{
    [System.Serializable]
    public abstract class TuplesBlueprint
    {

    }
    /// <summary>
    /// Empty marker separating two-field tuples from three-field ones in the hierarchy.
    /// </summary>
    [System.Serializable]
    public abstract class TuplesDuoBlueprint : TuplesBlueprint
    {

    }

    [System.Serializable]
    public abstract class TuplesTrioBlueprint : TuplesBlueprint
    {

    }

    /// <summary>
    /// First and Second start at their type defaults unless values are given, for example null for
    /// strings and 0 for ints.
    /// </summary>
    [System.Serializable]
    public abstract class TupleDuoBlueprint<TKey, Tvalue> : TuplesDuoBlueprint
    {
        [SerializeField]
        protected TKey first;
        [SerializeField]
        protected Tvalue second;

        public TupleDuoBlueprint()
        {
            first = default(TKey);
            second = default(Tvalue);
        }
        public TupleDuoBlueprint(TKey key, Tvalue value)
        {
            first = key;
            second = value;
        }

        public TKey First
        {
            get
            {
                return first;
            }
            set
            {
                // The setter is public, so any holder can rewrite the record in place; profiles
                // change their name this way.
                first = value;
            }
        }
        public Tvalue Second
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }
    }

    /// <summary>
    /// Adds an Index slot ahead of the same First and Second pair.
    /// </summary>
    [System.Serializable]
    public abstract class TupleTrioBlueprint<TIndex, TKey, TValue> : TuplesTrioBlueprint
    {
        [SerializeField]
        protected TIndex index;
        [SerializeField]
        protected TKey first;
        [SerializeField]
        protected TValue second;

        public TupleTrioBlueprint()
        {
            index = default(TIndex);
            first = default(TKey);
            second = default(TValue);
        }
        /// <summary>
        /// "this." is needed because the parameter named index shadows the field.
        /// </summary>
        public TupleTrioBlueprint(TIndex index, TKey key, TValue value)
        {
            this.index = index;
            first = key;
            second = value;
        }

        public TIndex Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }
        public TKey First
        {
            get
            {
                return first;
            }
            set
            {
                first = value;
            }
        }
        public TValue Second
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }
    }
}
