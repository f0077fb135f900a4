/*
 * Drives the tournament lobby window: it shows the player's tournament stats, the points left
 * until the next bonus and the arena, and starts a battle royale. Start picks one of three paths:
 * an expired tournament shows a dialog that navigates back, a pending bonus pack opens the bonus
 * chooser, and only otherwise are the view and buttons set up. Pressing battle checks for a ticket
 * and asks PlayerDataManager for opponents. The callback builds fighters with cross-applied
 * bonuses, starts the battle, then spends one tournament energy and saves. Two flags block repeat
 * starts and back navigation in the meantime.
 */
using Game.Framework.Systems;
using GladiatorMainMenu;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class BattleRoyaleWindow : UiManageablePanel, IBackHandler
    {
        [SerializeField]
        private Button moreTicketsButton;

        [SerializeField]
        private Button toBattleButton;

        [SerializeField]
        private Image arenaIcon;

        [SerializeField]
        private Text strengthText;

        [SerializeField]
        private Text healthText;

        [SerializeField]
        private Text enduranceText;

        [SerializeField]
        private Text defenceText;

        [SerializeField]
        private Text descriptionText;

        [SerializeField]
        private RectTransform moreTicketsPanel;

        [SerializeField]
        private RectTransform chooseBonusPanelPrefab;

        [SerializeField]
        private RectTransform bigBlackLoaderPanel;

        [SerializeField]
        private Text bonusDounCountText;

        /// <summary>
        /// Set when the enemy request is made and cleared at the end of OnEnemiesLoaded; while
        /// true, the battle button does nothing and Back refuses.
        /// </summary>
        bool loadingEnemies = false;
        /// <summary>
        /// Debounce flag, set after each start request and cleared two seconds later by
        /// UnlockStartButton.
        /// </summary>
        bool disableStartButton = false;

        private void Start()
        {
            // On the first two paths Init is never called, so the buttons get no listeners in this
            // window instance.
            if (PlayerDataManager.AvailableTournamentTimeLeft() <= 0)
            {
                MessagesManager.ShowDialog(XLocalization.Get("Tournament@nextturnament@head"), XLocalization.Get("Tournament@nextturnament"), XLocalization.Get("purchaseOkeyButton"), BackButtonOnClick);
            }
            else if (PlayerDataManager.GetCurrentTournamentUser().CountTakeBonusPack > 0)
            {
                // Fewer than three stored offers means there is no complete pack, so a fresh set
                // of three is generated and saved before the chooser opens; a reopened window then
                // shows the same offers.
                if(PlayerDataManager.GetCurrentTournamentUser().LastBonusPackProfiles.Count < 3)
                {
                    PlayerDataManager.GetCurrentTournamentUser().ClearLastBonusPack();
                    List<TournamentBonusProfile> profiles = PlayerDataManager.GenerateTournamentBonus(3);
                    PlayerDataManager.GetCurrentTournamentUser().SetLastBonusPack(profiles);
                    PlayerDataManager.SaveProgress();
                }
                ShowChooseBonusPanel();
            }
            else
            {
                Init();
            }
        }

        void ShowChooseBonusPanel()
        {
            MainMenuManager.Inst.ShowWindow(chooseBonusPanelPrefab);
        }

        private void Init()
        {
            UpdateView();
            InitCommandButtons();
        }

        private void UpdateView()
        {
            UpdateArenaParams();
            UpdateLoadingPanel();
        }
        private void UpdateArenaParams()
        {
            UpdateArenaIcon();
            UpdateCharacteristics();
            UpdateBonusDownCountText();
            UpdateArenaDescription();
        }
        private void UpdateArenaIcon()
        {
            arenaIcon.sprite = PlayerDataManager.GetProfileTournament().GetSprite(SpriteUsageTypes.IconFull);
        }
        private void UpdateArenaDescription()
        {
            descriptionText.text = XLocalization.Get(PlayerDataManager.GetProfileTournament().Description);
        }



        /// <summary>
        /// Each stat is the main character's base value plus the tournament user's own
        /// User-targeted bonus, truncated to an int for display, so base strength 12 with bonus 3.7
        /// shows 15. Defence has no base value here and starts at 0.
        /// </summary>
        private void UpdateCharacteristics()
        {
            float baseStrength = PlayerDataManager.GetMainCharacterProfile().CharacterModel.Strength;
            baseStrength += PlayerDataManager.GetCurrentTournamentUser().GetBonusAmount(PeldaTia.TargetType.User, PeldaTia.StatType.Strength);
            strengthText.text = ((int)baseStrength).ToString();

            float baseHealth = PlayerDataManager.GetMainCharacterProfile().CharacterModel.Health;
            baseHealth += PlayerDataManager.GetCurrentTournamentUser().GetBonusAmount(PeldaTia.TargetType.User, PeldaTia.StatType.Health);
            healthText.text = ((int)baseHealth).ToString();

            float baseEndurance = PlayerDataManager.GetMainCharacterProfile().CharacterModel.Endurance;
            baseEndurance += PlayerDataManager.GetCurrentTournamentUser().GetBonusAmount(PeldaTia.TargetType.User, PeldaTia.StatType.Endurance);
            enduranceText.text = ((int)baseEndurance).ToString();

            float baseDefence = 0;
            baseDefence += PlayerDataManager.GetCurrentTournamentUser().GetBonusAmount(PeldaTia.TargetType.User, PeldaTia.StatType.Defence);
            defenceText.text = ((int)baseDefence).ToString();
        }
        private void UpdateBonusDownCountText()
        {
            int downCount = PointsLeftForBonus(PlayerDataManager.GetCurrentTournamentUser().CountPoint);
            bonusDounCountText.text = XLocalization.Get("Tournament@forkill15").Replace("{[downcount]}", downCount.ToString());
        }
        /// <summary>
        /// Counts down to the next bonus threshold at 1, 6 and 16, then every 15 points (31, 46 and
        /// so on). For example 0 gives 1, 3 gives 3, 10 gives 6, 16 gives 15, 20 gives 11 and 30
        /// gives 1.
        /// </summary>
        int PointsLeftForBonus(int currentPoints)
        {
            if (currentPoints == 0) return 1;
            if (currentPoints >= 1 && currentPoints < 6) return 6 - currentPoints;
            if (currentPoints >= 6 && currentPoints < 16) return 16 - currentPoints;

            return 15 - (currentPoints - 16) % 15;
        }


        private void UpdateLoadingPanel()
        {
            bigBlackLoaderPanel.gameObject.SetActive(loadingEnemies);
        }

        private void InitCommandButtons()
        {
            moreTicketsButton.onClick.AddListener(ShowMoreTicketsPanel);
            toBattleButton.onClick.AddListener(ToBattleButtonOnClick);
        }
        private void ShowMoreTicketsPanel()
        {
            moreTicketsPanel.gameObject.SetActive(true);
        }
        /// <summary>
        /// Ignored while loading or inside the debounce window. With no BattlePass ticket, the
        /// purchase panel opens instead. Nothing is deducted here; OnEnemiesLoaded removes one
        /// tournament energy after the battle starts.
        /// </summary>
        private void ToBattleButtonOnClick()
        {
            if (loadingEnemies || disableStartButton)
                return;
            if (PlayerDataManager.GetCurrency(PeldaTia.Currency.BattlePass) < 1)
            {
                ShowMoreTicketsPanel();
                return;
            }
            LoadEnemies();

            disableStartButton = true;
            // Invoked by method name, so renaming UnlockStartButton breaks the unlock without a
            // compile error.
            Invoke("UnlockStartButton", 2);
        }

        void UnlockStartButton()
        {
            disableStartButton = false;
        }

        /// <summary>
        /// The loading flag is raised before the request so that a second press or Back during the
        /// wait is rejected.
        /// </summary>
        private void LoadEnemies()
        {
            loadingEnemies = true;
            PlayerDataManager.GetCurrentTournamentEnemy(OnEnemiesLoaded);
        }

        /// <summary>
        /// Inserts a copy of the player at index 0 of the received opponent list, so index 0 is the
        /// player and is the entry flagged true for GetHumanCharacter.
        /// </summary>
        void OnEnemiesLoaded(List<TournamentUserProfile> players)
        {
            List<DZ_RPG_Engine.HumanCharacter> humanCharacters = new List<DZ_RPG_Engine.HumanCharacter>();

            var user = ScriptableObject.CreateInstance<TournamentUserProfile>();
            // The JSON round trip gives the battle its own TournamentUserModel instance instead of
            // the one held by PlayerDataManager.
            user.TournamentUserModel = JsonUtility.FromJson<PeldaTia.Framework.Data.Models.Items.TournamentUserModel>(JsonUtility.ToJson(PlayerDataManager.GetCurrentTournamentUser()));
            players.Insert(0, user);

            for (int i = 0; i < players.Count; i++)
            {
                TournamentUserProfile tournamentUserProfile = players[i];

                float bonusStrength = tournamentUserProfile.TournamentUserModel.GetBonusAmount(PeldaTia.TargetType.User, PeldaTia.StatType.Strength);
                float bonusHealth = tournamentUserProfile.TournamentUserModel.GetBonusAmount(PeldaTia.TargetType.User, PeldaTia.StatType.Health);
                float bonusEndurace = tournamentUserProfile.TournamentUserModel.GetBonusAmount(PeldaTia.TargetType.User, PeldaTia.StatType.Endurance);
                float bonusPassiveBlock = tournamentUserProfile.TournamentUserModel.GetBonusAmount(PeldaTia.TargetType.User, PeldaTia.StatType.Defence);

                // Every other fighter's Enemy-targeted bonuses are added to this fighter's own
                // User-targeted ones, so a bonus aimed at enemies affects all of its owner's
                // opponents.
                foreach (TournamentUserProfile tUserProfile in players)
                {
                    if (tUserProfile != tournamentUserProfile)
                    {
                        bonusStrength += tUserProfile.TournamentUserModel.GetBonusAmount(PeldaTia.TargetType.Enemy, PeldaTia.StatType.Strength);
                        bonusHealth += tUserProfile.TournamentUserModel.GetBonusAmount(PeldaTia.TargetType.Enemy, PeldaTia.StatType.Health);
                        bonusEndurace += tUserProfile.TournamentUserModel.GetBonusAmount(PeldaTia.TargetType.Enemy, PeldaTia.StatType.Endurance);
                        bonusPassiveBlock += tUserProfile.TournamentUserModel.GetBonusAmount(PeldaTia.TargetType.Enemy, PeldaTia.StatType.Defence);
                    }
                }

                DZ_RPG_Engine.HumanCharacter humanCharacter = AdapterDataToRpg.SpawnerRpgObjectsByDataBase.GetHumanCharacter(tournamentUserProfile.TournamentUserModel.CharacterProfile, i == 0);
                humanCharacter.MaxSterngth = humanCharacter.MaxSterngth + bonusStrength;
                humanCharacter.MaxHealth = humanCharacter.MaxHealth + bonusHealth;
                humanCharacter.MaxEndurence = humanCharacter.MaxEndurence + bonusEndurace;
                humanCharacter.MaxPassiveBlock = humanCharacter.MaxPassiveBlock + bonusPassiveBlock;

                // Floors are applied after the bonuses: strength, health and endurance never fall
                // below 10, and block never below 0. Base health 20 with bonuses totalling -15
                // gives 5, which is raised to 10.
                humanCharacter.MaxSterngth = humanCharacter.MaxSterngth < 10 ? 10 : humanCharacter.MaxSterngth;
                humanCharacter.MaxHealth = humanCharacter.MaxHealth < 10 ? 10 : humanCharacter.MaxHealth;
                humanCharacter.MaxEndurence = humanCharacter.MaxEndurence < 10 ? 10 : humanCharacter.MaxEndurence;
                humanCharacter.MaxPassiveBlock = humanCharacter.MaxPassiveBlock < 0 ? 0 : humanCharacter.MaxPassiveBlock;

                humanCharacters.Add(humanCharacter);
            }

            // The battle is started before energy is deducted and progress saved, so the deduction
            // only happens once Start has returned.
            BattleGenerator.BattleRoyalStartParams startParams = new BattleGenerator.BattleRoyalStartParams(4, new BattleGenerator.BattleRoyalResultHandler(0, 0, 1, 0, false), humanCharacters.ToArray());
            BattleGenerator.StaticBattleGenerator.Start(startParams);

            loadingEnemies = false;
            PlayerDataManager.RemoveTournamentEnergyUser(1);
            PlayerDataManager.SaveProgress();
        }
        public void BackButtonOnClick()
        {
            MainMenuManager.Inst.ShowPrevWindow();
        }
        /// <summary>
        /// Returns true only when navigation may go back. It refuses during loading, and an open
        /// tickets panel is closed instead, which uses up this Back press.
        /// </summary>
        public bool Back()
        {
            if (loadingEnemies)
                return false;
            if (moreTicketsPanel.gameObject.activeInHierarchy)
            {
                moreTicketsPanel.gameObject.SetActive(false);
                return false;
            }
            return true;
        }
    }
}
