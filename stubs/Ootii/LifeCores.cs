// Stand-in for ootii Actor Core (com.ootii.Actors.LifeCores): the game only names the namespace in a using
// (MeleeWeapon.cs) and uses none of its members, so this one empty type is here just to make the namespace exist.
namespace com.ootii.Actors.LifeCores
{
    internal static class LifeCoresNamespace
    {
    }
}
