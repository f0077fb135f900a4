/*
 * Drives the tournament mode menu button. Start sets a locked or unlocked sprite and registers the
 * click handler. When the tournament mode is available, a click goes straight to
 * OnClickOkMessagePanel; otherwise it first shows a closed dialog whose confirm button calls that
 * method. OnClickOkMessagePanel checks availability again and picks one of four outcomes: the
 * tournament window, a countdown dialog, a next tournament dialog, or a fallback window chosen by
 * whether the arena mode is open.
 */
using Game.Framework;
using Game.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class LockModeButtonToBattleRoyale : MonoBehaviour
    {
        [SerializeField]
        private RectTransform primaryWindowPrefab;
        [SerializeField]
        private RectTransform noTournamentWindowPrefab;
        [SerializeField]
        private RectTransform noTournamentNoArenaWindowPrefab;
        [SerializeField]
        private Image imageToLock;
        [SerializeField]
        private Sprite lockSprite;
        [SerializeField]
        private Sprite unlockSprite;

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(Show);
            imageToLock.sprite = ManagerModeLocker.IsAvailableTournamentMode() ? unlockSprite : lockSprite;
        }

        private void Show()
        {
            if (ManagerModeLocker.IsAvailableTournamentMode())
            {
                OnClickOkMessagePanel();
            }
            else
            {
                MessagesManager.ShowDialog(XLocalization.Get("Tournament@button"),
                                           XLocalization.Get("tournament@closed"),
                                           XLocalization.Get("storygoto"), OnClickOkMessagePanel);
            }
        }

        /// <summary>
        /// The closed dialog also lands here while the mode is still locked, so in that case the
        /// outer checks fall through to the two fallback windows.
        /// </summary>
        private void OnClickOkMessagePanel()
        {
            if (ManagerModeLocker.IsAvailableTournamentMode())
            {
                if (PlayerDataManager.IsTournamentAvailable())
                {
                    MainMenuManager.Inst.ShowWindow(primaryWindowPrefab);
                }
                else
                {
                    // Seconds until the next tournament; zero or less takes the generic dialog
                    // branch below.
                    double nexTournament = PlayerDataManager.NextTournamentWillStartIn();

                    if (nexTournament > 0)
                    {
                        // The value is truncated to whole seconds. For example, 90061 seconds
                        // gives TotalDays 1.04, TotalHours 25.02 and TotalMinutes 1501, so the
                        // text gets " 1" day, " 1" hour and " 1" minute parts. Days, Hours and
                        // Minutes are the components of the span, not its totals.
                        var timeSpan = new System.TimeSpan(0, 0, (int)nexTournament);
                        string message = XLocalization.Get("Tournament@willstartsoon");
                        if (timeSpan.TotalDays > 1)
                        {
                            message += " " + timeSpan.Days + XLocalization.Get("Tournament@time@day");
                        }
                        if (timeSpan.TotalHours > 1)
                        {
                            message += " " + timeSpan.Hours + XLocalization.Get("Tournament@time@hour");
                        }
                        if (timeSpan.TotalMinutes > 0)
                        {
                            message += " " + timeSpan.Minutes + XLocalization.Get("Tournament@time@min");
                        }
                        MessagesManager.ShowDialog(XLocalization.Get("Tournament@notournament@head"),
                                                                          message);
                    }
                    else
                    {
                        MessagesManager.ShowDialog(XLocalization.Get("Tournament@notournament@head"),
                                                                          XLocalization.Get("Tournament@nextturnament"));
                    }
                }
            }
            else if (ManagerModeLocker.IsAvailableArenaMode())
            {
                MainMenuManager.Inst.ShowWindow(noTournamentWindowPrefab);
            }
            else
            {
                MainMenuManager.Inst.ShowWindow(noTournamentNoArenaWindowPrefab);
            }
        }
    }
}
