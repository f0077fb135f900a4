/*
 * Specializes the database blueprint to entity profiles, overriding its add and remove hooks with
 * empty bodies.
 */
using PeldaTia.Framework.Data.Profiles;

namespace PeldaTia.Framework.Data
{
    public class SODatabaseBase<T> : DatabaseBlueprint<T> where T : EntityProfileBase
    {
        protected override void OnAddAsset(T asset)
        {
        }

        protected override void OnRemoveAsset(T asset)
        {
        }
    }
}
