using UnityEngine;

namespace PeldaTia.Framework.Data.Common
{
    /// <summary>
    /// Base of every data asset: profiles and databases
    /// </summary>
    public abstract class SOWrapper : ScriptableObject
    {
    }
}
