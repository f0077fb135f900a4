using System;

namespace BattleGenerator
{
    /// <summary>
    /// Starts a battle in its arena through the loader and hands its result to the result handler
    /// </summary>
    public static class StaticBattleGenerator
    {
        /// <summary>
        /// The arenas' build indexes follow the tutorial arena: SceneID 1 is the first arena
        /// </summary>
        private const int FirstArenaScene = (int)Scene.TutorialArena;

        public static event Action<BattleResult> OnFinish;

        public static BattleStartParams CurrentBattleParams { get; private set; }

        public static BattleResult LastResult { get; private set; }

        public static int CurrentFragsCount { get; set; }

        public static int CurrentEnemiesCount { get; set; }

        public static void Start(BattleStartParams startParams)
        {
            CurrentBattleParams = startParams;
            CurrentFragsCount = 0;
            CurrentEnemiesCount = startParams.EnemiesCount;
            SceneSwitcher.SwitchScene((Scene)(FirstArenaScene + startParams.SceneID));
        }

        public static void Finish(BattleResult result)
        {
            LastResult = result;
            CurrentBattleParams.ResultHandler.Execute(result);
            OnFinish?.Invoke(result);
        }
    }
}
