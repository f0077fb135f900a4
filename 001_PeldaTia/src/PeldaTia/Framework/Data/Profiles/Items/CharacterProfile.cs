/*
 * An in-game profile wrapping the character model that GetHumanCharacter reads for stats, weapons
 * and clothes.
 */
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class CharacterProfile : EntityProfileInGame
    {
        [SerializeField]
        private CharacterModel characterModel = new CharacterModel();

        public CharacterModel CharacterModel
        {
            get
            {
                return characterModel;
            }
        }
    }
}
