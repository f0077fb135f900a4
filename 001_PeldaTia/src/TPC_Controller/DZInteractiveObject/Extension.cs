/*
 * Decides whether two taking types compete for the same hands. Equal types compete, including none
 * with none. inBothHands competes with either single hand in both argument orders, and every other
 * pair, such as left against right, does not.
 */
namespace TPC_Controller.DZInteractiveObject
{
    public static class Extension
    {
        public static bool IsCompetitiv(this TakingTypes t1, TakingTypes t2)
        {
            if (t1 == t2)
            {
                return true;
            }
            if (t1 == TakingTypes.inBothHands)
            {
                if (t2 == TakingTypes.inRightHand || t2 == TakingTypes.inLeftHand)
                {
                    return true;
                }
            }

            if (t1 == TakingTypes.inLeftHand && t2 == TakingTypes.inBothHands)
            {
                return true;
            }

            if (t1 == TakingTypes.inRightHand && t2 == TakingTypes.inBothHands)
            {
                return true;
            }

            return false;
        }
    }
}
