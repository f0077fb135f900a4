namespace TPC_Controller
{
    /// <summary>
    /// Values of the Animator int "HoldAnimation"; the first five are the numbers of HoldAnimationTypes.
    /// </summary>
    public enum EHoldAnimationType
    {
        Neutral = 0,
        OneHandSword = 1,
        TwoHandSword = 2,
        OneHandSpear = 3,
        TwoHandSpear = 4,
        Boxing,
        Pistol,
        Rifle,
        Rude
    }
}
