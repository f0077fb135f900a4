/*
 * Defines a read-only profile contract: an integer Id and a Name, both getters only.
 */
namespace PeldaTia.Framework.Data
{
    public interface IEntityProfile
    {
        int Id { get; }
        string Name { get; } 
    }
}
