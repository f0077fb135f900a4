/*
 * Fills an Image each frame with the elapsed share of the energy recovery period: 30 minutes is
 * 1800 s, so 450 s left gives 0.75. Awake runs Update once for the first frame.
 */
using Game.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    [RequireComponent(typeof(Image))]
    public class TicketSlider : MonoBehaviour
    {
        private Image sliderImage;
        void Awake()
        {
            sliderImage = GetComponent<Image>();
            Update();
        }
        void Update()
        {
            double timeLeft = PlayerDataManager.TimeLeftTournamentEnergy();
            int reloadTime = PlayerDataManager.GetProfileTournament().TournamentSettingsModel.EnergyRecoveryTimeMinutes * 60;
            sliderImage.fillAmount = (float)(reloadTime - timeLeft) / reloadTime;
        }
    }
}
