/*
 * Stateless formulas that turn strength, weapon size, block values and frame time into combat
 * numbers. Two results depend on Unity Remote Settings flags, which default to false when unset.
 */
using UnityEngine;

namespace TPC_Controller
{
    public class MathFunctions
    {

        #region CalculateStats
        /// <summary>
        /// Bounds for attack duration in seconds, so clamped delays fall between 0.4 and 1.
        /// </summary>
        private const float _minAttackDuration = 0.8f;
        private const float _maxAttackDuration = 2f;

        public static float AttackPowerMultiplier(float maxStrength)
        {
            // For example, strength 25 gives a multiplier of 2.5.
            return maxStrength / 10f;
        }

        public static float AttackSpeedMultiplier(float maxStrength)
        {
            return 1f;
        }

        public static float AttackEndurenceRate(float weaponAttackPower)
        {
            return weaponAttackPower / 2f;
        }

        public static float AttackMultiplierGrow(float deltaTime)
        {
            return deltaTime * 2;
        }

        public static float AttackMultiplierEndurenceRate(float deltaTime)
        {
            return deltaTime * 5;
        }








        /// <summary>
        /// Calculate weapon attack power. Mass f given in kilos.
        /// </summary>
        public static float WeaponAttackPower(float length, float mass)
        {
            // Power is length times mass, so length 1.2 with mass 3 gives 3.6.
            return length * mass;
        }
        /// <summary>
        /// Mass of weapon don't colclucae
        /// </summary>
        public static float WeaponAttackDuration(float mass)
        {
            // The result ignores mass and is always 0.8, which makes WeaponAttackDelay always 0.4.
            return _minAttackDuration;
        }

        public static float WeaponAttackDelay(float mass)
        {
            return WeaponAttackDuration(mass) / 2f;
           
        }

        public static float MinAttackDuration { get { return _minAttackDuration; } }
        public static float MaxAttackDuration { get { return _maxAttackDuration; } }


        public static float WeaponAttackDurationClamper(float duration)
        {
            return Mathf.Clamp(duration, _minAttackDuration, _maxAttackDuration);
        }

        public static float WeaponAttackDelayClamper(float delay)
        {
            return Mathf.Clamp(delay, _minAttackDuration/2, _maxAttackDuration/2);
        }

        public static float WeaponAttackDistance(float length)
        {
            // Reach is the weapon length plus one unit, so length 1.2 gives 2.2.
            return length + 1f;
        }

        public static float WeaponBlockRegeneration(float deltaTime, float maxBlockPower)
        {
            // Refills a quarter of the maximum block per second: max 8 and a 0.02 s frame give
            // 0.04.
            return deltaTime * 0.25f * maxBlockPower;
        }

        public static float WeaponRecalculateDamageValue(float damageValue, float blockValue)
        {
            // No clamping is done, so a block larger than the damage gives a negative value.
            float damage = damageValue - blockValue;

            return damage;

        }

        public static float ArmorRecalculateDamageValue(float damageValue, float blockValue)
        {
            float damage = damageValue - blockValue;
            // With the flag on and a block above 1, the remaining damage is also divided by the
            // block: damage 10 and block 4 give (10 − 4) / 4 = 1.5 instead of 6.
            if (RemoteSettings.GetBool("UseAlterArmorBlock", false))
            {
                if (blockValue > 1.0f)
                {
                    damage /= blockValue;
                }
            }

            return damage;

        }

        #endregion

        public static float FallingTimeForKick()
        {
            // Returns 1.5 when the remote flag is on and 3.5 otherwise, including when the setting
            // is missing.
            if (RemoteSettings.GetBool("UseAlterFallingTime", false))
            {
                return 1.5f;
            }
            return 3.5f;
        }
    }
}
