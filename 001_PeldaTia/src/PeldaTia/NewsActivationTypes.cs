/*
 * Activation values are powers of two from 2 to 16; none equals 0.
 */
namespace PeldaTia {
    public enum NewsTypes
    {
        Monetization,
        Content,
        Other
    }

    public enum NewsActivationTypes
    {
        OnLevelUp     = 2,
        OnFinishQuest = 4,
        OnFailInBattle= 8,
        OnTrigger     = 16
    }
}
