/*
 * Serializable data for tournaments: the list of offered tournaments, one player's progress, bonus
 * card settings and tournament settings. Each type stores profile ids and resolves them lazily
 * through EntityProfilesDb. The result is cached in a non-serialized field, and mutators reset
 * that field to null so the next read rebuilds it. TournamentProgress also reports point gains and
 * newly gained bonus cards through static events, and sends an analytics message for bonuses that
 * define one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using PeldaTia.Framework.Data.Properties;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
	/// <summary>
	/// Container for the tournaments currently offered, one AvailableTournamentModel each.
	/// </summary>
	[Serializable]
	public class PlayFabListTournamentsModel
	{
		[SerializeField]
		private List<AvailableTournamentModel> tournaments = new List<AvailableTournamentModel>();

		public List<AvailableTournamentModel> Tournaments
		{
			get { return tournaments; }
			set { tournaments = value; }
		}
	}
	
	[Serializable]
	public class AvailableTournamentModel
	{
		[SerializeField] 
		private string startDateTime;
		
		[SerializeField]
		private int durationHours;
		
		[SerializeField]
		private int tournamentIndex;
		
		[SerializeField]
		private int leaderBoardIndex;

		/// <summary>
		/// -1 means no tournament; TournamentSettingsProfile stays null for any id of zero or
		/// below.
		/// </summary>
		[SerializeField]
		private int tournamentId = -1;

		private TournamentSettingsProfile tournamentSettingsProfile;
		
		/// <summary>
		/// Stored as an invariant-culture string so the round trip does not depend on the device
		/// locale. An empty or null string reads as DateTime.MinValue.
		/// </summary>
		public DateTime StartDateTime
		{
			get
			{
				return !String.IsNullOrEmpty(startDateTime)
					? DateTime.Parse(startDateTime, CultureInfo.InvariantCulture)
					: DateTime.MinValue;
			}
			set { startDateTime = value.ToString(CultureInfo.InvariantCulture); }
		}

		public int DurationHours
		{
			get { return durationHours; }
			set { durationHours = value; }
		}

		/// <summary>
		/// Object.Instantiate returns a copy of the shared profile asset, so edits through this
		/// instance leave the asset unchanged. The copy is made once and kept for later reads.
		/// </summary>
		public TournamentSettingsProfile TournamentSettingsProfile
		{
			get
			{
				if (tournamentSettingsProfile == null && tournamentId > 0)
				{
					tournamentSettingsProfile = UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfile(tournamentId)as TournamentSettingsProfile);
				}

				return tournamentSettingsProfile;
			}
		}
		
		public int TournamentIndex
		{
			get { return tournamentIndex; }
			set { tournamentIndex = value; }
		}
		
		public int LeaderBoardIndex
		{
			get { return leaderBoardIndex; }
			set { leaderBoardIndex = value; }
		}
	}
	
	/// <summary>
	/// One player's state in one tournament: points, chosen character, active bonus cards and the
	/// last offered bonus pack. The id lists are what gets serialized; the profile lists derived
	/// from them are rebuilt after any change.
	/// </summary>
	[Serializable]
	public class TournamentProgress
	{
		[SerializeField]
		private int currentEnergy;
		
		[SerializeField]
		private int countPoint;
		
		[SerializeField]
		private string lastUpdateEnergy;
		
		[SerializeField]
		private int countTakeBonusPack;
		
		[SerializeField]
		private string displayName;

		[SerializeField]
		private int characterId = -1;

		[SerializeField]
		private List<int> currentBonuses= new List<int>();

		[SerializeField]
		private List<int> lastBonusPackIds= new List<int>();

		[SerializeField]
		private int tournamentId = -1;
		
		[SerializeField]
		private int indexTournament;
		
		[SerializeField]
		private int leaderBoardIndex;

		[SerializeField]
		private int lastActualDuration = -1;

		private CharacterProfile characterProfile;

		private List<TournamentBonusProfile> bonusProfiles;
		
		private List<TournamentBonusProfile> lastBonusPackProfiles;
		
		private TournamentSettingsProfile tournamentSettingsProfile;

		/// <summary>
		/// These events are static, so subscribers hear about every TournamentProgress instance,
		/// not one in particular.
		/// </summary>
		public static event Action<TournamentBonusProfile> TournamentCardGained;         
		public static event Action<int> TournamentPointsGained;         

		public int TournamentId
		{
			get { return tournamentId; }
			set { tournamentId = value; }
		}
		
		public int LastActualDuration
		{
			get { return lastActualDuration; }
			set { lastActualDuration = value; }
		}

		public int IndexTournament
		{
			get { return indexTournament; }
			set { indexTournament = value; }
		}

		/// <summary>
		/// Marked obsolete with the error flag, so any use fails to compile; the backing field is
		/// still serialized.
		/// </summary>
		[Obsolete("use account model -> currency battle pass", true)]
		public int CurrentEnergy
		{
			get { return currentEnergy; }
			set { currentEnergy = value; }
		}

		public int CountPoint
		{
			get { return countPoint; }
			// Raises TournamentPointsGained with the difference before storing the new value.
			// Going from 120 to 150 reports 30, and lowering the value reports a negative amount.
			set
			{
				var gainPoint = value- countPoint;
				TournamentPointsGained?.Invoke(gainPoint);
				countPoint = value;
			}
		}

		public int CountTakeBonusPack
		{
			get { return countTakeBonusPack; }
			set { countTakeBonusPack = value; }
		}

		public CharacterProfile CharacterProfile
		{
			get
			{
				if (characterProfile == null && characterId > 0)
				{
					characterProfile = EntityProfilesDb.GetProfile(characterId)as CharacterProfile;
				}

				return characterProfile;
			}
			// Keeps characterId in step with the profile so the choice survives serialization.
			// Null stores -1, which the getter treats as no character.
			set
			{
				characterProfile = value;
				
				if (value != null)
				{
					characterId = value.Id;
				}
				else
				{
					characterId = -1;
				}
			}
		}

		public List<TournamentBonusProfile> BonusProfiles
		{
			get
			{
				// Built once from currentBonuses, dropping ids that do not resolve to a
				// TournamentBonusProfile, so its count can be lower than the id list's.
				if (bonusProfiles == null)
				{
					bonusProfiles = new List<TournamentBonusProfile>();
					
					foreach (var id in currentBonuses)
					{
						var profile = EntityProfilesDb.GetProfile(id)as TournamentBonusProfile;

						if (profile != null)
						{
							bonusProfiles.Add(profile);
						}
					}
				}

				return bonusProfiles;
			}
		}
		
		/// <summary>
		/// Same lazy rebuild over lastBonusPackIds; ClearLastBonusPack, RemoveBonusFromLastPack and
		/// SetLastBonusPack each reset it.
		/// </summary>
		public List<TournamentBonusProfile> LastBonusPackProfiles
		{
			get
			{
				if (lastBonusPackProfiles == null)
				{
					lastBonusPackProfiles = new List<TournamentBonusProfile>();
					
					foreach (var id in lastBonusPackIds)
					{
						var profile = EntityProfilesDb.GetProfile(id)as TournamentBonusProfile;

						if (profile != null)
						{
							lastBonusPackProfiles.Add(profile);
						}
					}
				}

				return lastBonusPackProfiles;
			}
		}
		
		[Obsolete("use account model -> LastUpdateEnergy", true)]
		public DateTime LastUpdateEnergy
		{
			get
			{
				return !String.IsNullOrEmpty(lastUpdateEnergy)
					? DateTime.Parse(lastUpdateEnergy, CultureInfo.InvariantCulture)
					: DateTime.MinValue;
			}
			set { lastUpdateEnergy = value.ToString(CultureInfo.InvariantCulture); }
		}

		public int LeaderBoardIndex
		{
			get { return leaderBoardIndex; }
			set { leaderBoardIndex = value; }
		}

		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		public TournamentSettingsProfile TournamentSettingsProfile
		{
			get
			{
				if (tournamentSettingsProfile == null && tournamentId > 0)
				{
					tournamentSettingsProfile = UnityEngine.Object.Instantiate(EntityProfilesDb.GetProfile(tournamentId)as TournamentSettingsProfile);
				}

				return tournamentSettingsProfile;
			}
		}
		
		public TournamentProgress()
		{
			InitModel();
		}
		
		public void ClearAllTournamentBonus()
		{
			currentBonuses.Clear();
			bonusProfiles = null;
		}

		/// <summary>
		/// Resets the cache so BonusProfiles includes the new card. It then notifies listeners and
		/// sends the bonus's analytics message when that message is non-empty.
		/// </summary>
		public void AddTournamentBonus(TournamentBonusProfile profile)
		{
			currentBonuses.Add(profile.Id);
			bonusProfiles = null;
			
			TournamentCardGained?.Invoke(profile);

			if (!String.IsNullOrEmpty(profile.TournamentBonusModel.MessageAnalytics))
			{
				MediatorUnityAnalytics.SendEvent(profile.TournamentBonusModel.MessageAnalytics ,null);
			}
		}
		
		public void ClearLastBonusPack()
		{
			lastBonusPackIds.Clear();
			lastBonusPackProfiles = null;
		}
		
		public void RemoveBonusFromLastPack(TournamentBonusProfile profile)
		{
			// List.Remove drops only the first matching id, so a pack holding the same bonus twice
			// keeps one copy.
			lastBonusPackIds.Remove(profile.Id);
			lastBonusPackProfiles = null;
		}
		
		/// <summary>
		/// Replaces the stored pack rather than appending to it.
		/// </summary>
		public void SetLastBonusPack(List<TournamentBonusProfile> profiles)
		{
			lastBonusPackIds.Clear();

			foreach (var profile in profiles)
			{
				lastBonusPackIds.Add(profile.Id);
			}
			lastBonusPackProfiles = null;
		}

		/// <summary>
		/// Sums the Amount of every active bonus with the given target and stat. Bonuses of 0.1 and
		/// 0.25 give 0.35, and no match gives 0.
		/// </summary>
		public float GetBonusAmount(TargetType targetType, StatType statType)
		{
			var amount =  0.0f;
			
			var findBonusesStat = BonusProfiles.FindAll(x => x.TournamentBonusModel.StatType == statType
			                                              && x.TournamentBonusModel.TargetType == targetType);

			foreach (var bonus in findBonusesStat)
			{
				amount += bonus.TournamentBonusModel.Amount;
			}
			
			return amount;
		}
		
		public void InitModel()
		{
		}
	}
	
	/// <summary>
	/// Settings of one bonus card: which target and stat it changes, by how much, and an optional
	/// analytics message sent when the card is gained.
	/// </summary>
	[Serializable]
	public class TournamentBonusModel
	{
		[SerializeField]
		private TargetType targetType;
		
		[SerializeField]
		private StatType statType;
		
		[SerializeField]
		private float amount = 1.0f;

		[SerializeField] 
		private string messageAnalytics;

		public TournamentBonusModel()
		{
			InitModel();
		}

		public TargetType TargetType
		{
			get { return targetType; }
			set { targetType = value; }
		}

		public StatType StatType
		{
			get { return statType; }
			set { statType = value; }
		}

		public float Amount
		{
			get { return amount; }
			set { amount = value; }
		}
		
		public string MessageAnalytics
		{
			get { return messageAnalytics; }
			set { messageAnalytics = value; }
		}


		public void InitModel()
		{
		}
	}
	
	/// <summary>
	/// Fixed settings of a tournament: entry cost, energy costs and recovery time, offered bonuses,
	/// default character, rewards and required items.
	/// </summary>
	[Serializable]
	public class TournamentSettingsModel
	{
		[SerializeField]
		private int startCost;

		[SerializeField] 
		private int energyMax = 5;

		[SerializeField] 
		private int energyBattleCost = 1;
		
		[SerializeField] 
		private int energyTicketCost = 1;

		[SerializeField] 
		private int energyRecoveryTimeMinutes = 30;

		[SerializeField] 
		private int killForBonus = 15;

		[SerializeField] 
		private string leaderBoardName;

		[SerializeField] 
		private List<int> tournamentBonusesId= new List<int>();

		[SerializeField] 
		private int defaultCharacterId = -1;
		
		[SerializeField] 
		private EndFightRewardProperty endFightRewardForRating = new EndFightRewardProperty();
		
		[SerializeField] 
		private EndFightRewardProperty endFightRewardForCurrency = new EndFightRewardProperty();
		
		[SerializeField] 
		private Currency tournamentCurrency;
		
		[SerializeField] 
		private TournamentType tournamentType;
		
		[SerializeField] 
		private List<RatingRewardProperty> ratingRewardProperties = new List<RatingRewardProperty>();

		[SerializeField] 
		private List<int> requiredItemIds = new List<int>();

		private List<TournamentBonusProfile> tournamentBonusesProfiles;
		
		private CharacterProfile defaultTournamentCharacterProfile;

		public List<int> RequiredItemIds
		{
			get { return requiredItemIds; }
			set { requiredItemIds = value; }
		}

		public int StartCost
		{
			get { return startCost; }
			set { startCost = value; }
		}

		/// <summary>
		/// Any use is a compile error; energyMax keeps its default of 5 in serialized data.
		/// </summary>
		[Obsolete("use player data manager", true)]
		public int EnergyMax
		{
			get { return energyMax; }
			set { energyMax = value; }
		}
		
		public int EnergyBattleCost
		{
			get { return energyBattleCost; }
			set { energyBattleCost = value; }
		}
		
		public int EnergyTicketCost
		{
			get { return energyTicketCost; }
			set { energyTicketCost = value; }
		}

		public int EnergyRecoveryTimeMinutes
		{
			get { return energyRecoveryTimeMinutes; }
			set { energyRecoveryTimeMinutes = value; }
		}
		
		public int KillForBonus
		{
			get { return killForBonus; }
			set { killForBonus = value; }
		}

		public string LeaderBoardName
		{
			get { return leaderBoardName; }
			set { leaderBoardName = value; }
		}
		
		public EndFightRewardProperty EndFightRewardForRating
		{
			get { return endFightRewardForRating; }
			set { endFightRewardForRating = value; }
		}
		
		public EndFightRewardProperty EndFightRewardForCurrency
		{
			get { return endFightRewardForCurrency; }
			set { endFightRewardForCurrency = value; }
		}

		public Currency TournamentCurrency
		{
			get { return tournamentCurrency; }
			set { tournamentCurrency = value; }
		}

		public TournamentType TournamentType
		{
			get { return tournamentType; }
			set { tournamentType = value; }
		}

		/// <summary>
		/// Unlike TournamentProgress.BonusProfiles, no entries are filtered out, so each position
		/// matches the same position in tournamentBonusesId.
		/// </summary>
		public List<TournamentBonusProfile> TournamentBonusesProfiles
		{
			get
			{
				if (tournamentBonusesProfiles == null)
				{
					tournamentBonusesProfiles = new List<TournamentBonusProfile>();
					
					foreach (var id in tournamentBonusesId)
					{
						tournamentBonusesProfiles.Add(EntityProfilesDb.GetProfile(id)as TournamentBonusProfile);
					}
				}

				return tournamentBonusesProfiles;
			}
		}
		
		public CharacterProfile DefaultTournamentCharacterProfile
		{
			get
			{
				if (defaultTournamentCharacterProfile == null && defaultCharacterId > 0)
				{
					defaultTournamentCharacterProfile = EntityProfilesDb.GetProfile(defaultCharacterId)as CharacterProfile;
				}

				return defaultTournamentCharacterProfile;
			}
		}
		
		public List<RatingRewardProperty> RatingRewardProperties
		{
			get { return ratingRewardProperties; }
			set { ratingRewardProperties = value; }
		}
		
		/// <summary>
		/// Clearing the cached profile makes the next read of DefaultTournamentCharacterProfile
		/// resolve the new id; -1 leaves it null.
		/// </summary>
		public void SetDefaultUser(int profileId)
		{
			defaultCharacterId = profileId;
			defaultTournamentCharacterProfile = null;
		}
		
		public void RemoveDefaultUser()
		{
			SetDefaultUser(-1);
		}

		public void AddTournamentBonus(int profileId)
		{
			tournamentBonusesId.Add(profileId);
			tournamentBonusesProfiles = null;
		}
		
		/// <summary>
		/// Indexes at or beyond the end of the list are ignored.
		/// </summary>
		public void RemoveTournamentBonusAt(int index)
		{
			if (tournamentBonusesId.Count > index)
			{
				tournamentBonusesId.RemoveAt(index);
				tournamentBonusesProfiles = null;
			}
		}

		/// <summary>
		/// Returns the reward of the first matching range, so list order decides overlaps. A range
		/// from 4 to 10 covers positions 4 through 10, while ToPosition -1 marks a range that
		/// matches only its FromPosition. Returns null when no range matches.
		/// </summary>
		public RewardProfile GetRewardProfileByPosition(int position)
		{
			foreach (var ratingRewardProperty in ratingRewardProperties)
			{
				if ((position >= ratingRewardProperty.FromPosition && position <= ratingRewardProperty.ToPosition) ||
				    (position == ratingRewardProperty.FromPosition && ratingRewardProperty.ToPosition == -1))
				{
					return ratingRewardProperty.RewardProfile;
				}
			}

			return null;
		}
	}
}
