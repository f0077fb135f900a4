/*
 * Collects the shared PeldaTia enumerations for dialogue, UI panels and elements, cultures,
 * rewards, quest rules and status, weapons, items, boosters, tournaments, units, equipment slots,
 * tutorials and daily quests. Many end with None = 1000, far above the implicit run, so appending
 * members never shifts None. This also means default(T) is the first member, not None.
 * DailyQuestStatusType borrows its numbers from QuestStatus, so the two must stay in step.
 */
namespace PeldaTia
{
    public enum ReplicaCharacters
    {
        Player, Npc
    }

    public enum ReplicaPlacements
    {
        Left, Right
    }

    public enum DialogueOrders
    {
        OnStart, OnFinish, OnStartInBattle, OnFinishInBattle
    }
    
    /// <summary>
    /// Members after Unknown count up from 1, making AchievementsPanel 8; BoostersPanel is pinned
    /// at 10, so no member has the value 9.
    /// </summary>
    public enum UiManageablePanelType
    {
        Unknown = 0,

        Arena,
        MainMenu,
        SpecialInAppsWindow,
        StoryPanel,
        ProfileWindow,
        StoreWindow,
        BattlePanel,
        AchievementsPanel,
        BoostersPanel = 10,

        None = 1000
    }

    /// <summary>
    /// Implicit values run from BackButton 0 to EquipButton 20; inserting a member mid-list
    /// renumbers everything after it, while None stays at 1000.
    /// </summary>
    public enum UiManageableElementType
    {
        BackButton,
        CloseButton,
        AttackButton,
        Joystick,
        JoystickStick,
        PauseButton,
        PanelFreeMoving,
        PanelEnemyHealth,
        EnergyBar,
        OpponentHealth,
        AchievementsButton,
        ProfileButton,
        InventoryButton,
        StoryModeButton,
        ToBattleButton,
        CharacteristicsButton,
        UpgradeStamina,
        UpgradeParamsConfirm,
        TutorialTakeAchievementButton,
	    TutorialItemButton,
        EquipButton,
	
        None = 1000
    }

    public enum Cultures
    {
        Ru, En, De, Fr, It, Sp
    }

    public enum RewardTypes
    {
        Arena, LevelUp, Quest, Marathon, Chest
    }

    /// <summary>
    /// Values are distinct powers of two, so OR-ing them gives unique sums, e.g. Story | PvP = 5;
    /// without a [Flags] attribute, ToString on such a sum prints the bare number.
    /// </summary>
    public enum QuestCategories
    {
        None = 0,
        Story = 1,
        Side = 2,
        PvP = 4,
        Contest = 8,
        Daily = 16
    }

    public enum QuestActionCategories
    {
        KillMob,
        CollectItem,
        BuyItem,
        EquipItem,
        UseItem,
        OpenArena,
        OpenProvince,
        WinPvp,
        StatTraining
    }

    public enum QuestSpawnMobRules {
        AllMobs,
        Category, 
        Concrete
    }

    public enum QuestDropSourceCategories {
        AllArenas,
        Province,
        Arena,
        AllMobs,
        ConcreteMobs
    }

    public enum QuestTargetCategories {
        Any, 
        Concrete
    }
    

    public enum QuestSpawnArenaRules {
        Arena,
        AllArenas,
        Province
    }

    public enum QuestActivationRules
    {
        And, Or
    }

    /// <summary>
    /// Numbered Locked 0, Active 1, Completed 2, RewardReceived 3; DailyQuestStatusType reuses
    /// these numbers, so reordering here changes that enum too.
    /// </summary>
    public enum QuestStatus
    {
        Locked, Active, Completed, RewardReceived
    }

    public enum WeaponCategories
    {
        Swords, Hummers, Axes,
        
        Misc = 1000,
    }

    public enum WieldingTypes
    {
        OneHanded,
        TwoHanded,
        Shield
    }

    public enum MagicElements
    {
        None,
        Fire,
        Air,
        Chaos,
        Electro,
        Water
    }

    /// <summary>
    /// Numbers 0 to 6 are set explicitly, so reordering the lines keeps each category's value.
    /// </summary>
    public enum EntityCategories
    {
        Levels = 0,
        Units = 1,
        Items = 2,
        Rewards = 3,
        TournamentBonus = 4,
        Tutorial = 5,
        Currency = 6,

        Misc = 1000
    }

    public enum ReskinType
    {
        CharacterColor,
        ClothColor,
        ShieldPattern,
        
        None = 1000
    }

    /// <summary>
    /// An unset ItemCategories value is Weapon (0), not None, since None is 1000.
    /// </summary>
    public enum ItemCategories
    {
        Weapon,
        Cloth,
        Booster,
        OpenFullEquipTournament,

        None = 1000,
    }

    public enum BoosterType
    {
        EnergyTournamentRestore,
        EnergyTournamentDiscont,
        EnergyTournamentGotArena,
        GoldStoryReward,
        StoryArenaHealth,
        StoryArenaStrength,
        StoryArenaEndurance,
        StoryArenaArmor,
        TournamentHealth,
        TournamentStrength,
        TournamentEndurance,
        TournamentArmor,
        MaxBetArena,
        ExtraPointTournament,

        None = 1000,
    }

    public enum TournamentType
    {
        OnlyRating,
        GetCurrency,
        FullEquip,
        WithBeasts,

        None = 1000
    }

    public enum CompareStates
    {
        Less,
        LessOrEqual,
        Equal,
        MoreOrEqual,
        More,
    }

    public enum RewardSource
    {
        Default, StartTournament, EndTournament, EndArenaMode, Astrology,

        None = 1000
    }

    public enum MessageBoxPositionType
    {
        Bottom, Top, Auto
    }

    public enum UnitType
    {
        Human, Beast, 

        None = 1000
    }

    public enum UnitCategories
    {
        Players, Mobs,

        None = 1000
    }

    /// <summary>
    /// Unlike UnitCategories, None here is 0, so an unset UnitCategory reads as None rather than as
    /// a real category.
    /// </summary>
    public enum UnitCategory
    {
        None, Avatar, Mob, Bot, Npc
    }

    public enum EquipmentSlots
    {
        Body,
        RightHand,
        TwoHand,
        LeftHand,
        
        None = 1000
    }

    /// <summary>
    /// Holds only None, so every value of this type is 0 unless cast from another number.
    /// </summary>
    public enum TutorialSkipperType
    {
        None
    }
    public enum TutorialTypes
    {
        none,
        fighting,
        startFight,
        dialog,
        victoryReward,
        victoryLevelUp,
        totemFirst,
        totemSecond,
        buySword,
        goToTrainingScreen,
        startFight1,
        startFight2,
    }

    public enum TutorialOngoingType
    {
        None,
        AddCurrency
    }

    public enum TutorialStepType
    {
        None,
        PushButton,
        Tip,
        Move,
        MoveToOpponent,
        CommandOpponent,
        MoveOpponentToPlayer,
        Hit,
        HitUntilEmptyEnergy,
        BlockHits,
        FinishBattle,
        HitWithHeavyAttack,
        Dodge,
        Kick,
        ShowComics,
        EnsureHorizontalTabSelected
    }

    public enum TutorialStartActionType
    {
        None,
        AddOfferToStore
    }

    public enum TutorialEndActionType
    {
        None,
        RemoveOfferFromStore
    }


    public enum TutorialTriggerType
    {
        None,
        EnteredFloor
    }

    public enum TutorialAiBehaviourType
    {
        None,
        MoveToPlayer,
        Attack,
        HitHitHeavyHit
    }

    public enum TutorialStepActionType
    {
        None,
        Button
    }
    public enum DailyQuestType
    {
        WinStory,
        WinArena,
        KillAllArena,

        EndStory,
        EndArena,
        EndTournament,

        KillInStory,
        KillInArena,
        KillInTournament,

        GetTournamentCard,
        GetTournamentPoints,
        GetArenaGloryPoints,

        None = 1000,
    }

    /// <summary>
    /// Active, CompletedNotCollected and CompletedAndCollected equal QuestStatus 1, 2 and 3, so
    /// casting a QuestStatus across keeps their meaning; QuestStatus.Locked, which is 0, lands on
    /// NotStarted.
    /// </summary>
    public enum DailyQuestStatusType
    {
        NotStarted = 0,

        Active = (int)QuestStatus.Active,
        CompletedNotCollected = (int)QuestStatus.Completed,
        CompletedAndCollected = (int)QuestStatus.RewardReceived,

        None = 1000,
    }
}
