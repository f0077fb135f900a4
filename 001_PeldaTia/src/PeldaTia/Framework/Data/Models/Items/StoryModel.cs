/*
 * Stores the story setup as profile ids and resolves them through EntityProfilesDb into league,
 * fight and reward profiles when read. A player's progress is one count of finished fights. It is
 * mapped onto leagues by subtracting each story league's fight count in turn. Once the story
 * leagues are used up, progress falls into repeating after-story leagues of
 * countFightAfterStoryLeague fights each.
 */
using System;
using System.Collections.Generic;
using PeldaTia.Framework.Data.Profiles;
using PeldaTia.Framework.Data.Profiles.Items;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
	[Serializable]
	public class StoryModel
	{
		[SerializeField]
		private int tutorialLeagueId= -1;
		
		[SerializeField]
		private List<int> storyLeaguesIds=new List<int>();

		[SerializeField]
		private List<int> afterStoryFightIds=new List<int>();

		[SerializeField]
		private List<Color> colorsAfterStory=new List<Color>();
	
		/// <summary>
		/// This is the length of each after-story league. GetLeagueIndexByProgress and
		/// GetLeagueProgress divide by it, so it must stay above zero once progress passes the
		/// story leagues.
		/// </summary>
		[SerializeField] 
		private int countFightAfterStoryLeague = 30;
	
		[SerializeField]
		private int rewardProfilesId;
		
		private List<StoryFightProfile> listAllStoryBattle;

		private RewardProfile rewardProfile;

		public List<int> StoryLeaguesIds
		{
			get { return storyLeaguesIds; }
			set { storyLeaguesIds = value; }
		}

		public List<int> AfterStoryFightIds
		{
			get { return afterStoryFightIds; }
			set { afterStoryFightIds = value; }
		}

		public int CountFightAfterStoryLeague
		{
			get { return countFightAfterStoryLeague; }
			set { countFightAfterStoryLeague = value; }
		}

		/// <summary>
		/// Builds a new list on every read and skips ids of zero or below, so positions here can
		/// differ from positions in storyLeaguesIds.
		/// </summary>
		public List<StoryLeagueProfile> StoryLeagueProfiles
		{
			get
			{
				var profile = new List<StoryLeagueProfile>();
				foreach (var id in storyLeaguesIds)
				{
					if (id > 0)
					{
						profile.Add(EntityProfilesDb.GetProfile(id) as StoryLeagueProfile);
					}
				}
				return profile;
			}
		}
		
		public List<StoryFightProfile> AfterStoryFightProfiles
		{
			get
			{
				var profile = new List<StoryFightProfile>();
				foreach (var id in afterStoryFightIds)
				{
					if (id > 0)
					{
						profile.Add(EntityProfilesDb.GetProfile(id) as StoryFightProfile);
					}
				}
				return profile;
			}
		}
		
		public List<Color> ColorsAfterStory
		{
			get { return colorsAfterStory; }
			set
			{ colorsAfterStory = value; }
		}

		public int RewardProfilesId
		{
			get { return rewardProfilesId; }
			set { rewardProfilesId = value; }
		}
		
		public int TutorialLeagueId
		{
			get { return tutorialLeagueId; }
			set { tutorialLeagueId = value; }
		}


		public StoryLeagueProfile TutorialLeagueProfile
		{
			get
			{
				StoryLeagueProfile profile = null;
				if (tutorialLeagueId > 0)
				{
					profile = EntityProfilesDb.GetProfile(tutorialLeagueId)as StoryLeagueProfile;
				}

				return profile;
			}
		}

		/// <summary>
		/// Caches only a found profile; while the lookup yields null, it is repeated on each read.
		/// </summary>
		public RewardProfile RewardProfile
		{
			get
			{
				if (rewardProfile == null && rewardProfilesId > 0)
				{
					rewardProfile = EntityProfilesDb.GetProfile(rewardProfilesId)as RewardProfile;
				}

				return rewardProfile;
			}
		}
		
		/// <summary>
		/// Returns the league before the one GetLeagueIndexByProgress picks. It returns null when
		/// that index is 0, or when it lies past the first after-story league.
		/// </summary>
		public StoryLeagueProfile GetPrevLeagueProfileByProgress(int progress)
		{
			if (GetLeagueIndexByProgress(progress) - 1< 0 ||
			    GetLeagueIndexByProgress(progress) - 1 >= StoryLeagueProfiles.Count)
			{
				return null;
			}

			return StoryLeagueProfiles[GetLeagueIndexByProgress(progress) - 1];
		}
		
		public StoryLeagueProfile GetLeagueProfileByProgress(int progress)
		{
			for (int i = 0; i< StoryLeagueProfiles.Count; i++)
			{
				progress -= StoryLeagueProfiles[i].StoryLeagueModel.StoryFightProfilesIds.Count;
				if (progress < 0)
				{
					return StoryLeagueProfiles[i];
				}
			}

			return null;
		}
		
		/// <summary>
		/// Example with story leagues of 3 and 4 fights and 30 fights per after-story league:
		/// progress 5 leaves 2, then -2, giving index 1. Progress 40 leaves 33 after both leagues,
		/// giving 2 + 33 / 30 = 3.
		/// </summary>
		public int GetLeagueIndexByProgress(int progress)
		{
			for (int i = 0; i< StoryLeagueProfiles.Count; i++)
			{
				progress -= StoryLeagueProfiles[i].StoryLeagueModel.StoryFightProfilesIds.Count;
				if (progress < 0)
				{
					return i;
				}
			}

			return StoryLeagueProfiles.Count + progress / countFightAfterStoryLeague;
		}

		/// <summary>
		/// Wraps around the color list, so index 5 with offset 1 over 4 colors gives 6 % 4 = 2. The
		/// list must not be empty, and index + offset must not be negative.
		/// </summary>
		public Color GetColorByIndex(int index, int offset = 0)
		{
			var newIndex = (index + offset) % colorsAfterStory.Count;
			return colorsAfterStory[newIndex];
		}

		/// <summary>
		/// Gives the position inside the current league. With leagues of 3 and 4 fights, progress 5
		/// gives 2, and progress 40 gives 33 % 30 = 3 in an after-story league.
		/// </summary>
		public int GetLeagueProgress(int progress)
		{
			for (int i = 0; i< StoryLeagueProfiles.Count; i++)
			{
				if (progress >= StoryLeagueProfiles[i].StoryLeagueModel.StoryFightProfilesIds.Count)
				{
					progress -= StoryLeagueProfiles[i].StoryLeagueModel.StoryFightProfilesIds.Count;
				}
				else
				{
					return progress;
				}
			}

			return progress % countFightAfterStoryLeague;
		}
		
		/// <summary>
		/// Indexes the raw id list rather than StoryLeagueProfiles, so ids of zero or below still
		/// count as positions here.
		/// </summary>
		public StoryLeagueProfile GetStoryLeagueProfileAt(int index)
		{
			if (storyLeaguesIds.Count > index && index >= 0)
			{
				return EntityProfilesDb.GetProfile(storyLeaguesIds[index])as StoryLeagueProfile;
			}

			return null;
		}

		public StoryFightProfile GetStoryFightProfileAt(int index)
		{
			if (GetAllStoryFight().Count > index && index >= 0)
			{
				return GetAllStoryFight()[index];
			}

			return null;
		}

		/// <summary>
		/// Reuses one list instance, cleared and refilled on each call, so a list returned earlier
		/// changes whenever this runs again.
		/// </summary>
		public List<StoryFightProfile> GetAllStoryFight()
		{
			if (listAllStoryBattle == null)
			{
				listAllStoryBattle = new List<StoryFightProfile>();
			}

			listAllStoryBattle.Clear();

			foreach (var item in StoryLeagueProfiles)
			{
				listAllStoryBattle.AddRange(item.StoryLeagueModel.StoryFightProfiles);
			}

			return listAllStoryBattle;
		}
	}
}
