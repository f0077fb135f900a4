namespace DZ_RPG_Engine
{
    /// <summary>
    /// Carrying slots, numbered as TPC TakingTypes; the second names are the menu's
    /// </summary>
    public enum CarringType
    {
        none, inBothHands, inRightHand, inLeftHand, onLeftBelt, onRightBelt, onSpineRightToLeft, onSpineLeftToRight, onBody,
        Body = onBody, LeftHand = inLeftHand, RightHand = inRightHand, TwoHandCarring = inBothHands, Arms = inRightHand
    }
}
