using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arenas of the deathmatch lobby, in the order of their ArenaId
/// </summary>
public class DMAsset : ScriptableObject
{
    private static DMAsset instance;

    public List<ArenaConfiguration> ArenaConfigurations = new List<ArenaConfiguration>();

    public static DMAsset Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<DMAsset>("DMAsset");
            }
            return instance;
        }
    }
}
