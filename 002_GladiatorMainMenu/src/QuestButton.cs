/*
 * Renders one quest as a list entry and handles claiming its reward. SetQuest picks which step to
 * show: the last step once the whole quest is collected, otherwise the first uncollected step. It
 * then decides whether the entry is clickable and which reward to show, and draws one star per
 * step for quests with five or more steps. ClaimReward collects the first completed step through
 * ApplyReward, which credits and saves gold. It then asks the quest system to activate any quests
 * this unlocked.
 */
using QuestSystem;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class QuestButton : MonoBehaviour
{
    public Image Icon;
    public Text Title;
    public Text Description;
    public Text ProgressText;
    public GameObject RewardButton;
    public GameObject RewardBlock;
    public Text RewardText;
    public Image ProgressBar;
    public Image[] Stars;
    public Sprite ActiveStar;
    public Sprite InactiveStar;

    public Sprite StarlessBackground;
    public GameObject CompletedIcon;

    /// <summary>
    /// Set by SetQuest. ClaimReward does nothing until it is assigned.
    /// </summary>
    private Quest _quest;

    public void SetQuest(Quest quest)
    {
        _quest = quest;

        Icon.sprite = _quest.Icon;

        // A fully collected quest shows its final step as finished, with a full bar and the
        // completed icon.
        if (quest.Collected)
        {
            QuestData data = quest.Data.Last();
            Title.text = data.LocalizedTitle;
            Description.text = data.LocalizedDescription;
            ProgressText.text = string.Format("{0}/{1}", data.CurrentProgress, data.FinishProgress);
            ProgressBar.fillAmount = 1;
            CompletedIcon.SetActive(true);
        }
        else
        {
            QuestData data = quest.Data.First(d => !d.Collected);
            Title.text = data.LocalizedTitle;
            Description.text = data.LocalizedDescription;
            ProgressText.text = string.Format("{0}/{1}", data.CurrentProgress, data.FinishProgress);
            // Fill is progress measured from the step's start value rather than from zero, over
            // the step's own range.
            ProgressBar.fillAmount = (data.CurrentProgress - data.StartProgress) / (data.FinishProgress - data.StartProgress);
            CompletedIcon.SetActive(false);
        }

        // A completed step means a reward is waiting. The whole entry becomes clickable and shows
        // that step's gold.
        QuestData completedData = quest.Data.FirstOrDefault(d => d.Completed);
        if (completedData != null)
        {
            GetComponent<Button>().interactable = true;
            RewardButton.SetActive(true);
            int reward = completedData.Reward.GoldAmount;
            RewardText.text = reward.ToString();
            RewardBlock.SetActive(true);
        }
        else
        {
            GetComponent<Button>().interactable = false;
            RewardButton.SetActive(false);
            // With nothing to claim, the entry still previews the gold of the step in progress, or
            // hides the reward block when no step is in progress.
            QuestData inCompletedData = quest.Data.FirstOrDefault(d => d.InProgress);
            if (inCompletedData != null)
            {
                int reward = inCompletedData.Reward.GoldAmount;
                RewardText.text = reward.ToString();
                RewardBlock.SetActive(true);
            }
            else
            {
                RewardBlock.SetActive(false);
            }
        }

        // Short quests get a plain background with all stars hidden.
        if (quest.Data.Count < 5)
        {
            GetComponent<Image>().sprite = StarlessBackground;
            foreach (var star in Stars)
            {
                star.gameObject.SetActive(false);
            }
        }
        else
        {
            // Star i is lit when step i is collected, so Data must have at least as many entries
            // as Stars.
            for (int i = 0; i < Stars.Length; i++)
            {
                QuestData data = quest.Data[i];
                Stars[i].sprite = data.Collected ? ActiveStar : InactiveStar;
            }
        }
    }

    public void ClaimReward()
    {
        if (_quest == null)
            return;

        _quest.Data.First(d => d.Completed).CollectReward(ApplyReward);
        // Refilling the pool lets quests whose conditions the claimed reward just met start right
        // away.
        QuestSystem.QuestSystem.Instance.FillQuestPool();
    }

    private static void ApplyReward(RewardItem item)
    {
        GameData.GetGameData().CurrentGold += item.GoldAmount;
        GameData.GetGameData().Save();
    }

}
