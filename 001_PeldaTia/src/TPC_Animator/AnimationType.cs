/*
 * Gives each character animation state a fixed number, grouped roughly by tens: attacks and blocks
 * below 15, climbing in the 20s, dodges in the 30s, damage reactions in the 50s, deaths in the 60s
 * and taunt at 70, with blockByShield at 109. blocked is -1, so default(AnimationType) is none
 * (0).
 */
namespace TPC_Animator
{
    public enum AnimationType
    {
        blocked = -1,
        none = 0,
        falling = 1,
        jumpIdle = 2,
        jumpRunRU = 3,
        jumpRunLU = 4,
        landingIdleHard = 5,
        attackBySwordToLeft = 6,
        attackBySwordToRight = 7,    
        attackBySwordToForward = 9,
        attackKickByRightLeg = 14,
        preparingAttackBySword = 12,
        preparingAttackBySwordExit = 13,

        blockBySword = 8,
        blockByShield = 109,
        blockBySwordExit = 11,
        blockBySwordReaction = 10,

        climbingHumanNoHands = 20,
        climbingHumanUp = 21,
        climbingHumanStay = 22,
        climbingHumanUpFromStay = 23,

        dodgeRight = 30,
        dodgeLeft = 31,
        dodgeBack = 32,
        dodgeForward = 33,

        reciveDamage = 50,
        reciveBigDamage = 51,
        reciveMediumDamage = 52,

        death = 60, death1 = 61, death2 = 62,

        tauntBattlecry = 70,
    }
}
