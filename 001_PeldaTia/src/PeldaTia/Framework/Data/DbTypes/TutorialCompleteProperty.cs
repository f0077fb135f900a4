/*
 * A serializable record of whether the tutorial with the given profile id is completed; Unity
 * serializes the private fields that the properties read and write.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.DbTypes
{
    [Serializable]
    public class TutorialCompleteProperty
    {
        [SerializeField]
        private int profileId;
        [SerializeField]
        private bool isCompleted;

        public int ProfileId
        {
            get => profileId;
            set => profileId = value;
        }

        public bool IsCompleted
        {
            get => isCompleted;
            set => isCompleted = value;
        }
    }
}
