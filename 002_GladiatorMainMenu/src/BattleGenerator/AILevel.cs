using System;

namespace BattleGenerator
{
    /// <summary>
    /// What an NPC may do in a fight; the bits of HumanCharacter.AILevelMask that AttackAIJob reads
    /// </summary>
    [Flags]
    public enum AILevel
    {
        Push = 1,
        Evasion = 2,
        Mediatorr = 4,
        Observer = 8,
        Runaway = 16,
        Nano_Evasion = 32,
        Attack = 64
    }
}
