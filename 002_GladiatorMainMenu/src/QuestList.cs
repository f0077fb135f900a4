/*
 * Builds the on-screen quest list from every regular quest, sorted so claimable quests come first,
 * then quests nearer completion. Any quest activation, progress change, finished step or collected
 * reward clears all child buttons and spawns a fresh set. Handlers are attached in Start and
 * detached in OnDestroy, and they rely on QuestSystem.Instance existing at both times.
 */
using QuestSystem;
using System.Linq;
using UnityEngine;

public class QuestList : MonoBehaviour
{
    public QuestButton ButtonPrefab;

    // Use this for initialization
    private void Start()
    {
        SpawnButtons();
        // Step-finished reuses the reward handler and progress changes reuse the activation
        // handler, since every event triggers the same full rebuild.
        QuestSystem.QuestSystem.Instance.OnQuestRewardCollected += OnQuestRewardCollected;
        QuestSystem.QuestSystem.Instance.OnQuestActivated += OnQuestActivated;
        QuestSystem.QuestSystem.Instance.OnQuestStepFinished += OnQuestRewardCollected;
        QuestSystem.QuestSystem.Instance.OnQuestProgressChanged += OnQuestActivated;
    }

    private void OnDestroy()
    {
        QuestSystem.QuestSystem.Instance.OnQuestRewardCollected -= OnQuestRewardCollected;
        QuestSystem.QuestSystem.Instance.OnQuestActivated -= OnQuestActivated;
        QuestSystem.QuestSystem.Instance.OnQuestStepFinished -= OnQuestRewardCollected;
        QuestSystem.QuestSystem.Instance.OnQuestProgressChanged -= OnQuestActivated;
    }

    private void OnQuestActivated(Quest quest)
    {
        foreach (Transform child in transform)
        {
            // Destroy is deferred to the end of the frame, so the old buttons linger briefly
            // beside the new ones.
            Destroy(child.gameObject);
        }

        SpawnButtons();
    }

    private void OnQuestRewardCollected(Quest quest, QuestData questData)
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        SpawnButtons();
    }

    private void SpawnButtons()
    {
        foreach (var quest in QuestSystem.QuestSystem.Instance.GetAllRegularQuests().OrderByDescending(GetQuestCompletion))
        {
            var button = Instantiate(ButtonPrefab, transform);
            button.SetQuest(quest);
        }
    }

    private float GetQuestCompletion(Quest quest)
    {
        // Claimable quests rank highest at 1. Completed ones get .999 to sit just below them.
        // Others use the current step's progress fraction.
        if (quest.Data.Any(d => d.Completed))
            return 1;

        if (quest.Completed)
            return .999f;

        return (quest.CurrentData.CurrentProgress - quest.CurrentData.StartProgress) / (quest.CurrentData.FinishProgress - quest.CurrentData.StartProgress);
    }
}
