using System;
using UnityEngine;

/// <summary>
/// One arena of the deathmatch lobby: the glory that opens it, its bet and reward, the glory won and lost
/// </summary>
[Serializable]
public class ArenaConfiguration
{
    public int ArenaId;
    public string ArenaName;
    public Sprite ArenaSprite;
    public Sprite ArenaLockSprite;
    public int NeedGlory;
    public int MaxGloryProgress;
    public int Bet;
    public int Reward;
    public int AddGloryForWin;
    public int RemoveGloryForLose;
    public float energyRewardChance;
    public bool Unlocked;
}
