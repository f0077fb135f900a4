/*
 * Serializable progress record for the entry named by IdAchievement. It holds the progress
 * increase and three int fields for status, double reward and shown state.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Models.Items
{
    [Serializable]
    public class QuestProgressProperty
    {
        [SerializeField] private string idAchievement;
        [SerializeField] private float increasedProgress;
        [SerializeField] private int progressStatus;
        [SerializeField] private int doubleReward;
        [SerializeField] private int shown;

        public QuestProgressProperty()
        {
        }

        public string IdAchievement
        {
            get => idAchievement;
            set => idAchievement = value;
        }

        public float IncreasedProgress
        {
            get => increasedProgress;
            set => increasedProgress = value;
        }

        public int ProgressStatus
        {
            get => progressStatus;
            set => progressStatus = value;
        }

        public int DoubleReward
        {
            get => doubleReward;
            set => doubleReward = value;
        }

        public int Shown
        {
            get => shown;
            set => shown = value;
        }

        /// <summary>
        /// Copies the four progress values from another record but keeps this record's
        /// IdAchievement, so the target stays tied to its own id whatever the source carries.
        /// </summary>
        public void SetNewProgress(QuestProgressProperty property)
        {
            IncreasedProgress = property.IncreasedProgress;
            ProgressStatus = property.ProgressStatus;
            DoubleReward = property.DoubleReward;
            Shown = property.Shown;
        }
    }
}
