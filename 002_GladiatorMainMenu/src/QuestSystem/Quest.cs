/*
 * A quest of the QuestSystem, a child of its object: a chain of steps (Data) over one counter of
 * the player's progress. Activate starts the first step; each frame the running step follows the
 * counter, and a finished step starts the next one. Rewards are claimed step by step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QuestSystem
{
    public class Quest : MonoBehaviour
    {
        public string ID;
        public Sprite Icon;
        public List<QuestData> Data = new List<QuestData>();

        [SerializeField] private QuestCounter _counter;
        // квест открывается после этого числа пройденных боёв истории
        [SerializeField] private int _requiredStoryProgress;

        public event Action<Quest> OnActivated;
        public event Action<Quest> OnProgressChanged;
        public event Action<Quest> OnFinished;
        public event Action<Quest, QuestData> OnStepFinished;
        public event Action<Quest, QuestData> OnDoubleRewardEnabled;
        public event Action<Quest, QuestData> OnRewardCollected;

        public bool NotStarted { get { return Data.All(d => d.Locked); } }
        public bool Processing { get { return Data.Any(d => d.InProgress); } }
        public bool Completed { get { return !NotStarted && !Data.Any(d => d.Locked || d.InProgress); } }
        public bool Collected { get { return Data.All(d => d.Collected); } }
        public QuestData CurrentData { get { return Data.FirstOrDefault(d => d.InProgress) ?? Data.Last(); } }

        public void Init()
        {
            for (int i = 0; i < Data.Count; i++)
                Data[i].Init(this, i);
        }

        public bool AllConditionsFulfilled()
        {
            return GameData.GetGameData().CurrentProgress >= _requiredStoryProgress;
        }

        public void Activate()
        {
            Data[0].Activate();
            OnActivated?.Invoke(this);
            UpdateProgress();
        }

        private void Update()
        {
            if (Processing)
                UpdateProgress();
        }

        private void UpdateProgress()
        {
            var gameData = GameData.GetGameData();
            float counter = _counter == QuestCounter.ArenaGlory ? gameData.CurrentArenaGlory : gameData.CurrentProgress;

            var step = Data.FirstOrDefault(d => d.InProgress);
            while (step != null && step.SetProgress(counter))
            {
                OnProgressChanged?.Invoke(this);
                if (!step.Completed)
                    return;

                OnStepFinished?.Invoke(this, step);
                step = Data.FirstOrDefault(d => d.Locked);
                if (step == null)
                    OnFinished?.Invoke(this);
                else
                    step.Activate();
            }
        }

        public void RewardCollected(QuestData data)
        {
            OnRewardCollected?.Invoke(this, data);
        }
    }
}
