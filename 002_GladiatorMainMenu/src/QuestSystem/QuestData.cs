/*
 * One step of a quest: it runs from StartProgress to FinishProgress of its quest's counter and pays
 * Reward once it is finished and claimed. Title and Description are localization keys. The step's
 * state is kept in the account's quest progress under "<quest id>_<step index>".
 */
using System;
using Game.Framework.Systems;
using PeldaTia;
using PeldaTia.Framework.Data.Models.Items;
using UnityEngine;

namespace QuestSystem
{
    [Serializable]
    public class QuestData
    {
        // завершённые шаги, награду за которые игрок ещё не забрал
        public static int NotShownCount;

        public string Title;
        public string Description;
        public float StartProgress;
        public float FinishProgress;
        public RewardItem Reward = new RewardItem();

        [NonSerialized] private Quest _quest;
        [NonSerialized] private string _saveId;
        private QuestStatus _status = QuestStatus.Locked;

        public float CurrentProgress { get; private set; }
        public string LocalizedTitle { get { return XLocalization.Get(Title); } }
        public string LocalizedDescription { get { return XLocalization.Get(Description); } }
        public bool Locked { get { return _status == QuestStatus.Locked; } }
        public bool InProgress { get { return _status == QuestStatus.Active; } }
        public bool Completed { get { return _status == QuestStatus.Completed; } }
        public bool Collected { get { return _status == QuestStatus.RewardReceived; } }

        public void Init(Quest quest, int index)
        {
            _quest = quest;
            _saveId = quest.ID + "_" + index;
            CurrentProgress = StartProgress;
            var saved = PlayerDataManager.GetQuestProgress(_saveId);
            if (saved != null)
            {
                _status = (QuestStatus)saved.ProgressStatus;
                CurrentProgress = saved.IncreasedProgress;
            }
            if (Completed)
                NotShownCount++;
        }

        public void Activate()
        {
            _status = QuestStatus.Active;
            Save();
        }

        // returns true when the progress has changed
        public bool SetProgress(float counter)
        {
            float progress = Mathf.Clamp(counter, StartProgress, FinishProgress);
            if (!InProgress || progress == CurrentProgress)
                return false;

            CurrentProgress = progress;
            if (CurrentProgress >= FinishProgress)
            {
                _status = QuestStatus.Completed;
                NotShownCount++;
            }
            Save();
            return true;
        }

        public void CollectReward(Action<RewardItem> applyReward)
        {
            if (!Completed)
                return;

            _status = QuestStatus.RewardReceived;
            NotShownCount--;
            Save();
            applyReward(Reward);
            _quest.RewardCollected(this);
        }

        private void Save()
        {
            PlayerDataManager.SetQuestProgress(_saveId, new QuestProgressProperty { IdAchievement = _saveId, IncreasedProgress = CurrentProgress, ProgressStatus = (int)_status });
            PlayerDataManager.SaveProgress();
        }
    }
}
