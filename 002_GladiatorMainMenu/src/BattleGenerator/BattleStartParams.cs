namespace BattleGenerator
{
    /// <summary>
    /// What a battle needs to start: its kind, the arena (scene) it is fought in and who pays for the result
    /// </summary>
    public abstract class BattleStartParams
    {
        private readonly int _sceneID;
        private readonly BattleResultHandler _resultHandler;

        protected BattleStartParams(int sceneID, BattleResultHandler resultHandler)
        {
            _sceneID = sceneID;
            _resultHandler = resultHandler;
        }

        public abstract BattleStartParamsType Type { get; }

        public abstract int EnemiesCount { get; }

        public int SceneID
        {
            get { return _sceneID; }
        }

        public BattleResultHandler ResultHandler
        {
            get { return _resultHandler; }
        }
    }
}
