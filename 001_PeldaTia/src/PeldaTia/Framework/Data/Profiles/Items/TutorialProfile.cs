/*
 * An empty serializable profile type that adds nothing to EntityProfileBase.
 */
namespace PeldaTia.Framework.Data.Profiles.Items
{
    [System.Serializable]
    public class TutorialProfile : EntityProfileBase
    {
    }
}
