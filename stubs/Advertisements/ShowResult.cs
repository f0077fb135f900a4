// Stand-in for Unity Ads (UnityEngine.Advertisements): the outcome of a shown video, which AdsManager.Result sets.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}

// DeathMatchSettings.cs writes `using Advertisements;`: the namespace holds nothing the game calls.
namespace Advertisements
{
    internal static class NamespaceMarker { }
}
