/*
 * A scene singleton that owns every Quest component under its GameObject. It initialises the
 * quests, relays their events to listeners and sends an analytics event for each. Awake runs Init
 * in this order: initialise the quests, load or record the first launch time, subscribe, then fill
 * the pool. This lets the activations from the first fill reach OnQuestActivated. FillQuestPool
 * repeatedly activates a random quest that is not started and meets its conditions until none is
 * left. The queries return filtered views or copies of the regular list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QuestSystem
{
    public class QuestSystem : MonoBehaviour
    {
        /// <summary>
        /// Filled once in InitQuests. regularData flattens every quest's steps in the same order.
        /// </summary>
        private List<Quest> allRegular = new List<Quest>();
        private List<QuestData> regularData = new List<QuestData>();

        /// <summary>
        /// Stored in PlayerPrefs under firstLaunchTimeKey as DateTime.ToString text in the current
        /// culture.
        /// </summary>
        private DateTime firstLaunch = DateTime.Now;
        private const string firstLaunchTimeKey = "FirstLaunchTime";

        public static QuestSystem Instance = null;
        public event Action<Quest> OnQuestActivated;
        public event Action<Quest> OnQuestProgressChanged;
        public event Action<Quest> OnQuestFinished;
        public event Action<Quest, QuestData> OnQuestStepFinished;
        public event Action<Quest, QuestData> OnQuestDoubleRewardEnabled;
        public event Action<Quest, QuestData> OnQuestRewardCollected;

        public int NewQuests { get => QuestData.NotShownCount; }

        private void Awake()
        {
            // The first instance becomes the singleton. A later one removes only this component,
            // not its GameObject, and skips Init.
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                Destroy(this);
                return;
            }

            Init();
        }

        // activate available quests in random order
        public void FillQuestPool()
        {
            while (true)
            {
                // Re-queried on every pass because activating one quest can satisfy another
                // quest's conditions. With A and B available, one is picked at random, activated,
                // and the next pass re-evaluates.
                var availableQuests = allRegular.Where(q => q.NotStarted && q.AllConditionsFulfilled()).ToArray();

                if (availableQuests.Length == 0)
                    break;

                var item = availableQuests[UnityEngine.Random.Range(0, availableQuests.Length)];
                item.Activate();
            }
        }

        // get quests in process
        public IEnumerable<Quest> GetAllProcessingQuests()
        {
            return allRegular.Where(x => x.Processing);
        }

        // get quests finished
        public IEnumerable<Quest> GetAllFinishedQuests()
        {
            return allRegular.Where(x => x.Completed);
        }

        // get quests collected
        public IEnumerable<Quest> GetAllCollectedQuests()
        {
            return allRegular.Where(x => x.Collected);
        }

        // get regular quest
        public Quest GetRegularQuest(string id)
        {
            // LINQ First throws InvalidOperationException when no quest has that id.
            return allRegular.First(x => x.ID == id);
        }

        // get regular data
        public List<QuestData> GetRegularData()
        {
            // Returns the live internal list, so changes by the caller affect this system.
            return regularData;
        }

        // get all regular quests
        public List<Quest> GetAllRegularQuests()
        {
            // A copy, so callers can sort or filter it without touching allRegular.
            List<Quest> ids = new List<Quest>();
            ids.AddRange(allRegular);
            return ids;
        }

        // quest is regular ?
        public bool IsRegular(Quest quest)
        {
            if (allRegular.Contains(quest))
                return true;
            return false;
        }

        private void Init()
        {
            InitQuests();
            LoadFirstLaunch();
            SubscribeToQuests();
            FillQuestPool();
        }

        private void InitQuests()
        {
            // Includes a Quest on this GameObject itself, and skips inactive children.
            var allQuestsChild = GetComponentsInChildren<Quest>();
            for (int i = 0; i < allQuestsChild.Length; i++)
            {
                allQuestsChild[i].Init();
                allRegular.Add(allQuestsChild[i]);
                regularData.AddRange(allQuestsChild[i].Data);
            }
        }

        private void SubscribeToQuests()
        {
            foreach (var item in allRegular)
            {
                item.OnActivated += QuestActivated;
                item.OnProgressChanged += QuestChangedProgress;
                item.OnFinished += QuestFinished;
                item.OnStepFinished += QuestStepFinished;
                item.OnDoubleRewardEnabled += QuestEnabledDoubleReward;
                item.OnRewardCollected += QuestRewardCollected;
            }
        }


        /// <summary>
        /// Each relay raises the public event first, then sends an analytics event named by a
        /// prefix plus the quest ID.
        /// </summary>
        private void QuestActivated(Quest quest)
        {
            OnQuestActivated?.Invoke(quest);
            MediatorUnityAnalytics.SendEvent("QuestActivated_" + quest.ID, AnalyticEventOnBtnUp.dictionryForAnalityc);
        }

        private void QuestChangedProgress(Quest quest)
        {
            OnQuestProgressChanged?.Invoke(quest);
        }

        private void QuestStepFinished(Quest quest, QuestData questData)
        {
            OnQuestStepFinished?.Invoke(quest, questData);
            MediatorUnityAnalytics.SendEvent("QuestStepFinished_" + quest.ID, AnalyticEventOnBtnUp.dictionryForAnalityc);
        }

        private void QuestFinished(Quest quest)
        {
            OnQuestFinished?.Invoke(quest);
            MediatorUnityAnalytics.SendEvent("QuestFinished_" + quest.ID, AnalyticEventOnBtnUp.dictionryForAnalityc);
        }

        private void QuestEnabledDoubleReward(Quest quest, QuestData data)
        {
            OnQuestDoubleRewardEnabled?.Invoke(quest, data);
            MediatorUnityAnalytics.SendEvent("QuestEnableDoubleReward_" + quest.ID, AnalyticEventOnBtnUp.dictionryForAnalityc);
        }

        private void QuestRewardCollected(Quest quest, QuestData data)
        {
            OnQuestRewardCollected?.Invoke(quest, data);
            MediatorUnityAnalytics.SendEvent("QuestRewardCollected_" + quest.ID, AnalyticEventOnBtnUp.dictionryForAnalityc);
        }

        /// <summary>
        /// Picks a random quest from getFrom that is not in differentFrom, or null when none
        /// remain. For [A,B,C] minus [B], it returns A or C.
        /// </summary>
        private Quest GetRandomDifferentQuest(List<Quest> getFrom, List<Quest> differentFrom)
        {
            List<Quest> result = new List<Quest>();

            foreach (var item in getFrom)
            {
                if (!differentFrom.Contains(item))
                {
                    result.Add(item);
                }
            }

            int randomIndex = UnityEngine.Random.Range(0, result.Count);
            Quest randQ = null;
            // Random.Range(0, 0) returns 0, so the empty case is handled on the zero-index branch.
            if (randomIndex == 0)
            {
                if (result.Count > 0)
                {
                    randQ = result[randomIndex];
                }
                else
                    randQ = null;
            }
            else
            {
                randQ = result[randomIndex];
            }
            return randQ;
        }

        private void SaveFirstLaunch()
        {
            string firstLaunchStr = firstLaunch.ToString();
            PlayerPrefs.SetString(firstLaunchTimeKey, firstLaunchStr);
        }

        private void LoadFirstLaunch()
        {
            string firstLaunchStr = PlayerPrefs.GetString(firstLaunchTimeKey, string.Empty);

            if (firstLaunchStr == string.Empty)
            {
                firstLaunch = DateTime.Now;
                SaveFirstLaunch();
            }
            else
                if (!DateTime.TryParse(firstLaunchStr, out firstLaunch))
                Debug.LogError("Can't load first launch time");
        }
    }
}
