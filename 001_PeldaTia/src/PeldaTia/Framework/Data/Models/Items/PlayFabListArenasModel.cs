/*
 * Serializable container for a list of available arenas, which starts empty and is exposed through
 * a settable property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class PlayFabListArenasModel
    {
        [SerializeField]
        private List<AvailableArenaModel> arenas = new List<AvailableArenaModel>();

        public List<AvailableArenaModel> Arenas
        {
            get { return arenas; }
            set { arenas = value; }
        }
    }
}
