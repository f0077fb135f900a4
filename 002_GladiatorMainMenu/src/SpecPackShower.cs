/*
 * Offers a special pack window at most once per application run when the menu moves between
 * configured windows. On each MainMenuManager.ChangedWindow event it requires progress of at least
 * 5 and a matching from/to transition. It then picks at random one of three special rewards whose
 * product is not yet purchased and opens specPackWindowPrefab with that single type.
 */
using PeldaTia;
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Framework;
using GladiatorMainMenu;
using UnityEngine;
using UnityEngine.Purchasing;

public class SpecPackShower : MonoBehaviour
{
    [Serializable]
    private class WindowTransition
    {
        [SerializeField]
        private UiManageablePanelType from;
        [SerializeField]
        private UiManageablePanelType to;
        [SerializeField]
        private SpecialRewardType itemTypeToShow;

        public UiManageablePanelType From { get { return from; } }
        public UiManageablePanelType To { get { return to; } }
        public SpecialRewardType ItemTypeToShow { get { return itemTypeToShow; } }
    }

    /// <summary>
    /// This counter is static and only ever incremented, so it is shared by every instance and
    /// blocks further offers once one has been shown.
    /// </summary>
    private static int showCount = 0;

    [SerializeField]
    private RectTransform specPackWindowPrefab;

    [SerializeField]
    private List<WindowTransition> showOnTransitions = new List<WindowTransition>();


    private void OnEnable()
    {
        Subscribe();
    }

    private void Subscribe()
    {
        MainMenuManager.ChangedWindow += CheckForShowReward;
    }

    private void CheckForShowReward(UiManageablePanelType from, UiManageablePanelType to)
    {
        if (showCount > 0)
        {
            return;
        }
        if (GameData.GetGameData().CurrentProgress < 5)
        {
            return;
        }
        // Several matching entries behave the same as one.
        List<WindowTransition> possibleWindows = showOnTransitions.Where(x => x.From == from && x.To == to).ToList();
        if (possibleWindows.Count > 0)
        {
            List<string> purchases = GameData.GetGameData().ComplitedNonConcumeblePurchases;
            List<SpecialRewardType> possibleReward = new List<SpecialRewardType>();
            // Each reward stays a candidate until its product id appears among the completed
            // non-consumable purchases; Find returns null when the id is absent.
            if (purchases.Find(x => x.Equals("com.gg.special.1499")) == null)
            {
                possibleReward.Add(SpecialRewardType.ChampionOfNeapol);
            }
            if (purchases.Find(x => x.Equals("com.gg.special.3790")) == null)
            {
                possibleReward.Add(SpecialRewardType.ChampionOfRome);
            }
            if (purchases.Find(x => x.Equals("com.gg.special.7490")) == null)
            {
                possibleReward.Add(SpecialRewardType.GreatGladiatorOfEmperor);
            }
            if (possibleReward.Count < 1)
            {
                return;
            }
            // The upper bound is exclusive for integers, so with two candidates the index is 0 or
            // 1.
            SpecialRewardType typeToShow = possibleReward[UnityEngine.Random.Range(0, possibleReward.Count)];
            List<SpecialRewardType> types = new List<SpecialRewardType> { typeToShow };
            MainMenuManager.Inst.ShowWindow(specPackWindowPrefab, new UiPanelArgs { specialRewardTypes = types });
            // The counter is incremented only after a window opens, so rejected transitions do not
            // use up the single offer.
            ++showCount;
        }
    }

    private void Unsubscribe()
    {
        MainMenuManager.ChangedWindow -= CheckForShowReward;
    }

    private void OnDisable()
    {
        Unsubscribe();
    }
}
