/*
 * When its Button is clicked, opens a bonus-window prefab if the current tournament user owns at
 * least one bonus profile. Otherwise it shows the localized Tournament@nocards dialog with a blank
 * title.
 */
using Game.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class ShowBonusWindow : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _windowPrefub;

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(Show);
        }

        void Show()
        {
            if (PlayerDataManager.GetCurrentTournamentUser().BonusProfiles.Count > 0)
                MainMenuManager.Inst.ShowWindow(_windowPrefub);
            else
                MessagesManager.ShowDialog(" ", XLocalization.Get("Tournament@nocards"));
        }
    }
}
