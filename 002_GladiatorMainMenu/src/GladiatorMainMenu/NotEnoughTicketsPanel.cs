/*
 * Panel for buying tickets: it lets the player buy one tournament energy for a fixed gold price
 * or, when gold is short, opens a gold-shop prefab primed with the shortfall. Start wires the
 * buttons and cost labels once and runs Update immediately. Update then re-checks every frame
 * which buy button shows, whether buying is allowed while BattlePass is below its cap, and which
 * objects hide once the cap is reached.
 */
using Game.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class NotEnoughTicketsPanel : MonoBehaviour
    {
        [SerializeField]
        private int ticketCost;

        [SerializeField]
        private Text[] ticketCostTexts;

        [SerializeField]
        private Button buyGoldButton;

        [SerializeField]
        private Button buyTicketButton;

        [SerializeField]
        private Button toArenaButton;

        [SerializeField]
        private Button toArenaSupportButton;

        [SerializeField]
        private RectTransform[] hideOnFullEnergy;

        [SerializeField]
        private RectTransform prefabDeficitGold;

        void Start()
        {
            Init();
            // Called directly so the first frame already shows the right buttons, without waiting
            // for Unity's first Update.
            Update();
        }
        private void Init()
        {
            InitCommandButtons();
            InitCostTicketCostTexts();
        }
        private void InitCommandButtons()
        {
            buyGoldButton.onClick.AddListener(BuyGoldButtonOnClick);
            buyTicketButton.onClick.AddListener(BuyTicketButtonOnClick);
        }
        private void BuyGoldButtonOnClick()
        {
            // Static fields on InAppsManager pass the shortfall to the spawned prefab and are set
            // before Instantiate; cost 500 with 320 gold sets 180.
            InAppsManager.difficitGold = ticketCost - GameData.GetGameData().CurrentGold;
            InAppsManager.showDificitGoldMessage = true;
            Instantiate(prefabDeficitGold);
        }
        private void BuyTicketButtonOnClick()
        {
            // Gold is checked again on click instead of relying on button visibility. Both
            // GameData and PlayerDataManager are saved so the gold and the energy persist
            // together.
            if (GameData.GetGameData().CurrentGold < ticketCost)
                return;
            GameData.GetGameData().CurrentGold -= ticketCost;
            PlayerDataManager.AddTournamentEnergyUser(1);
            GameData.GetGameData().Save();
            PlayerDataManager.SaveProgress();
        }
        private void InitCostTicketCostTexts()
        {
            // The N0 format groups thousands with no decimals, so 1500 becomes "1,500" under an
            // English culture.
            foreach (Text tText in ticketCostTexts)
                tText.text = string.Format("{0,0:N0}", ticketCost);
        }

        void Update()
        {
            UpdateCommandButtons();
            UpdateHideOnFullEnergyObjects();
        }

        private void UpdateCommandButtons()
        {
            UpdateCommandButtonsActivity();
            UpdateCommandButtonsAvailability();
            UpdateToArenaButton();
        }
        private void UpdateCommandButtonsActivity()
        {
            bool notEnoughGoldForTicket = GameData.GetGameData().CurrentGold < ticketCost;
            buyGoldButton.gameObject.SetActive(notEnoughGoldForTicket);
            buyTicketButton.gameObject.SetActive(!notEnoughGoldForTicket);
        }
        private void UpdateCommandButtonsAvailability()
        {
            bool enoughFreeSpaceForTicket = PlayerDataManager.GetCurrency(PeldaTia.Currency.BattlePass) < PlayerDataManager.MaxBattlePass;
            buyTicketButton.interactable = enoughFreeSpaceForTicket;
        }
        /// <summary>
        /// The arena buttons get no listeners here; they only become interactable while BattlePass
        /// is below MaxBattlePass.
        /// </summary>
        private void UpdateToArenaButton()
        {
            toArenaButton.interactable = PlayerDataManager.GetCurrency(PeldaTia.Currency.BattlePass) < PlayerDataManager.MaxBattlePass;
            toArenaSupportButton.interactable = PlayerDataManager.GetCurrency(PeldaTia.Currency.BattlePass) < PlayerDataManager.MaxBattlePass;
        }
        private void UpdateHideOnFullEnergyObjects()
        {
            bool active = PlayerDataManager.GetCurrency(PeldaTia.Currency.BattlePass) < PlayerDataManager.MaxBattlePass;
            foreach (RectTransform rt in hideOnFullEnergy)
                rt.gameObject.SetActive(active);
        }
    }
}
