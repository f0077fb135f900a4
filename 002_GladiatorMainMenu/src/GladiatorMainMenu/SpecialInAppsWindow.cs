/*
 * Window for special in-app offers that shows only the entries whose reward type appears in the
 * panel arguments. Init receives UiPanelArgs, toggles each configured entry's transform, then
 * shows one of two texts depending on whether a starter pack type was requested.
 */
using Game.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class SpecialInAppsWindow : UiManageablePanel
    {
        /// <summary>
        /// Serializable pair, so the reward-type-to-transform mapping can be edited in the
        /// inspector as a list.
        /// </summary>
        [Serializable]
        private class Touple
        {
            [SerializeField]
            private SpecialRewardType key;
            [SerializeField]
            private Transform value;

            public Touple(SpecialRewardType key, Transform value)
            {
                this.key = key;
                this.value = value;
            }

            public SpecialRewardType Key
            {
                get
                {
                    return key;
                }
            }

            public Transform Value
            {
                get
                {
                    return value;
                }
            }
        }

        [SerializeField]
        private Text starterPackText;
        [SerializeField]
        private Text nonStarterPackText;

        [SerializeField]
        private List<Touple> elements = new List<Touple>();

        public override void Init(UiPanelArgs arguments)
        {
            base.Init(arguments);
            bool isStarterPackOpened = false;
            foreach (Touple element in elements)
            {
                // Entries whose key is absent from arguments.specialRewardTypes are hidden;
                // arguments and its list are dereferenced here, so neither may be null.
                bool enable = arguments.specialRewardTypes.Contains(element.Key);
                element.Value.gameObject.SetActive(enable);
                // This check does not depend on element but sits inside the loop, so with an empty
                // elements list the flag stays false.
                if (arguments.specialRewardTypes.Contains(SpecialRewardType.StarterPackLow) ||
                    arguments.specialRewardTypes.Contains(SpecialRewardType.StarterPackMedium))
                {
                    isStarterPackOpened = true;
                }
            }
            starterPackText.gameObject.SetActive(isStarterPackOpened);
            nonStarterPackText.gameObject.SetActive(!isStarterPackOpened);
        }
    }
}
