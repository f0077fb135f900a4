/*
 * An empty serializable class with no fields or members of its own.
 */
using System;

namespace PeldaTia.Framework.Data.Properties
{
    [Serializable]
    public class EndFightRewardProperty
    {
    }
}
