/*
 * Keeps the player's game state in static members and answers gameplay queries from it: the
 * account, the selected tournament and arena, enemy lists, tournament energy, boosters, reskins,
 * quests, tutorial and story progress, and owned items. GetCurrentAccount loads the account lazily
 * from a compressed file under Application.persistentDataPath, and most accessors go through it.
 * SaveProgress raises OnChangeData and writes the models back in the same compressed format.
 * Time-based methods read the GetServerTime delegate, which is assigned from outside and must be
 * set first. Many methods also return defaults until IsDataLoaded is set. Tournament, arena and
 * enemy data arrive through the Set methods, which replace the static selections.
 */
namespace Game.Framework.Systems
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    using DZ_RPG_Engine;

    using PeldaTia;
    using PeldaTia.Framework.Data.Models.Items;
    using PeldaTia.Framework.Data.Profiles;
    using PeldaTia.Framework.Data.Profiles.Items;

    using UnityEngine;

    using Random = UnityEngine.Random;

    public class PlayerDataManager
    {
        private const int PlayerId = 1;
        /// <summary>
        /// Ids of profiles read from EntityProfilesDb: the enemy character here, and below the
        /// fallback tournament, arena and reward profiles, the first-fight tutorial and the daily
        /// quest settings.
        /// </summary>
        private const int EnemyId = 2;
        private const int TestTournamentId = 8;
        private const int TestArenaId = 119;
        private const int TestRewardId = 19;
        private const int FirstFightTutorialId = 57;
        private const int DailyQuestSettingId = 143;
        /// <summary>
        /// Cap on the BattlePass currency, which serves as tournament energy.
        /// AddTournamentEnergyUser clamps to it unless told to ignore the limit, and energy
        /// regeneration stops once the balance reaches it.
        /// </summary>
        public const int MaxBattlePass = 10;
        /// <summary>
        /// One energy unit regenerates per this many minutes, or twice as fast while the first
        /// EnergyTournamentRestore booster is running.
        /// </summary>
        private const int EnergyRecoveryTimeMinutes = 30;
        /// <summary>
        /// PlayerPrefs key for CurrentTournamentFight, so this counter lives outside the account
        /// save files.
        /// </summary>
        private const string TournamentCountFightKey = "TournamentCountFight";
        
        /// <summary>
        /// Both paths are rebuilt on every access from Unity's persistent data folder and the file
        /// names declared below.
        /// </summary>
        private static string pathFileSaves => Path.Combine(Application.persistentDataPath, saveFileName);
        private static string pathFileSavesAccount => Path.Combine(Application.persistentDataPath, saveFileNameAccount);
        /// <summary>
        /// The getter falls back to the first tournament of the last received list only when the
        /// stored selection is null. The field starts as a new model, so this happens only after
        /// something assigns null.
        /// </summary>
        public static AvailableTournamentModel AvailableTournament
        {
            get
            {
                if (availableTournament == null && allAvailableTournaments.Count > 0)
                {
                    availableTournament = allAvailableTournaments[0];
                }
                return availableTournament;
            }
            set => availableTournament = value;
        }
         /// <summary>
         /// Returns the stored arena model itself; SetAvailableArena replaces it.
         /// </summary>
         public static AvailableArenaModel AvailableArena => availableArenaModel;
      
        public static AccountModel CurrentAccountModel => currentAccountModel;
        /// <summary>
        /// Calls the delegate on every access and throws when none is assigned. The time-left
        /// methods therefore test GetServerTime for null before reading this.
        /// </summary>
        public static DateTime ServerTime
        {
            get
            {
                if (GetServerTime != null)
                {
                    return GetServerTime();
                }
                throw new Exception("Non Server Time");
            }
        }

        /// <summary>
        /// Read and written straight through PlayerPrefs, with 0 when the key is absent. Setting it
        /// does not call PlayerPrefs.Save.
        /// </summary>
        public static int CurrentTournamentFight
        {
            get => PlayerPrefs.GetInt(TournamentCountFightKey, 0);
            set => PlayerPrefs.SetInt(TournamentCountFightKey, value);
        }

       
        public static event Action ChangeBooster;
        public static event Action<int> ChangeGold;
        public static event Action OnChangeData;
        /// <summary>
        /// Source of the current server time, assigned from outside. ServerTime and every energy,
        /// arena and tournament timer depend on it.
        /// </summary>
        public static Func<DateTime> GetServerTime;
        /// <summary>
        /// Flag set from outside. While it is false, the availability and start-time methods return
        /// false or 0, story progress reads 0, and booster add and removal do nothing.
        /// </summary>
        public static bool IsDataLoaded;
        private static string saveFileName = "TournamentUser.bin";
        private static string saveFileNameAccount = "Account.bin";
        private static PlayFabListTournamentsModel playFabListTournamentsModel = new PlayFabListTournamentsModel();
        /// <summary>
        /// Current tournament selection. It starts as an empty model, and for that model
        /// GetProfileTournament returns a copy of the TestTournamentId profile.
        /// </summary>
        private static AvailableTournamentModel availableTournament = new AvailableTournamentModel();
        private static AvailableArenaModel availableArenaModel = new AvailableArenaModel();
        /// <summary>
        /// Last tournament list received. SetAvailableTournament stores the caller's list object
        /// itself, and GetAllAvailableTournamentModels hands out that same object.
        /// </summary>
        private static List<AvailableTournamentModel> allAvailableTournaments = new List<AvailableTournamentModel>();
        /// <summary>
        /// Filled by SetEnemyTournamentUser; GetCurrentTournamentEnemy hands out copies of it.
        /// </summary>
        private static List<TournamentUserProfile> enemyTournamentUserProfiles = new List<TournamentUserProfile>();

        /// <summary>
        /// When set, SaveProgress also writes its TournamentUserModel to the user save file.
        /// </summary>
        private static TournamentUserProfile currentUser;
        /// <summary>
        /// Cached account. It stays null until GetCurrentAccount or SetAccountModel fills it. The
        /// reskin and energy-timer methods check this field directly, so they return defaults
        /// instead of loading from disk.
        /// </summary>
        private static AccountModel currentAccountModel;

        
        public static RewardProfile GetTestReward()
        {
            // Each call returns a new Unity copy of the database profile via Instantiate, so edits
            // to the result stay off the stored asset.
            return UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfile(TestRewardId) as RewardProfile);
        }

        public static CharacterProfile GetProfileEnemyCharacter()
        {
            return UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfile(EnemyId) as CharacterProfile);
        }

        /// <summary>
        /// Loads the account lazily on the first call. It reads the account save file, or builds a
        /// new model seeded with purchased item 226 when the file is missing or decodes to nothing.
        /// A negative StoryProgress is raised to 0. Later calls return the cached instance without
        /// touching disk.
        /// </summary>
        public static AccountModel GetCurrentAccount()
        {
            if (currentAccountModel == null)
            {
                currentAccountModel = LoadAccountModel();
                if (currentAccountModel == null)
                {
                    currentAccountModel = new AccountModel();
                    currentAccountModel.AddPurchasedItemById(226);
                }

                if (currentAccountModel.StoryProgress < 0)
                {
                    currentAccountModel.StoryProgress = 0;
                }
            }

            return currentAccountModel;
        }
        
        /// <summary>
        /// Keeps only the first arena of the list. A null model or an empty list leaves the
        /// previous arena in place.
        /// </summary>
        public static void SetAvailableArena(PlayFabListArenasModel model)
        {
            if (model != null && model.Arenas.Count > 0)
            {
                availableArenaModel = model.Arenas[0];
            }
        }
        /// <summary>
        /// Returns a copy of the arena's settings profile. When no arena or settings are set, it
        /// returns a copy of the TestArenaId profile instead.
        /// </summary>
        public static ArenaSettingsProfile GetProfileArena()
        {
            if (availableArenaModel == null || availableArenaModel.ArenaSettingsProfile == null)
            {
                return UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfile(TestArenaId) as ArenaSettingsProfile);
            }

            return UnityEngine.Object.Instantiate(availableArenaModel.ArenaSettingsProfile);
        }

        /// <summary>
        /// Returns the seconds left in the arena window. The result is 0 when there is no arena or
        /// time source, before StartDateTime, or after DurationHours have passed. Example: a
        /// 48-hour arena that started 10 hours ago gives (48 - 10) * 3600 = 136800.
        /// </summary>
        public static double AvailableArenaTimeLeft()
        {
            if (availableArenaModel == null || GetServerTime == null)
            {
                return 0;
            }

            double elapsedTimeTotalHour = (ServerTime - availableArenaModel.StartDateTime).TotalHours;

            if (elapsedTimeTotalHour < 0)
            {
                return 0;
            }

            var timeLeftArena = availableArenaModel.DurationHours - elapsedTimeTotalHour;
            if (timeLeftArena > 0)
            {
                return timeLeftArena * 3600;
            }

            return 0;
        }

        /// <summary>
        /// Loads the account if needed and returns its progress entry for the current arena.
        /// </summary>
        public static ArenaProgressProperty GetCurrentArenaProgressProperty()
        {
            return GetProgressInCurrentArena(GetCurrentAccount());
        }

        /// <summary>
        /// Finds the account's progress entry whose IndexArena matches the current arena. When the
        /// arena has settings, a missing entry is created and appended, and an existing one gets
        /// its leaderboard index and arena id refreshed. Returns null when no entry exists and the
        /// arena has no settings. The account changes in memory only; nothing is saved here.
        /// </summary>
        public static ArenaProgressProperty GetProgressInCurrentArena(AccountModel accountModel)
        {
            var arenaProgressProperty = accountModel.ArenaProgressProperties.Find(progress => progress.IndexArena == availableArenaModel.ArenaIndex);
            if (arenaProgressProperty == null && availableArenaModel.ArenaSettingsProfile != null)
            {
                arenaProgressProperty = new ArenaProgressProperty();
                arenaProgressProperty.IndexArena = availableArenaModel.ArenaIndex;
                arenaProgressProperty.LeaderBoardIndex = availableArenaModel.LeaderBoardIndex;
                arenaProgressProperty.ArenaId = availableArenaModel.ArenaSettingsProfile.Id;
                accountModel.ArenaProgressProperties.Add(arenaProgressProperty);
            }
            else if (arenaProgressProperty != null && availableArenaModel.ArenaSettingsProfile != null)
            {
                arenaProgressProperty.LeaderBoardIndex = availableArenaModel.LeaderBoardIndex;
                arenaProgressProperty.ArenaId = availableArenaModel.ArenaSettingsProfile.Id;
            }

            return arenaProgressProperty;
        }

        /// <summary>
        /// True only after data is loaded and while the arena window still has at least some time
        /// left.
        /// </summary>
        public static bool IsArenaAvailable()
        {
            return IsDataLoaded && AvailableArenaTimeLeft() > 0;
        }

        /// <summary>
        /// Returns the seconds until the current arena's StartDateTime. It gives 0 once the arena
        /// has started, or before data is loaded. Example: a start at 12:00 with server time
        /// 11:59:30 gives 30.
        /// </summary>
        public static double NextArenaWillStartIn()

        {
            if (!IsDataLoaded)
            {
                return 0;
            }

            var result = availableArenaModel.StartDateTime - ServerTime;
            if (result.TotalSeconds > 0)
            {
                return result.TotalSeconds;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Uses the current selection; each call returns a new copy of the settings profile.
        /// </summary>
        public static TournamentSettingsProfile GetProfileTournament()
        {
            return GetProfileTournament(availableTournament);
        }
        
        /// <summary>
        /// Returns a copy of the model's settings profile, or a copy of the TestTournamentId
        /// profile when the model has none. Either way each call creates a new object.
        /// </summary>
        private static TournamentSettingsProfile GetProfileTournament(AvailableTournamentModel model)
        {
            if (model.TournamentSettingsProfile == null)
            {
                return UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfile(TestTournamentId) as TournamentSettingsProfile);
            }

            return UnityEngine.Object.Instantiate(model.TournamentSettingsProfile);
        }

        /// <summary>
        /// Time left for the current selection, in seconds.
        /// </summary>
        public static double AvailableTournamentTimeLeft()
        {
            return AvailableTournamentTimeLeft(availableTournament);
        }

        /// <summary>
        /// Uses the same window arithmetic as AvailableArenaTimeLeft. It returns the seconds left,
        /// or 0 for a null model, no time source, a tournament not yet started or one already
        /// finished. Example: a 24-hour tournament that started 23.5 hours ago gives 0.5 * 3600 =
        /// 1800.
        /// </summary>
        public static double AvailableTournamentTimeLeft(AvailableTournamentModel tournamentModel)
        {
            if (tournamentModel == null || GetServerTime == null)
            {
                return 0;
            }

            double elapsedTimeTotalHour = (ServerTime - tournamentModel.StartDateTime).TotalHours;

            if (elapsedTimeTotalHour < 0)
            {
                return 0;
            }

            var timeLeftTournament = tournamentModel.DurationHours - elapsedTimeTotalHour;
            if (timeLeftTournament > 0)
            {
                return timeLeftTournament * 3600;
            }

            return 0;
        }

        public static TournamentProgress GetCurrentTournamentUser()
        {
            return GetCurrentTournamentUser(availableTournament);
        }

        /// <summary>
        /// Loads the account if needed and returns its progress entry for the given tournament,
        /// creating the entry when it is missing.
        /// </summary>
        public static TournamentProgress GetCurrentTournamentUser(AvailableTournamentModel tournamentModel)
        {
            return GetProgressInCurrentTournament(GetCurrentAccount(), tournamentModel);
        }

        /// <summary>
        /// The first tournament becomes the selection, and the whole list replaces
        /// allAvailableTournaments. An empty list clears the choices but keeps the old selection. A
        /// null model changes nothing.
        /// </summary>
        public static void SetAvailableTournament(PlayFabListTournamentsModel model)
        {
            if (model != null)
            {
                if (model.Tournaments.Count > 0)
                {
                    availableTournament = model.Tournaments[0];
                }
                allAvailableTournaments = model.Tournaments;
            }
        }

        /// <summary>
        /// Wraps a single tournament in a one-element list, so it becomes both the selection and
        /// the only stored entry.
        /// </summary>
        public static void SetAvailableTournament(AvailableTournamentModel model)
        {
            SetAvailableTournament(new PlayFabListTournamentsModel { Tournaments = new List<AvailableTournamentModel> { model } });
        }

        /// <summary>
        /// Runs when any stored tournament has under one second left. It then selects the first
        /// tournament still running, and keeps the current selection if none is running.
        /// </summary>
        public static void CheckActualTournament()
        {
            if (IsNeedLoadActualTournament())
            {
                availableTournament = allAvailableTournaments.Find(tournament => AvailableTournamentTimeLeft(tournament) > 0) ?? availableTournament;
            }
        }

        /// <summary>
        /// Calls back synchronously with a copy of the enemy list, so the caller can change it
        /// without affecting the stored one.
        /// </summary>
        public static void GetCurrentTournamentEnemy(Action<List<TournamentUserProfile>> onLoaded)
        {
            onLoaded(new List<TournamentUserProfile>(enemyTournamentUserProfiles));
        }

        /// <summary>
        /// Replaces the stored enemies with the given ones, in order. Null leaves the previous list
        /// untouched.
        /// </summary>
        public static void SetEnemyTournamentUser(List<TournamentUserProfile> accountModels)
        {
            if (accountModels != null)
            {
                enemyTournamentUserProfiles.Clear();
                foreach (var model in accountModels)
                {
                    enemyTournamentUserProfiles.Add(model);
                }
            }
        }

        /// <summary>
        /// Returns the stored list object itself, not a copy.
        /// </summary>
        public static List<AvailableTournamentModel> GetAllAvailableTournamentModels()
        {
            return allAvailableTournaments;
        }

        private const int MainStoryId = 63;



        /// <summary>
        /// Adds tournament energy, which is stored as the BattlePass currency. Non-positive amounts
        /// are rejected with false. Normally the result is capped at MaxBattlePass: 8 + 5 gives 10,
        /// and a balance already above 10 is set back to 10. With ignoreLimit the amount is added
        /// with no cap.
        /// </summary>
        public static bool AddTournamentEnergyUser(int amount, bool ignoreLimit = false)
        {
            if (amount <= 0)
            {
                return false;
            }

            if (ignoreLimit)
            {
                GetCurrentAccount().AddAmountCurrency(Currency.BattlePass, amount);
            }
            else
            {
                var energy = Math.Min(GetCurrentAccount().GetCurrency(Currency.BattlePass) + amount, MaxBattlePass);
                GetCurrentAccount().SetAmountCurrency(Currency.BattlePass, energy);
            }

            return true;
        }

        /// <summary>
        /// Spends energy, setting the balance to 0 when it is smaller than the amount. If the
        /// balance was full, LastUpdateEnergy is first set to now. The recovery timer therefore
        /// counts from the moment energy drops below the cap. Below the cap, the running timer is
        /// kept.
        /// </summary>
        public static void RemoveTournamentEnergyUser(int amount = 1)
        {
            if (GetCurrentAccount().GetCurrency(Currency.BattlePass) == MaxBattlePass)
            {
                GetCurrentAccount().LastUpdateEnergy = ServerTime;
            }

            if (GetCurrentAccount().GetCurrency(Currency.BattlePass) < amount)
            {
                GetCurrentAccount().SetAmountCurrency(Currency.BattlePass, 0);
            }
            else
            {
                GetCurrentAccount().RemoveCurrency(Currency.BattlePass, amount);
            }
        }

        /// <summary>
        /// Picks up to count distinct bonuses at random from the current tournament's bonus list.
        /// count is cut to the number of distinct ids in that list, which lets the loop finish:
        /// with 2 distinct ids and count 3, exactly 2 are returned. An empty list returns an empty
        /// result without drawing.
        /// </summary>
        public static List<TournamentBonusProfile> GenerateTournamentBonus(int count = 3)
        {
            var tournamentBonusList = new List<TournamentBonusProfile>();
            count = Math.Min(count, GetProfileTournament().TournamentSettingsModel.TournamentBonusesProfiles.Select(bonus => bonus.Id).Distinct().Count());

            while (tournamentBonusList.Count < count)
            {
                var tournamentBonusProfile = GenerateRandomTournamentBonus();

                // A draw whose id is already in the result is discarded, and the loop draws again.
                if (!tournamentBonusList.Exists(bonus => bonus.Id == tournamentBonusProfile.Id))
                {
                    tournamentBonusList.Add(tournamentBonusProfile);
                }
            }

            return tournamentBonusList;
        }

        /// <summary>
        /// Returns one entry of the bonus list chosen uniformly, or null when the list is empty.
        /// Random.Range with int bounds excludes the upper bound, so the index stays inside the
        /// list. Each GetProfileTournament call here makes a separate profile copy.
        /// </summary>
        private static TournamentBonusProfile GenerateRandomTournamentBonus()
        {
            if (GetProfileTournament().TournamentSettingsModel.TournamentBonusesProfiles.Count > 0)
            {
                int randomIndex = Random.Range(0, GetProfileTournament().TournamentSettingsModel.TournamentBonusesProfiles.Count);
                return GetProfileTournament().TournamentSettingsModel.TournamentBonusesProfiles[randomIndex];
            }

            return null;
        }

        /// <summary>
        /// Returns the seconds until the next energy unit. The result is 0 when the account is not
        /// cached or energy is at or above MaxBattlePass. Without a booster, the wait is 30 minutes
        /// minus the time since LastUpdateEnergy: 12 minutes elapsed gives 18 * 60 = 1080.
        /// </summary>
        public static double TimeLeftTournamentEnergy()
        {
            if (currentAccountModel == null)
            {
                return 0;
            }

            if (MaxBattlePass <= GetCurrentAccount().GetCurrency(Currency.BattlePass))
            {
                return 0;
            }

            // Only the first EnergyTournamentRestore booster in the account's list is considered.
            BoosterProperty energyBooster = null;
            if (GetBoosterProperty(BoosterType.EnergyTournamentRestore).Count > 0)
            {
                energyBooster = GetBoosterProperty(BoosterType.EnergyTournamentRestore)[0];
            }

            double elapsedTimeTotalMinutes = EnergyRecoveryTimeMinutes - (ServerTime - GetCurrentAccount().LastUpdateEnergy).TotalMinutes;
            // With a booster, minutes since LastUpdateEnergy that fall inside the booster count
            // twice. Example: the booster ended 5 minutes after LastUpdateEnergy and now is 10
            // minutes after it, so 5 * 2 + 5 = 15 minutes count and 15 remain. If the booster is
            // still running at 10 minutes, 20 count and 10 remain.
            if (energyBooster != null)
            {
                var gettedTime = 0d;
                if (ServerTime > energyBooster.EndDateTime())
                {
                    gettedTime = (energyBooster.EndDateTime() - GetCurrentAccount().LastUpdateEnergy).TotalMinutes;
                    elapsedTimeTotalMinutes = gettedTime * 2 + (ServerTime - energyBooster.EndDateTime()).TotalMinutes;
                }
                else
                {
                    gettedTime = (ServerTime - GetCurrentAccount().LastUpdateEnergy).TotalMinutes;
                    elapsedTimeTotalMinutes = gettedTime * 2;
                }

                // Turns the counted minutes back into minutes still to wait, matching the
                // no-booster formula above.
                elapsedTimeTotalMinutes = EnergyRecoveryTimeMinutes - elapsedTimeTotalMinutes;
            }

             // A negative wait means at least one unit is already due. The method returns 0, and
             // CheckTimers then grants the units.
             if (elapsedTimeTotalMinutes > 0)
            {
                return elapsedTimeTotalMinutes * 60;
            }

            return 0;
        }

        public static bool IsTournamentAvailable()
        {
            return IsDataLoaded && AvailableTournamentTimeLeft() > 0;
        }
        /// <summary>
        /// Same as the parameterless form, but for any tournament from the list.
        /// </summary>
        public static bool IsTournamentAvailable(AvailableTournamentModel availableTournamentModel)
        {
            return IsDataLoaded && AvailableTournamentTimeLeft(availableTournamentModel) > 0;
        }

        public static double NextTournamentWillStartIn()
        {
            return NextTournamentWillStartIn(availableTournament);
        }
        /// <summary>
        /// Returns the seconds until the given tournament starts. It gives 0 once the tournament
        /// has started, or before data is loaded.
        /// </summary>
        public static double NextTournamentWillStartIn(AvailableTournamentModel availableTournamentModel)
        {
            if (!IsDataLoaded)
            {
                return 0;
            }

            var result = availableTournamentModel.StartDateTime - ServerTime;
            if (result.TotalSeconds > 0)
            {
                return result.TotalSeconds;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// True when data is loaded and any stored tournament has less than one second left. The
        /// time-left method also returns 0 for tournaments that have not started, so a future
        /// tournament in the list makes this true as well. An empty list gives false.
        /// </summary>
        public static bool IsNeedLoadActualTournament()
        {
            foreach (var tournament in allAvailableTournaments)
            {
                if (IsDataLoaded && AvailableTournamentTimeLeft(tournament) < 1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the current arena has less than one second left. This includes an arena that
        /// has not started, no arena at all, or no time source.
        /// </summary>
        public static bool IsNeedLoadActualArena()
        {
            if (IsDataLoaded && AvailableArenaTimeLeft() < 1)
            {
                return true;
            }

            return false;
        }

        private const int ScrollForTournament = 267;
        public static TournamentProgress GetProgressInCurrentTournament(AccountModel accountModel)
        {
            return GetProgressInCurrentTournament(accountModel, availableTournament);
        }
        
        /// <summary>
        /// Works like the arena version: it finds the entry by TournamentIndex, refreshes the
        /// leaderboard index and tournament id, or appends a new entry when settings exist. A new
        /// entry also starts with the tournament's default character profile. Returns null when no
        /// entry exists and there are no settings; nothing is saved here.
        /// </summary>
        public static TournamentProgress GetProgressInCurrentTournament(AccountModel accountModel, AvailableTournamentModel tournamentModel)
        {
            var tournamentProgress = accountModel.TournamentProgresses.Find(progress => progress.IndexTournament == tournamentModel.TournamentIndex);
            if (tournamentProgress == null && tournamentModel.TournamentSettingsProfile != null)
            {
                tournamentProgress = new TournamentProgress();
                tournamentProgress.IndexTournament = tournamentModel.TournamentIndex;
                tournamentProgress.CharacterProfile = tournamentModel.TournamentSettingsProfile.TournamentSettingsModel.DefaultTournamentCharacterProfile;
                tournamentProgress.LeaderBoardIndex = tournamentModel.LeaderBoardIndex;
                tournamentProgress.TournamentId = tournamentModel.TournamentSettingsProfile.Id;
                accountModel.TournamentProgresses.Add(tournamentProgress);
            }
            else if (tournamentProgress != null && tournamentModel.TournamentSettingsProfile != null)
            {
                tournamentProgress.LeaderBoardIndex = tournamentModel.LeaderBoardIndex;
                tournamentProgress.TournamentId = tournamentModel.TournamentSettingsProfile.Id;
            }

            return tournamentProgress;
        }
        
        /// <summary>
        /// Periodic upkeep. Once the next unit is due, it grants the energy earned since
        /// LastUpdateEnergy, then removes expired boosters. It does nothing while the account is
        /// not cached.
        /// </summary>
        public static void CheckTimers()
        {
            if (currentAccountModel == null)
            {
                return;
            }
            if (TimeLeftTournamentEnergy() < 1 && GetCurrentAccount().GetCurrency(Currency.BattlePass) < MaxBattlePass)
            {
                BoosterProperty energyBooster = null;
                if (GetBoosterProperty(BoosterType.EnergyTournamentRestore).Count > 0)
                {
                    energyBooster = GetBoosterProperty(BoosterType.EnergyTournamentRestore)[0];
                }

                // The extra minute matters when TimeLeftTournamentEnergy reports under a second
                // left while fewer than 30 whole minutes have passed. Example: 29.99 minutes would
                // grant 0 units, but 30.99 grants 1.
                double elapsedTimeTotalMinutes = (ServerTime - GetCurrentAccount().LastUpdateEnergy).TotalMinutes + 1;
                // The booster case repeats the doubled-minute arithmetic of
                // TimeLeftTournamentEnergy and adds no extra minute.
                if (energyBooster != null)
                {
                    var gettedTime = 0d;
                    if (ServerTime > energyBooster.EndDateTime())
                    {
                        gettedTime = (energyBooster.EndDateTime() - GetCurrentAccount().LastUpdateEnergy).TotalMinutes;
                        elapsedTimeTotalMinutes = gettedTime * 2 + (ServerTime - energyBooster.EndDateTime()).TotalMinutes;
                    }
                    else
                    {
                        gettedTime = (ServerTime - GetCurrentAccount().LastUpdateEnergy).TotalMinutes;
                        elapsedTimeTotalMinutes = gettedTime * 2;
                    }
                }

                // The cast applies to the minutes before the division, so whole units are granted:
                // 66 minutes gives 66 / 30 = 2. The result is capped at MaxBattlePass. An amount
                // of 0 is rejected and changes nothing.
                AddTournamentEnergyUser((int)elapsedTimeTotalMinutes / EnergyRecoveryTimeMinutes, false);

                // While still below the cap, LastUpdateEnergy moves back by the leftover minutes,
                // so partial progress carries into the next unit. Example: 66 minutes leaves 6, so
                // the timer restarts 6 minutes in. At the cap the timestamp is left alone, and
                // RemoveTournamentEnergyUser resets it when energy is next spent.
                if (GetCurrentAccount().GetCurrency(Currency.BattlePass) < MaxBattlePass)
                {
                    GetCurrentAccount().LastUpdateEnergy = ServerTime.AddMinutes(-(elapsedTimeTotalMinutes % EnergyRecoveryTimeMinutes));
                }

                SaveProgress();
            }
            // Runs on every call with a cached account, not only when energy was granted.
            RemoveExpiredBooster();
        }

        /// <summary>
        /// Once story progress reaches the total number of story fights and the ScrollForTournament
        /// item is not owned, adds that item to purchased items. The account is not saved here.
        /// </summary>
        public static void CheckRequiredItemTournament()
        {
            if (GetCurrentAccount().StoryProgress >= GetMainStory().StoryModel.GetAllStoryFight().Count && !IsPurchasingItem(ScrollForTournament))
            {
                AddItemProfile(EntityProfilesDb.GetProfile(ScrollForTournament) as ItemProfileBase);
            }
        }
        
        /// <summary>
        /// Raises OnChangeData before writing, so listeners see the in-memory state that is about
        /// to be saved. Each file is written only when its model exists. The account branch runs
        /// only with a cached account, so this never creates a default account.
        /// </summary>
        public static void SaveProgress()
        {
            OnChangeData?.Invoke();
            if(currentUser != null)
            {
                SaveTournamentUserModel(currentUser.TournamentUserModel);
            }

            if (currentAccountModel != null)
            {
                SaveAccountModel(GetCurrentAccount());
            }
        }

        /// <summary>
        /// Accepts the compressed form that GetAccountSave produces. It replaces the cached account
        /// with the parsed one and writes it to the account file. Null or empty input, or a wrapper
        /// without data, leaves the account unchanged.
        /// </summary>
        public static void SetAccountModel(string json)
        {
            var accountJson = DecompressString(json);
            if (!string.IsNullOrEmpty(accountJson))
            {
                var acc = JsonUtility.FromJson<AccountModel>(accountJson);
                currentAccountModel = acc;
                SaveAccountModel(currentAccountModel);
            }
        }

        private static void CheckDataInOldSystem()
        {
        }

        /// <summary>
        /// Compressed JSON of the current tournament's progress entry; loads the account if needed.
        /// </summary>
        public static string GetStringSave()
        {
            return CompressString(JsonUtility.ToJson(GetCurrentTournamentUser()));
        }

        /// <summary>
        /// Compressed JSON of the whole account, in the same format as the account file, which
        /// SetAccountModel accepts back.
        /// </summary>
        public static string GetAccountSave()
        {
            return CompressString(JsonUtility.ToJson(GetCurrentAccount()));
        }
        
        /// <summary>
        /// Parses the decompressed text as a TournamentUserModel. Only its CurrencyTournament is
        /// kept, credited to the MedalRed currency before saving; no other field is used. Empty
        /// input does nothing.
        /// </summary>
        public static void LoadString(string json)
        {
            var userJson = DecompressString(json);
            if (!string.IsNullOrEmpty(userJson))
            {
                var tournamentUserModel = JsonUtility.FromJson<TournamentUserModel>(userJson);
                GetCurrentAccount().AddAmountCurrency(Currency.MedalRed, tournamentUserModel.CurrencyTournament);
                SaveProgress();
            }
        }
        
        /// <summary>
        /// Reads the tournament user save file; returns null when the file is missing or decodes to
        /// nothing.
        /// </summary>
        public static TournamentUserModel LoadTournamentUserModel()
        {
            var userJson = DecompressString(LoadLocalUserFile());
            return !string.IsNullOrEmpty(userJson) ? JsonUtility.FromJson<TournamentUserModel>(userJson) : null;
        }

        /// <summary>
        /// Overwrites the user save file with the compressed JSON of the given model.
        /// </summary>
        public static void SaveTournamentUserModel(TournamentUserModel tournamentUser)
        {
            SaveLocalUserFile(CompressString(JsonUtility.ToJson(tournamentUser)));
        }

        /// <summary>
        /// Counterpart for the account file, used by GetCurrentAccount; returns null when the file
        /// is missing or decodes to nothing.
        /// </summary>
        public static AccountModel LoadAccountModel()
        {
            var accountModelJson = DecompressString(LoadLocalAccountFile());
            return !string.IsNullOrEmpty(accountModelJson) ? JsonUtility.FromJson<AccountModel>(accountModelJson) : null;
        }

        /// <summary>
        /// Overwrites the account file with the compressed JSON of the given model.
        /// </summary>
        public static void SaveAccountModel(AccountModel accountModel)
        {
            SaveLocalAccountFile(CompressString(JsonUtility.ToJson(accountModel)));
        }

        /// <summary>
        /// Deletes the save files on disk only. The cached account in memory stays as it is, so a
        /// later SaveProgress writes it back.
        /// </summary>
        public static void RemoveSave()
        {
            RemoveLocalUserDataFile();
            RemoveLocalAccountDataFile();
        }
        
        /// <summary>
        /// Increments CountTakeBonusPack on the current tournament's progress entry and saves at
        /// once.
        /// </summary>
        public static void AddBonus()
        {
            GetCurrentTournamentUser().CountTakeBonusPack++;
            SaveProgress();
        }
        
        /// <summary>
        /// Raises story progress to an older saved value but never lowers it: an account at 5 with
        /// old value 3 stays at 5, and old value 8 gives 8. Nothing is saved here.
        /// </summary>
        public static void SetStoryOldGameData(int oldProgress)
        {
            if (oldProgress > GetCurrentAccount().StoryProgress)
            {
                GetCurrentAccount().StoryProgress = oldProgress;
            }
        }
    
        /// <summary>
        /// Same raise-only rule, applied to AfterStoryProgress.
        /// </summary>
        public static void SetAfterStoryOldGameData(int oldProgress)
        {
            if (oldProgress > GetCurrentAccount().AfterStoryProgress)
            {
                GetCurrentAccount().AfterStoryProgress = oldProgress;
            }
        }
        
        /// <summary>
        /// Scans all currency profiles and returns the first whose type matches, or null.
        /// </summary>
        public static CurrencyProfile GetCurrencyProfile(Currency currency)
        {
            var currencyProfiles = EntityProfilesDb.GetProfiles<CurrencyProfile>();
            foreach (var currencyProfile in currencyProfiles)
            {
                if (currencyProfile.CurrencyModel.CurrencyType == currency)
                {
                    return currencyProfile;
                }
            }

            return null;
        }
        public static bool IsEnoughCurrency(Currency currency, int amount)
        {
            return GetCurrentAccount().IsEnoughCurrency(currency, amount);
        }
        
        public static int GetCurrency(Currency currency)
        {
            return GetCurrentAccount().GetCurrency(currency);
        }

        /// <summary>
        /// Updates the account first. Then, for Gold with a positive amount, it notifies ChangeGold
        /// with the new total. The other listed currencies raise nothing. An unlisted value throws
        /// after the account has already changed.
        /// </summary>
        public static void AddCurrency(Currency currency, int amount)
        {
            GetCurrentAccount().AddAmountCurrency(currency, amount);

            switch (currency)
            {
                case Currency.Gold:
                {
                    if (amount > 0 && ChangeGold != null)
                    {
                        ChangeGold(GetCurrency(currency));
                    }
                }
                    break;
                case Currency.MedalRed:
                    break;
                case Currency.MedalBlue:
                    break;
                case Currency.InApp:
                    break;
                case Currency.AdsToken:
                    break;
                case Currency.BattlePass:
                    break;
                case Currency.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(currency), currency, null);
            }
        }
        
        /// <summary>
        /// Same notification rules as AddCurrency; ChangeGold receives the balance after the
        /// removal.
        /// </summary>
        public static void RemoveCurrency(Currency currency, int amount)
        {
            GetCurrentAccount().RemoveCurrency(currency, amount);
            
            switch (currency)
            {
                case Currency.Gold:
                {
                    if (amount > 0 && ChangeGold != null)
                    {
                        ChangeGold(GetCurrency(currency));
                    }
                }
                    break;
                case Currency.MedalRed:
                    break;
                case Currency.MedalBlue:
                    break;
                case Currency.InApp:
                    break;
                case Currency.AdsToken:
                    break;
                case Currency.BattlePass:
                    break;
                case Currency.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(currency), currency, null);
            }
        }
        
        /// <summary>
        /// Save encoding used for both files. The text becomes UTF-8 bytes, is compressed with
        /// CLZF2, is Base64-encoded, and is stored as the JsonData field of a CompressJson object
        /// serialized with JsonUtility.
        /// </summary>
        public static string CompressString(string source)
        {
            var arr = Encoding.UTF8.GetBytes(source);
            var compressArray = CLZF2.Compress(arr);
            return JsonUtility.ToJson(new CompressData.CompressJson { JsonData = Convert.ToBase64String(compressArray) });
        }

        /// <summary>
        /// Reverses CompressString. Null or empty input, and a wrapper whose JsonData is null, both
        /// give an empty string, which the load methods treat as no save.
        /// </summary>
        public static string DecompressString(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return string.Empty;
            }

            var sourceArray = JsonUtility.FromJson<CompressData.CompressJson>(source).JsonData;
            
            if (sourceArray == null)
            {
                return string.Empty;
            }

            var compressArray = Convert.FromBase64String(sourceArray);
            var array = CLZF2.Decompress(compressArray);
            var text = Encoding.UTF8.GetString(array);
            return text;
        }
        
        /// <summary>
        /// The file helpers overwrite the whole file on save. On load they return an empty string
        /// when the file is missing, which DecompressString passes through as empty.
        /// </summary>
        private static void SaveLocalUserFile(string text)
        {
            System.IO.File.WriteAllText(pathFileSaves, text);
        }

        private static string LoadLocalUserFile()
        {
            return System.IO.File.Exists(pathFileSaves) ? System.IO.File.ReadAllText(pathFileSaves) : string.Empty;
        }

        private static void RemoveLocalUserDataFile()
        {
            if (System.IO.File.Exists(pathFileSaves))
            {
                System.IO.File.Delete(pathFileSaves);
            }
        }

        private static void SaveLocalAccountFile(string text)
        {
            System.IO.File.WriteAllText(pathFileSavesAccount, text);
        }

        private static string LoadLocalAccountFile()
        {
            return System.IO.File.Exists(pathFileSavesAccount) ? System.IO.File.ReadAllText(pathFileSavesAccount) : string.Empty;
        }

        private static void RemoveLocalAccountDataFile()
        {
            if (System.IO.File.Exists(pathFileSaves))
            {
                System.IO.File.Delete(pathFileSaves);
            }
            if (System.IO.File.Exists(pathFileSavesAccount))
            {
                System.IO.File.Delete(pathFileSavesAccount);
            }
        }
     
        /// <summary>
        /// Returns a new list of every reskin shop profile in the database.
        /// </summary>
        public static List<ReskinShopProfile> GetAllReskinShopProfiles()
        {
            return EntityProfilesDb.GetProfiles<ReskinShopProfile>().ToList();
        }

        /// <summary>
        /// Returns a new list of the reskin shop profiles whose type matches.
        /// </summary>
        public static List<ReskinShopProfile> GetReskinShopProfiles(ReskinType reskinType)
        {
            return EntityProfilesDb.GetProfiles<ReskinShopProfile>().Where(reskinShopProfile => reskinShopProfile.ReskinShopModel.ReskinType == reskinType).ToList();
        }

        /// <summary>
        /// The reskin methods do nothing, or return null, 0 or white, while the account is not
        /// cached. They never trigger a load from disk.
        /// </summary>
        public static void AddAvailableReskin(int reskinShopProfileId, bool isPermanent)
        {
            if (currentAccountModel == null)
            {
                return;
            }
            GetCurrentAccount().AddAvailableReskin(reskinShopProfileId, isPermanent);
        }

        public static void RemoveAvailableReskin(int reskinShopProfileId)
        {
            if (currentAccountModel == null)
            {
                return;
            }
            GetCurrentAccount().RemoveAvailableReskin(reskinShopProfileId);
        }

        public static AvailableReskinProperty GetAvailableReskin(int reskinShopProfileId)
        {
            if (currentAccountModel == null)
            {
                return null;
            }
            return GetCurrentAccount().GetAvailableReskin(reskinShopProfileId);
        }
        
        public static List<AvailableReskinProperty> GetAllAvailableReskinProperties()
        {
            if (currentAccountModel == null)
            {
                return null;
            }
            return GetCurrentAccount().AvailableReskinProperties;
        }
        
        /// <summary>
        /// Shield pattern taken from this shield's ShieldPattern reskin entry.
        /// </summary>
        public static ReskinPatternProperty GetReskinShieldPattern(int shieldId)
        {
            if (currentAccountModel == null)
            {
                return null;
            }
            return GetReskinShield(shieldId).PatternProperty;
        }
        
        public static AccountReskinModel GetReskinShield(int shieldId)
        {
            if (currentAccountModel == null)
            {
                return null;
            }

            return GetCurrentAccount().GetReskinModel(ReskinType.ShieldPattern, shieldId);
        }

        /// <summary>
        /// Cloth color value stored in the account's ClothColor reskin entry for this cloth.
        /// </summary>
        public static float GetReskinColor(int clothId)
        {
            if (currentAccountModel == null)
            {
                return 0;
            }
            return GetReskinCloth(currentAccountModel, clothId).ClothColor;
        }
        
        /// <summary>
        /// Works on any account passed in, not only the cached one; returns null for a null
        /// account.
        /// </summary>
        public static  AccountReskinModel GetReskinCloth(AccountModel accountModel, int clothId)
        {
            if (accountModel == null)
            {
                return null;
            }
            return accountModel.GetReskinModel(ReskinType.ClothColor, clothId);
        }
        
        public static Color GetReskinCharacterColor()
        {
            if (currentAccountModel == null)
            {
                return Color.white;
            }
            return GetReskinCharacter().CharacterColor;
        }
        
        /// <summary>
        /// The character color entry is looked up with type CharacterColor and id -1.
        /// </summary>
        public static  AccountReskinModel GetReskinCharacter()
        {
            if (currentAccountModel == null)
            {
                return null;
            }
            return GetCurrentAccount().GetReskinModel(ReskinType.CharacterColor, -1);
        }

        /// <summary>
        /// Hands the entry to the account model's AddReskinModel; nothing is saved here.
        /// </summary>
        public static void SetReskinCharacter(AccountReskinModel accountReskinModel)
        {
             if (currentAccountModel == null)
             {
                 return;
             }

             GetCurrentAccount().AddReskinModel(accountReskinModel);
        }
        
        /// <summary>
        /// Returns the first quest entry whose IdAchievement equals id, or null when none matches.
        /// Entries with null or empty ids are skipped.
        /// </summary>
        public static QuestProgressProperty GetQuestProgress(string id)
        {
            return GetCurrentAccount().QuestProgressProperties.Find(property =>
            {
                if (string.IsNullOrEmpty(property.IdAchievement))
                {
                    return false;
                }
                return property.IdAchievement.Equals(id);
            });
        }
        
        /// <summary>
        /// Null input is ignored. An existing entry with the same id takes the new values through
        /// SetNewProgress. Otherwise the given object itself is appended, so later changes to it
        /// show in the account. Nothing is saved here.
        /// </summary>
        public static void SetQuestProgress(string id, QuestProgressProperty questProgressProperty)
        {
            if (questProgressProperty == null)
            {
                return;
            }
            var oldProgress = GetCurrentAccount().QuestProgressProperties.Find(property =>
            {
                if (string.IsNullOrEmpty(property.IdAchievement))
                {
                    return false;
                }
                return property.IdAchievement.Equals(id);
            });
            
            if (oldProgress != null)
            {
                oldProgress.SetNewProgress(questProgressProperty);
            }
            else
            {
                GetCurrentAccount().QuestProgressProperties.Add(questProgressProperty);
            }
        }
        #region DailyQuest
        /// <summary>
        /// Reward for the current position in the daily quest chain, looked up by
        /// DailyQuestData.ProgressDay.
        /// </summary>
        public static RewardProfile GetCurrentDayRewardProfile()
        {
            return GetDailyQuestSettingProfile().DailyQuestSettingModel.GetDayRewardProfileByProgress(GetCurrentAccount().DailyQuestData.ProgressDay);
        }
        
        public static ConstellationProfile GetCurrentConstellationProfile()
        {
            return GetDailyQuestSettingProfile().DailyQuestSettingModel.GetConstellationProfileByProgress(GetCurrentAccount().DailyQuestData.ProgressDay);
        }
        
        public static DailyQuestDataProperty GetDailyQuestData()
        {
            return GetCurrentAccount().DailyQuestData;
        }

        /// <summary>
        /// Settings profile that all the daily quest lookups below read from.
        /// </summary>
        public static DailyQuestSettingProfile GetDailyQuestSettingProfile()
        {
            return EntityProfilesDb.GetProfile(DailyQuestSettingId) as DailyQuestSettingProfile;
        }
        
        public static int GetConstellationStarsAmount(int constellationIndex)
        {
            return GetDailyQuestSettingProfile().DailyQuestSettingModel.GetConstellationStarsAmount(constellationIndex);
        }
        
        /// <summary>
        /// Picks one daily quest uniformly at random from the settings list, so repeated calls may
        /// return different quests.
        /// </summary>
        public static DailyQuestProfile GetDailyQuestProfile()
        {
            int randomIndex = Random.Range(0, GetDailyQuestSettingProfile().DailyQuestSettingModel.DailyQuestProfiles.Count);
            return GetDailyQuestSettingProfile().DailyQuestSettingModel.DailyQuestProfiles[randomIndex];
        }
        #endregion
        #region Tutorial
        /// <summary>
        /// Returns the tutorial league fight at the index from GetTutorialProgressInLeague, or null
        /// once that index is past the end of the league's fights.
        /// </summary>
        public static StoryFightProfile GetCurrentFightInTutorial()
        {
            if (GetTutorialProgressInLeague() >= GetTutorialLeagueProfile().StoryLeagueModel.StoryFightProfiles.Count)
            {
                return null;
            }
            return GetTutorialLeagueProfile().StoryLeagueModel.StoryFightProfiles[GetTutorialProgressInLeague()];
        }
        
        public static int GetTutorialCountFight()
        {
            return GetTutorialLeagueProfile().StoryLeagueModel.StoryFightProfilesIds.Count;
        }
        
        /// <summary>
        /// Maps the account's count of completed tutorials to a fight index: 1 gives 1, 2 or 3 give
        /// 2, 4 or 5 give 3, and any other count gives 3.
        /// </summary>
        public static int GetTutorialProgressInLeague()
        {
            switch (GetCurrentAccount().GetCountTutorialProgress())
            {
                case 1:
                    return 1;

                case 2:
                case 3:
                    return 2;

                case 4:
                case 5:
                    return 3;
            }

            return 3;
        }
        
        public static StoryLeagueProfile GetTutorialLeagueProfile()
        {
            return GetMainStory().StoryModel.TutorialLeagueProfile;
        }
        
        public static TutorialProfile GetTutorialProfileFirstFight()
        {
            return EntityProfilesDb.GetProfile(FirstFightTutorialId) as TutorialProfile;
        }

        public static bool IsCompletedFirstFightTutorial()
        {
            return IsCompletedTutorial(FirstFightTutorialId);
        }
        
        public static bool IsCompletedTutorial(int profileId)
        {
            return GetCurrentAccount().IsCompletedTutorial(profileId);
        }
        
        /// <summary>
        /// Marks the first-fight tutorial complete on the account; nothing is saved here.
        /// </summary>
        public static void SetCompeletedTutorialFirstFightTutorial()
        {
             SetCompeletedTutorial(FirstFightTutorialId);
        }
        
        /// <summary>
        /// Passes isCompleted through, so the same call can also record false.
        /// </summary>
        public static void SetCompeletedTutorial(int profileId, bool isCompleted = true)
        {
            GetCurrentAccount().SetCompeletedTutorial(profileId, isCompleted);
        }
        #endregion
        #region MainStory
        public static StoryProfile GetMainStory()
        {
            return EntityProfilesDb.GetProfile(MainStoryId) as StoryProfile;
        }
        
        /// <summary>
        /// Returns 0 until data is loaded, instead of loading the account early.
        /// </summary>
        public static int GetCurrentProgressStory()
        {
            if (IsDataLoaded)
            {
                return GetCurrentAccount().StoryProgress;
            }
            return 0;
        }
        
        public static int GetCurrentLeagueIndex()
        {
            return GetLeagueIndexByProgress(GetCurrentAccount().StoryProgress);
        }
        
        /// <summary>
        /// Every league lookup below reads the StoryModel of the MainStoryId profile.
        /// </summary>
        public static int GetLeagueIndexByProgress(int progress)
        {
            return GetMainStory().StoryModel.GetLeagueIndexByProgress(progress);
        }

        public static StoryLeagueProfile GetCurrentLeague()
        {
            return GetLeagueByProgress(GetCurrentAccount().StoryProgress);
        }

        public static StoryLeagueProfile GetPrevLeague()
        {
            return GetPrevLeagueByProgress(GetCurrentAccount().StoryProgress);
        }
        
        public static StoryLeagueProfile GetPrevLeagueByProgress(int progress)
        {
            return GetMainStory().StoryModel.GetPrevLeagueProfileByProgress(progress);
        }
        
        public static StoryLeagueProfile GetLeagueByProgress(int progress)
        {
            return GetMainStory().StoryModel.GetLeagueProfileByProgress(progress);
        }

        public static Color GetColorCurrentLeague()
        {
            return GetMainStory().StoryModel.GetColorByIndex(GetCurrentLeagueIndex(), 3);
        }
        
        /// <summary>
        /// The previous league's color is read at the current index minus one, so at league 0 the
        /// model receives -1.
        /// </summary>
        public static Color GetColorPrevLeague()
        {
            return GetMainStory().StoryModel.GetColorByIndex(GetCurrentLeagueIndex() - 1, 3);
        }
        
        public static int GetCurrentLeagueProgress()
        {
            return GetLeagueProgressByProgress(GetCurrentAccount().StoryProgress);
        }
        
        public static int GetLeagueProgressByProgress(int progress)
        {
            return GetMainStory().StoryModel.GetLeagueProgress(progress);
        }
        
        /// <summary>
        /// Returns the number of fights in the current league. When progress is past every league
        /// and the lookup returns null, it returns CountFightAfterStoryLeague instead.
        /// </summary>
        public static int GetCurrentLeagueCountFight()
        {
            if (GetMainStory().StoryModel.GetLeagueProfileByProgress(GetCurrentAccount().StoryProgress) == null)
            {
                return GetMainStory().StoryModel.CountFightAfterStoryLeague;
            }
            return GetMainStory().StoryModel.GetLeagueProfileByProgress(GetCurrentAccount().StoryProgress).StoryLeagueModel.StoryFightProfilesIds.Count;
        }
        #endregion
        #region Booster
        /// <summary>
        /// Reads ServerTime, so it runs only after data is loaded. It saves only when the account
        /// reports that something was removed.
        /// </summary>
        public static void RemoveExpiredBooster()
        {
            if (IsDataLoaded && GetCurrentAccount().RemoveExpiredBooster(ServerTime))
            {
                SaveProgress();
            }
        }
        
        /// <summary>
        /// Null profiles and calls made before data is loaded are ignored. The booster's start time
        /// comes from ServerTime. Nothing is saved here.
        /// </summary>
        public static void AddBooster(BoosterProfile boosterProfile, RewardSource boosterSourceType)
        {
            if (boosterProfile != null && IsDataLoaded)
            {
                GetCurrentAccount().AddBooster(boosterProfile, boosterSourceType, ServerTime);
            }
        }

        /// <summary>
        /// Each call goes to the account, which is loaded if needed. The energy timers use only the
        /// first entry of this list.
        /// </summary>
        public static List<BoosterProperty> GetBoosterProperty(BoosterType boosterType)
        {
            return GetCurrentAccount().GetBoosterProperty(boosterType);
        }
        
        public static BoosterProperty GetFirstBoosterPropertyById(int profileId)
        {
            return GetCurrentAccount().GetFirstBoosterPropertyById(profileId);
        }
        
        public static BoosterProperty GetFirstBoosterPropertyInReward(RewardProfile rewardProfile)
        {
            return GetCurrentAccount().GetFirstBoosterPropertyInReward(rewardProfile);
        }
        #endregion

        #region Item
        /// <summary>
        /// Builds a playable character copy from the account's selected character property.
        /// </summary>
        public static CharacterProfile GetMainCharacterProfile()
        {
            return CreateCharacterProfile(GetCurrentAccount().GetSelectedCharacterProperty(), GetCurrentAccount());
        }
        
        public static WeaponProfileBase GetFirstPurchasingWeapon(EquipmentSlots equipmentSlots)
        {
            return GetCurrentAccount().GetFirstPurchasingWeapon(equipmentSlots);
        }
        
        public static List<PurchasedItemProperty> GetAllPurchasedItemProperties()
        {
            return GetCurrentAccount().PurchasedItems;
        }

        public static bool IsPurchasingItem(int profileId)
        {
            return GetCurrentAccount().IsPurchasingItem(profileId);
        }
        
        public static bool IsPurchasingItem(ItemProfileBase profileBase)
        {
            return GetCurrentAccount().IsPurchasingItem(profileBase);
        }
        
        public static bool IsEquipItem(ItemProfileBase profileBase)
        {
            return GetCurrentAccount().IsEquipItem(profileBase);
        }
        
        /// <summary>
        /// Starts from a copy of the base character profile and applies equipped items in list
        /// order, so later items win. A one-handed weapon clears the two-handed slot, a two-handed
        /// weapon clears the shield and one-handed slots, and a shield clears the two-handed slot.
        /// Example: [two-handed A, shield B] ends with ShieldId B, TwoHandWeaponId -1, and
        /// OneHandWeaponId -1 as set by A.
        /// </summary>
        public static CharacterProfile CreateCharacterProfile(CharacterProperty property, AccountModel accountModel)
        {
            var characterProfile = UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfile(property.BaseId) as CharacterProfile);

            foreach (var itemProfile in property.EquipItemProfiles)
            {
                switch (itemProfile.Item.ItemCategories.Categories)
                {
                    case ItemCategories.Weapon:
                        // Weapon items are cast to WeaponProfileBase; a wielding type outside the
                        // three handled ones throws.
                        switch ((itemProfile as WeaponProfileBase).Weapon.WieldingType)
                        {
                            case WieldingTypes.OneHanded:
                                characterProfile.CharacterModel.OneHandWeaponId = itemProfile.Id;
                                characterProfile.CharacterModel.TwoHandWeaponId = -1;
                                break;
                            case WieldingTypes.TwoHanded:
                                characterProfile.CharacterModel.TwoHandWeaponId = itemProfile.Id;
                                characterProfile.CharacterModel.ShieldId = -1;
                                characterProfile.CharacterModel.OneHandWeaponId = -1;
                                break;
                            case WieldingTypes.Shield:
                                characterProfile.CharacterModel.ShieldId = itemProfile.Id;
                                characterProfile.CharacterModel.TwoHandWeaponId = -1;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        break;
                    case ItemCategories.Cloth:
                        characterProfile.CharacterModel.ClothesProfileId = itemProfile.Id;
                        break;
                    case ItemCategories.Booster:
                        break;
                    case ItemCategories.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // Strength, Health and Endurance entries are written into the character model. Defense
            // and None leave it unchanged, and an unlisted stat type throws.
            foreach (var statProperty in property.StatCharacterProperties)
            {
                switch (statProperty.StatType)
                {
                    case StatType.Strength:
                        characterProfile.CharacterModel.Strength = Math.Max(statProperty.StatValue, MaxBattlePass);
                        break;
                    case StatType.Health:
                        characterProfile.CharacterModel.Health = Math.Max(statProperty.StatValue, MaxBattlePass);
                        break;
                    case StatType.Defense:
                        break;
                    case StatType.Endurance:
                        characterProfile.CharacterModel.Endurance = Math.Max(statProperty.StatValue, MaxBattlePass);
                        break;
                    case StatType.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return characterProfile;
        }
        
        public static List<ItemProfileBase> GetAllItems()
        {
            return EntityProfilesDb.GetProfiles<ItemProfileBase>().ToList();
        }

        /// <summary>
        /// Returns the first item profile, in database order, whose equipment slot matches, or
        /// null.
        /// </summary>
        public static ItemProfileBase GetFirstItemByType(EquipmentSlots equipmentSlots)
        {
            foreach (var items in EntityProfilesDb.GetProfiles<ItemProfileBase>().ToList())
            {
                if (items.Item.ItemCategories.EquipmentSlots == equipmentSlots)
                {
                    return items;
                }
            }
            return null;
        }

        /// <summary>
        /// Asks the RPG spawner for a weapon or cloth armor object. Null input, boosters and None
        /// give null; any other category throws.
        /// </summary>
        public static RPGGameObject CreateRpgGameObject(ItemProfileBase profileBase)
        {
            if (profileBase == null)
            {
                return null;
            }

            RPGGameObject rpgGameObject = null;
            switch (profileBase.Item.ItemCategories.Categories)
            {
                case ItemCategories.Weapon:
                    rpgGameObject = AdapterDataToRpg.SpawnerRpgObjectsByDataBase.GetWeapon(profileBase as WeaponProfileBase);
                    break;
                case ItemCategories.Cloth:
                    rpgGameObject = AdapterDataToRpg.SpawnerRpgObjectsByDataBase.GetClothArmor(profileBase as ClothesProfile);
                    break;
                case ItemCategories.Booster:
                    break;
                case ItemCategories.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return rpgGameObject;
        }
        
        /// <summary>
        /// Looks the item up by its legacy id and passes the result to AddPurchasedItem, including
        /// null when nothing matches.
        /// </summary>
        public static void AddItemProfileByOldId(string oldId)
        {
            AddItemProfile(GetProfileByOldId(oldId));
        }

        public static void AddItemProfile(ItemProfileBase profileBase)
        {
            GetCurrentAccount().AddPurchasedItem(profileBase);
        }

        public static int GetStatSelectedCharacter(StatType statType)
        {
            return GetCurrentAccount().GetStatSelectedCharacter(statType);
        }

        /// <summary>
        /// Reads the current value and writes back the sum, so a negative additionValue lowers the
        /// stat.
        /// </summary>
        public static void AddStatSelectedCharacter(StatType statType, int additionValue)
        {
            SetStatSelectedCharacter(statType, GetStatSelectedCharacter(statType) + additionValue);
        }

        public static void SetStatSelectedCharacter(StatType statType, int statValue)
        {
            GetCurrentAccount().SetStatSelectedCharacter(statType, statValue);
        }
        
        public static void SetEquipSelectedCharacter(ItemProfileBase profileBase)
        {
            GetCurrentAccount().SetEquipSelectedCharacter(profileBase);
        }

        public static void SetEquipSelectedCharacterByOldId(string oldId)
        {
            GetCurrentAccount().SetEquipSelectedCharacter(GetProfileByOldId(oldId));
        }

        /// <summary>
        /// Scans the item profiles, comparing each OldIndexItem to oldId, and returns the first
        /// match or null.
        /// </summary>
        public static ItemProfileBase GetProfileByOldId(string oldId)
        {
            var profileBases = EntityProfilesDb.GetProfiles<ItemProfileBase>();
            foreach (var profileBase in profileBases)
            {
                if (profileBase.Item.OldIndexItem.Equals(oldId))
                {
                    return profileBase;
                }
            }

            return null;
        }
        #endregion

        #region Other Methods

        /// <summary>
        /// Formats a duration given in seconds. Over one day it shows days, hours and minutes with
        /// localized unit labels. Over one hour it shows hours and minutes; otherwise mm:ss.
        /// Examples: 90061 gives 1 day, 1 hour, 1 minute; 3725 gives 1 hour, 2 minutes; 125 gives
        /// 02:05. The TimeSpan components are remainders within their unit.
        /// </summary>
        public static string ConvertToString(int seconds)
        {
            TimeSpan t = new TimeSpan(0, 0, seconds);

            if(t.TotalDays > 1)
            {
                return string.Format("{0}{1} {2}{3} {4}{5}", t.Days, XLocalization.Get("Tournament@time@day"), t.Hours, XLocalization.Get("Tournament@time@hour"), t.Minutes, XLocalization.Get("Tournament@time@min"));
            }
            else if (t.TotalHours > 1)
            {
                return string.Format("{0}{1} {2}{3}", t.Hours, XLocalization.Get("Tournament@time@hour"), t.Minutes, XLocalization.Get("Tournament@time@min"));
            }
            else
            {
                return string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
            }
        }
        
        /// <summary>
        /// Starts from the localized "will start soon" text and appends each unit whose total
        /// exceeds its threshold. 90061 seconds appends 1 day, 1 hour and 1 minute. 30 seconds
        /// appends only the under-a-minute label. 0 seconds returns the base text alone.
        /// </summary>
        public static string ConvertNextTournamentTimeToString(int seconds)
        {
            TimeSpan t = new TimeSpan(0, 0, seconds);
            string message = XLocalization.Get("Tournament@willstartsoon");

            if (t.TotalDays > 1)
            {
                message += string.Format(" {0}{1}", t.Days, XLocalization.Get("Tournament@time@day"));
            }

            if (t.TotalHours > 1)
            {
                message += string.Format(" {0}{1}", t.Hours, XLocalization.Get("Tournament@time@hour"));
            }

            if (t.TotalMinutes > 1)
            {
                message += string.Format(" {0}{1}", t.Minutes, XLocalization.Get("Tournament@time@min"));
            }

            if (t.TotalMinutes > 0 && t.TotalMinutes <= 1)
            {
                message += string.Format(" < 1{1}", t.Minutes, XLocalization.Get("Tournament@time@min"));
            }

            return message;
        }
        #endregion
    }
}
