/*
 * Drives two endurance bars for the player's character. ImageNormal shows current over max
 * endurance and is refreshed only when the current value changes; ImagePrediction shows an
 * estimate above it. The character is looked up each frame until found, then kept.
 */
using UnityEngine;
using UnityEngine.UI;
using DZ_RPG_Engine;
using TPC_Controller;
using PeldaTia;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;

namespace AdapterRPGtoTPC
{
    public class StaminaBar : MonoBehaviour
    {
        public Image ImageNormal;
        public Image ImagePrediction;
        HumanCharacter _human;
        float _lastEndurance = 0;
        float _lastEndurAcc = 0;
        float _lastUpdateTime = 0;

        void Update()
        {
            if (_human == null)
            {
                _human = RPGGOTransformsManager.GetRPGGO(TPCStaticActionListner.TPCTransform) as HumanCharacter;
            }
            else
            {
                if (_lastEndurance != _human.CurrentEndurence)
                {
                    float val = _human.CurrentEndurence / _human.MaxEndurence;
                    ImageNormal.fillAmount = val;
                    _lastEndurance = _human.CurrentEndurence;
                }

                

                ImagePrediction.fillAmount = GetCurrentPrediction();
            }
        }

        float GetCurrentPrediction()
        {
            if (_lastEndurAcc != _human.EndurAccumulation)
            {
                // The elapsed-time term restarts whenever EndurAccumulation changes.
                _lastUpdateTime = Time.time;
                _lastEndurAcc = _human.EndurAccumulation;
            }

            float currentPredic = _human.CurrentEndurence / _human.MaxEndurence;

            // Fills a share of the missing part. Example: 50 of 100 endurance, accumulation 0 and
            // 2 s since the last change give 0.5 + (0 + 2·100/10)·0.9/100·0.5 = 0.59.
            currentPredic += (_human.EndurAccumulation + (Time.time - _lastUpdateTime) * _human.MaxEndurence / 10f) * 0.9f / _human.MaxEndurence * (1f-currentPredic);

            return currentPredic;
        }
    }

   
}
