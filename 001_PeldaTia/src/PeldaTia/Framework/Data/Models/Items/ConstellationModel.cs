/*
 * Serializable model type with no fields or members.
 */
using System;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class ConstellationModel
    {
    }
}
