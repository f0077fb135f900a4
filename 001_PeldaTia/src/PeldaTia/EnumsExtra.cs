/*
 * Adds further PeldaTia enumerations for mobs, provinces, targeting, stats, rarities, offers,
 * notifications, starter-pack triggers and damage, plus the TPC_Controller ability ids. Several
 * declare None = 1000 first and then restart at 0, which C# allows, because explicit values, not
 * declaration order, fix the numbers.
 */
namespace PeldaTia
{
    public enum MobCategory
    {
        Base, Boss, Event, None = 1000
    }

    public enum ProvinceCategories
    {
        Regular, Event
    }

    public enum ProvinceStatus
    {
        Locked, Unlocked, Passed
    }

    public enum MobRole
    {
        Warrior, Tank, Assasin, None = 1000
    }

    public enum TargetType
    {
        Self,
        AllEnemy,
        Me = Self,
        User = Self,
        Enemy = AllEnemy,

        None = 1000
    }

    public enum ValueType
    {
        Absolute,
        Percent,

        None = 1000
    }

    /// <summary>
    /// Block is 0 and the rest follow as 1 to 3; default(UserActionType) is Block, not None.
    /// </summary>
    public enum UserActionType
    {
        None = 1000,

        Block = 0,
        Kick,
        PowerAttack,
        ShowPrevPanel
    }

    public enum Rarities
    {
        Common,
        Uncommon,
        Rare,
        VeryRare,
        Unique,
        Legendary,
        Mythic
    }

    public enum OfferType
    {
        Currency, StarterPack,

        None = 1000
    }

    public enum NotificationTypes {
        Monetization,
        Content,
        Lore
    }

    public enum StarterPackTrigger
    {
        None = 1000,
        LosePvp = 0,
        LosePve = 1,
        WinPvpPve = 2,
        LoginGame = 3
    }

    public enum StatType
    {
        Strength, Health, Defense, Endurance,
        Defence = Defense,

        None = 1000
    }

    public enum DamageCategories
    {
        Pricking,
        Chopping,
        Crushing
    }
}

namespace TPC_Controller
{
    /// <summary>
    /// Ids are explicit and sparse, e.g. attackByHands 21 is declared before blockingByMeeleWeapon
    /// 20, and autoMoveToTarget sits at 30; being internal, the enum is visible only within its
    /// assembly.
    /// </summary>
    internal enum AbilityTypes
    {
        manager = 0,

        freeMoving = 1,

        moveOnGround = 2,
        jumping = 3,
        attackByRightHandMeeleWeapon = 4,
        attackByHands = 21,
        blockingByMeeleWeapon = 20,
        fightingAnimationMode = 5,
        globalGravityFalling = 6,
        animatorMoveParametersController = 7,
        detectOnGround = 8,
        humanCornerClimbingDetectFromFalling = 9,
        connectedToBody = 10,
        climbingOnCornerFromHang = 11,
        humanCornerClimbingDetectFromWalking = 12,
        climbingOnCornerFromWalk = 13,
        RagdollImitator = 14,
        ragdollController = 15,
        ragdollInStandingState = 16,
        KickReceive = 17,

        FbbIkWeightResolver = 18,

        autoMoveToTarget = 30
    }
}
