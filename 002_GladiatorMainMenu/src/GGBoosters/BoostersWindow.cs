/*
 * Booster selection window shown before a tournament or arena fight. Show and ShowArenaWindow
 * store the fight and close callbacks in static fields and open the tournament or arena prefab.
 * They open it directly through MainMenuManager when a main menu exists, or otherwise push it onto
 * a stack and switch to the main menu scene. Start gives every child booster button the window's
 * button type. Going to fight turns the bought flags into one-battle multipliers for
 * BoostersControllerOnSingleBtl and clears them. Closing runs the close callback and refunds any
 * arena bet.
 */
using UnityEngine;
using GladiatorMainMenu;
using System;

namespace GGBoosters
{
    public class BoostersWindow : MonoBehaviour, IBackHandler
    {

        private static System.Action _onGoToFightClick;
        private static System.Action _onCloseClick;

        private BoosterButtonType _boosterButtonType;

        /// <summary>
        /// Confirmation panel that the first Back shows when a booster has been bought.
        /// </summary>
        [SerializeField]
        private GameObject _closePanel;
        [SerializeField]
        private bool _deathmatch;
        private int demandedGold;


        void Start()
        {
            // _deathmatch is set per prefab, and here it only picks the analytics naming the
            // buttons use.
            if (_deathmatch)
                _boosterButtonType = BoosterButtonType.Arena;
            else
                _boosterButtonType = BoosterButtonType.Tournament;

            foreach (BoosterBtn btn in GetComponentsInChildren<BoosterBtn>())
            {
                btn.BoosterButtonType = this._boosterButtonType;
                btn.Init();
            }

            foreach (BoosterForAdsBtn btn in GetComponentsInChildren<BoosterForAdsBtn>())
            {
                btn.BoosterButtonType = this._boosterButtonType;
                btn.Init();
            }
        }

        //=============Этот вариант используеться только в Турнире после выигрышной боёвки

        public static void Show(System.Action onGoToFightClick, System.Action onCloseClick = null)
        {
            // Static, so the callbacks outlive this call and are read by whichever window instance
            // later handles fight or close; each Show overwrites the previous pair.
            _onCloseClick = onCloseClick;
            _onGoToFightClick = onGoToFightClick;

            // Without a main menu instance, the prefab is pushed onto the static
            // WindowPrefubsStack and the main menu scene is loaded. GoToFightInvoke later pops one
            // entry if the stack is not empty.
            if (MainMenuManager.Inst == null)
            {
                MainMenuManager.WindowPrefubsStack.Push((RectTransform)Resources.Load("Boosters" + "/" + "CanvasBoosters", typeof(RectTransform)));

                SceneSwitcher.SwitchScene(Scene.MainMenu);
            }
            else
                MainMenuManager.Inst.ShowWindow((RectTransform)Resources.Load("Boosters" + "/" + "CanvasBoosters", typeof(RectTransform)), null);
        }

        //=============Этот вариант используеться только в Арене

        public static void ShowArenaWindow(System.Action onGoToFightClick, System.Action onCloseClick = null)
        {
            _onCloseClick = onCloseClick;
            _onGoToFightClick = onGoToFightClick;

            if (MainMenuManager.Inst == null)
            {
                MainMenuManager.WindowPrefubsStack.Push((RectTransform)Resources.Load("Boosters" + "/" + "CanvasBoostersArena", typeof(RectTransform)));

                SceneSwitcher.SwitchScene(Scene.MainMenu);
            }
            else
                MainMenuManager.Inst.ShowWindow((RectTransform)Resources.Load("Boosters" + "/" + "CanvasBoostersArena", typeof(RectTransform)), null);
        }

        /// <summary>
        /// Bought flags become multipliers of 1.2 for attack and 1.5 for block, and then both flags
        /// are cleared, so a purchase pays for one fight. Clearing the flags also raises
        /// BuyedBoosters.OnSomeChanges.
        /// </summary>
        public void GoToFightInvoke()
        {
            if (BuyedBoosters.IsBuyed(BoostersTypes.attack))
                BoostersControllerOnSingleBtl.AttackMultiplier = 1.2f;

            if (BuyedBoosters.IsBuyed(BoostersTypes.block))
                BoostersControllerOnSingleBtl.BlockMultiplier = 1.5f;

            BuyedBoosters.SetBuyed(BoostersTypes.attack, false);
            BuyedBoosters.SetBuyed(BoostersTypes.block, false);


            if (MainMenuManager.WindowPrefubsStack != null && MainMenuManager.WindowPrefubsStack.Count > 0)
                MainMenuManager.WindowPrefubsStack.Pop();

            if (_onGoToFightClick != null)
                _onGoToFightClick();
        }

        public void OnClickBackButton()
        {
            MainMenuManager.Inst.ShowPrevWindow();
        }

        /// <summary>
        /// Every branch returns false. With a booster bought, the first Back opens the close panel,
        /// and a second Back with the panel still active closes the window. Without boosters it
        /// closes at once.
        /// </summary>
        public bool Back()
        {
            if (BuyedBoosters.IsBuyed(BoostersTypes.attack) || BuyedBoosters.IsBuyed(BoostersTypes.block))
            {
                if (!_closePanel.activeSelf)
                {
                    _closePanel.SetActive(true);
                    return false;
                }
                else
                {
                    DestroyWindow();
                    return false;
                }
            }
            else
            {
                DestroyWindow();
                return false;
            }
        }

        /// <summary>
        /// The close callback runs before the refund and before the window goes. The window is
        /// destroyed when no MainMenuManager exists and is otherwise replaced by the previous
        /// window.
        /// </summary>
        public void DestroyWindow()
        {
            if (_onCloseClick != null)
                _onCloseClick();

            ReturnGold();
            if (MainMenuManager.Inst == null)
                Destroy(this.gameObject);
            else
                MainMenuManager.Inst.ForcePrevWindow();
        }

        void OnCancel(bool result)
        {

        }

        /// <summary>
        /// Refunds the selected arena's configured bet, not the value of DMSettings.CurrentBet
        /// itself. Zeroing CurrentBet first keeps a second close from refunding again.
        /// </summary>
        void ReturnGold()
        {
            if (DMSettings.CurrentBet > 0)
            {
                DMSettings.CurrentBet = 0;
                GameData.GetGameData().CurrentGold += DMAsset.Instance.ArenaConfigurations[DMSettings.SelectedArenaIndex].Bet;
                GameData.GetGameData().Save();
            }
        }
    }
}
