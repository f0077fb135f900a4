/*
 * Carries the reward types a UI panel should display when it opens.
 */
using System.Collections.Generic;

namespace GladiatorMainMenu
{
    public class UiPanelArgs
    {
        public List<SpecialRewardType> specialRewardTypes;
    }
}
