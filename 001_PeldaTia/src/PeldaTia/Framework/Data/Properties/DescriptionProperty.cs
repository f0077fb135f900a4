/*
 * Name and description pair; profiles read the name from First and the description from Second.
 */
namespace PeldaTia.Framework.Data.Properties
{
    [System.Serializable]
    public class DescriptionProperty : TupleDuoBlueprint<string, string>
    {
        public DescriptionProperty() { }
        public DescriptionProperty(string name, string description) : base(name, description) { }
    }
}
