/*
 * Applies a battle's outcome to saved game data and reports it to analytics. The constructor sends
 * a start event, story or death-match depending on whether gameProgress is above zero. On a win,
 * Execute adds gold from AllGoldForResult, advances story progress unless the battle was a
 * restart, may grant a tournament ticket after a death match, and saves. Reverse undoes the gold
 * and progress of the last win. _notExecuted lets each analytics event go out only on the first
 * Execute, while gold is granted on every call. Subclasses may replace Execute, AllGoldForResult
 * or Reverse.
 */
using UnityEngine;
using System.Collections.Generic;

using Game.Framework.Systems;

namespace BattleGenerator
{
public class BattleResultHandler
{
	/// <summary>
	/// Gold per kill, before RewardMultiplier is applied.
	/// </summary>
	protected int _fragsGoldMultiplier;
	protected int _goldForWin;
    private int _gameProgress;

    /// <summary>
    /// When true, AllGoldForResult pays for every enemy in the start parameters instead of only
    /// those killed.
    /// </summary>
    private bool _rewardForAllEnemies;

    /// <summary>
    /// A restarted battle still pays gold but does not advance story progress.
    /// </summary>
    private bool _battleRestarted;

    private float _rewardMultiplier = 1f;
    /// <summary>
    /// -1 means no win has been recorded for Reverse to undo; a winning Execute sets both values,
    /// and Reverse resets only the gold one.
    /// </summary>
    private int _prevGold = -1;
    private int _prevProgress = -1;
    private int _difficulty = 1;
    /// <summary>
    /// True until the first Execute finishes; it gates the analytics events so a repeated Execute
    /// on the same handler does not resend them.
    /// </summary>
    private bool _notExecuted = true;

    public BattleResultHandler (int fragsGoldMultiplier, int goldForWin, int difficulty, int gameProgress, bool restarted = false)
	{
        this._battleRestarted = restarted;
		this._fragsGoldMultiplier = fragsGoldMultiplier;
		this._goldForWin = goldForWin;
        this._gameProgress = gameProgress;
        this._difficulty = difficulty;
	    // Story battles carry a positive progress value and report the next stage number,
	    // CurrentProgress + 1. With zero, the start goes to the death-match event named by
	    // difficulty, and a difficulty other than 1, 2 or 3 sends nothing.
	    if (_gameProgress > 0)
	    {
	        MediatorUnityAnalytics.SendEvent("Story_Start_" + (GameData.GetGameData().CurrentProgress + 1),AnalyticEventOnBtnUp.dictionryForAnalityc);
	    }
	    else
	    {
	        switch (_difficulty)
	        {
	            case 1:
	                MediatorUnityAnalytics.SendEvent("DM_Start_low",AnalyticEventOnBtnUp.dictionryForAnalityc);
	                break;
	            case 2:
	                MediatorUnityAnalytics.SendEvent("DM_Start_medium",AnalyticEventOnBtnUp.dictionryForAnalityc);
	                break;
	            case 3:
	                MediatorUnityAnalytics.SendEvent("DM_Start_high",AnalyticEventOnBtnUp.dictionryForAnalityc);
	                break;
	        }
	    }
	}

    public int FragsGoldMultiplier
    {
        get { return _fragsGoldMultiplier; }
        set { _fragsGoldMultiplier = value; }
    }

	public int GoldForWin {get{return _goldForWin;}}

    public float RewardMultiplier
    {
        get { return _rewardMultiplier; }
        set { _rewardMultiplier = value; }
    }


    public int GameProgress
    {
        get { return _gameProgress; }
    }

    public bool RewardForAllEnemies
    {
        get { return _rewardForAllEnemies; }
        set { _rewardForAllEnemies = value; }
    }


	public int Difficulty {get {return _difficulty;}}
	public bool BattleRestarted {get {return _battleRestarted;}}

    public virtual void Execute(BattleResult result)
    {
        if (result.IsPlayerAlive)
        {
            // Gold and progress are captured before any change so Reverse can restore them.
            _prevGold = GameData.GetGameData().CurrentGold;
            _prevProgress = GameData.GetGameData().CurrentProgress;

            GameData.GetGameData().CurrentGold += AllGoldForResult(result);

            if (_gameProgress > 0)
            {
                if (!_battleRestarted)
                {
                    // The win event below reads CurrentProgress after this call.
                    TournamentAdapterStatic.IncreaseGameProgress(_gameProgress);
                }
                if (_notExecuted)
                    MediatorUnityAnalytics.SendEvent("Story_Win_" + GameData.GetGameData().CurrentProgress,AnalyticEventOnBtnUp.dictionryForAnalityc);
            }
            if (_gameProgress == 0 && _notExecuted)
            {
                switch (_difficulty)
                {
                    case 1:
                        MediatorUnityAnalytics.SendEvent("DM_Win_low",AnalyticEventOnBtnUp.dictionryForAnalityc);
                        break;
                    case 2:
                        MediatorUnityAnalytics.SendEvent("DM_Win_medium",AnalyticEventOnBtnUp.dictionryForAnalityc);
                        break;
                    case 3:
                        MediatorUnityAnalytics.SendEvent("DM_Win_high",AnalyticEventOnBtnUp.dictionryForAnalityc);
                        break;
                }

                // SceneID picks one of the first four arena configurations, with SceneID 1 to 4
                // mapping to index 0 to 3. A ticket is given only if the random value is below
                // that arena's chance, the player made at least 5 kills and a tournament is
                // available. For example, a chance of 0.3, a roll of 0.25 and 6 kills grant one
                // ticket. Because this sits inside the _notExecuted check, only the first Execute
                // can grant it.
                if (StaticBattleGenerator.CurrentBattleParams.Type == BattleStartParamsType.DeathMatch)
                {
                    BattleSPDeathMatch parameters = StaticBattleGenerator.CurrentBattleParams as BattleSPDeathMatch;
                    int indecOfLocation = (parameters.SceneID) - 1;
                    float randEnergyChance = UnityEngine.Random.value;
                    List<ArenaConfiguration> arenaConfigList = DMAsset.Instance.ArenaConfigurations;
                    float[] chanceRewardEnergyArr = new float[]
                    {
                        arenaConfigList[0].energyRewardChance, arenaConfigList[1].energyRewardChance,
                        arenaConfigList[2].energyRewardChance, arenaConfigList[3].energyRewardChance
                    };

                    if (randEnergyChance < chanceRewardEnergyArr[indecOfLocation])
                    {
                        if (result.KillingCount > 4)
                        {
                            if (PlayerDataManager.IsTournamentAvailable())
                            {
                                PlayerDataManager.AddTournamentEnergyUser(1, false);
                                // Recorded on the result so whoever reads it can see that a ticket
                                // was awarded.
                                result.TournamentTicketCount = 1;
                            }
                        }
                    }
                }
            }
            // One save covers the gold change and any progress change, for both story and
            // death-match wins.
            GameData.GetGameData().Save();

        }
        else
        {
            // A loss changes no saved data; only analytics are sent.
            if (_gameProgress > 0 && _notExecuted)
            {
                MediatorUnityAnalytics.SendEvent("Story_Lose_" + (GameData.GetGameData().CurrentProgress + 1),AnalyticEventOnBtnUp.dictionryForAnalityc);

            }
            if (_gameProgress == 0 && _notExecuted)
            {
                switch (_difficulty)
                {
                    case 1:
                        MediatorUnityAnalytics.SendEvent("DM_Lose_low",AnalyticEventOnBtnUp.dictionryForAnalityc);
                        break;
                    case 2:
                        MediatorUnityAnalytics.SendEvent("DM_Lose_medium",AnalyticEventOnBtnUp.dictionryForAnalityc);
                        break;
                    case 3:
                        MediatorUnityAnalytics.SendEvent("DM_Lose_high",AnalyticEventOnBtnUp.dictionryForAnalityc);
                        break;
                }
            }
        }

        _notExecuted = false;
    }

    /// <summary>
    /// Each part is cast to int on its own, so fractions are dropped per part. For example, 3 kills
    /// × 10 gold × 1.5 gives 45, and 100 win gold × 1.5 gives 150, for 195 in total. The win bonus
    /// is added unconditionally, because Execute calls this only when the player survived.
    /// </summary>
    public virtual int AllGoldForResult (BattleResult result)
	{
        int retVal = 0;

        if (_rewardForAllEnemies)
            retVal += (int)(result.StartParams.EnemiesCount * _fragsGoldMultiplier * _rewardMultiplier);
        else
		    retVal += (int)(result.KillingCount * _fragsGoldMultiplier * _rewardMultiplier);

        retVal += (int)(_goldForWin * _rewardMultiplier);

		return retVal;
	}

    /// <summary>
    /// Restores the gold and progress captured by the last winning Execute and saves. Resetting
    /// _prevGold to -1 makes a second call do nothing until another win. _notExecuted stays false,
    /// so a later Execute adds gold again without resending analytics.
    /// </summary>
    public virtual void Reverse()
    {
        if (_prevGold >= 0)
        {
            GameData.GetGameData().CurrentGold = _prevGold;
            GameData.GetGameData().CurrentProgress = _prevProgress;
            GameData.GetGameData().Save();
            _prevGold = -1;
        }
    }
}
}
