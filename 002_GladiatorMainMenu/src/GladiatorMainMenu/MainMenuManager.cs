/*
 * Runs the main menu's window navigation. Shown windows are kept as prefabs on a static stack that
 * outlives this component, so Start rebuilds the top entry when the scene loads again. Each switch
 * destroys the current instance and instantiates a fresh copy, so no window keeps its state.
 * ShowWindow pushes, ForcePrevWindow pops and ShowPrevWindow asks the active window's IBackHandler
 * first; each of these sets the back, menu and settings buttons from the stack depth. Switches
 * that change the window raise OnSwitchActiveWindow and then ChangedWindow.
 */
using PeldaTia;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GladiatorMainMenu
{
    public class MainMenuManager : MonoBehaviour
    {
        /// <summary>
        /// Arguments are the panel types before and after the switch, Unknown when a window has no
        /// UiManageablePanel.
        /// </summary>
        public static event Action<UiManageablePanelType, UiManageablePanelType> ChangedWindow;

        [SerializeField]
        private RectTransform header;

        [SerializeField]
        private RectTransform _defaultWindow;

        [SerializeField]
        private RectTransform _containerForWindow;

        [SerializeField]
        private GameObject _backButton;

        [SerializeField]
        private GameObject _menuButton;

        [SerializeField]
        private GameObject _settingButton;

        [SerializeField]
        private Text _titleText;

        private RectTransform _activeWindow;

        public RectTransform ActiveWindow
        {
            get { return _activeWindow; }
        }

        public static Stack<RectTransform> WindowPrefubsStack
        {
            get { return _windowPrefubsStack; }
        }

        private static Stack<RectTransform> _windowPrefubsStack = new Stack<RectTransform>();

        public static Action OnSwitchActiveWindow;

        private static MainMenuManager _inst;
        public static MainMenuManager Inst
        {
            get { return _inst; }
        }

        private void Awake()
        {
            _inst = this;
            _backButton.GetComponent<Button>().onClick.AddListener(ShowPrevWindow);
            // The menu button also goes back one step, and is shown only when a single window is
            // on the stack.
            _menuButton.GetComponent<Button>().onClick.AddListener(ShowPrevWindow);
        }

        private void OnDestroy()
        {
            _inst = null;
        }

        // Use this for initialization
        void Start()
        {
            if (_windowPrefubsStack.Count > 0)
            {
                // Popping here is balanced by ShowWindow pushing the same prefab again, so the
                // stack keeps its depth.
                ShowWindow(_windowPrefubsStack.Pop());
            }
            else
            {
                ShowWindow(null);
            }
        }

        void Update()
        {
            // Escape offers to quit only on the root menu, with no in-app manager open and no
            // other back handler active.
            if (Input.GetKeyDown(KeyCode.Escape) && !_backButton.activeSelf && InAppsManager.Instance == null && KeyboardBackButton.CurrentActiveBack == null)
                MessagesManager.ShowDialog(XLocalization.Get("confirmExitTitle"), XLocalization.Get("confirmExitText"), XLocalization.Get("confirm"), XLocalization.Get("cancel"),
                    agreed =>
                    {
                        if (agreed)
                        {
                            Application.Quit();
                        }
                    });
        }

        public void ShowPrevWindow()
        {
            if (ActiveWindow == null)
            {
                ForcePrevWindow();
                return;
            }

            // A handler returning false keeps the window; if it throws, the exception is swallowed
            // and the window is left anyway.
            if (ActiveWindow.GetComponent<IBackHandler>() != null)
            {
                try
                {
                    var backHandler = ActiveWindow.GetComponent<IBackHandler>();
                    if (backHandler != null)
                    {
                        var ableBack = backHandler.Back();

                        if (ableBack)
                        {
                            ForcePrevWindow();
                        }

                        return;
                    }
                }
                catch
                {
                }
            }

            ForcePrevWindow();
        }

        public void ForcePrevWindow()
        {
            var active = GetWindowType(_activeWindow);

            // With zero or one entries there is nothing to go back to, so the default window is
            // shown and the stack emptied.
            if (_windowPrefubsStack.Count < 2)
            {
                ChangeActiveWindow(_defaultWindow);

                _windowPrefubsStack.Clear();

                _backButton.SetActive(false);
                _settingButton.SetActive(true);
                _menuButton.SetActive(false);

                if (OnSwitchActiveWindow != null)
                {
                    OnSwitchActiveWindow();
                }

                if (ChangedWindow != null)
                {
                    var newWindow = GetWindowType(_activeWindow);

                    ChangedWindow(active, newWindow);
                }

                return;
            }

            // The top is the window being left; the new top is re-instantiated from its prefab.
            _windowPrefubsStack.Pop();
            ChangeActiveWindow(_windowPrefubsStack.Peek());

            // One entry left means a first-level window, so the menu button replaces back.
            if (_windowPrefubsStack.Count < 2)
            {
                _backButton.SetActive(false);
                _settingButton.SetActive(false);
                _menuButton.SetActive(true);
            }
            else if (_windowPrefubsStack.Count == 0)
            {
                _windowPrefubsStack.Clear();

                _backButton.SetActive(false);
                _settingButton.SetActive(true);
                _menuButton.SetActive(false);
            }

            if (OnSwitchActiveWindow != null)
            {
                OnSwitchActiveWindow();
            }

            if (ChangedWindow != null)
            {
                var newWindow = GetWindowType(_activeWindow);
                ChangedWindow(active, newWindow);
            }
        }

        public void ShowWindow(RectTransform prefub, UiPanelArgs argument = null)
        {
            var active = GetWindowType(_activeWindow);

            // Null returns to the default window without raising either switch event.
            if (prefub == null)
            {
                ChangeActiveWindow(_defaultWindow);

                _windowPrefubsStack.Clear();
                _backButton.SetActive(false);
                _settingButton.SetActive(true);
                _menuButton.SetActive(false);
                return;
            }

            // Asking for the window already on top does nothing, so repeated clicks don't stack
            // duplicates.
            if (_windowPrefubsStack.Count > 0 &&
                 _windowPrefubsStack.Peek() == prefub)
            {
                return;
            }

            var addedWindow = ChangeActiveWindow(prefub);

            _windowPrefubsStack.Push(prefub);

            if (_windowPrefubsStack.Count > 1)
            {
                _backButton.SetActive(true);
                _menuButton.SetActive(false);
            }
            else if (_windowPrefubsStack.Count == 1)
            {
                _backButton.SetActive(false);
                _menuButton.SetActive(true);
            }

            // настрйоки доступны только в главном меню
            _settingButton.SetActive(false);

            // если есть аргумент передаём его окну
            if (argument != null)
            {
                // The argument reaches the new instance, not the prefab.
                var window = addedWindow.GetComponent<UiManageablePanel>();
                if (window != null)
                {
                    window.Init(argument);
                }
            }

            if (OnSwitchActiveWindow != null)
            {
                OnSwitchActiveWindow();
            }

            if (ChangedWindow != null)
            {
                var newWindow = GetWindowType(_activeWindow);

                ChangedWindow(active, newWindow);
            }
        }

        /// <summary>
        /// Делает активное окно
        /// Удаляет предыдущее
        /// </summary>
        /// <param name="changeWith">На какое окно надо переключиться</param>
        /// <returns>Созданное активное окно</returns>
        private RectTransform ChangeActiveWindow(RectTransform changeWith)
        {
            if (_activeWindow != null)
            {
                // Destroy takes effect at the end of the frame, so the old window is hidden first
                // to keep the two from overlapping for that frame.
                _activeWindow.gameObject.SetActive(false);
                Destroy(_activeWindow.gameObject);
            }

            // A prefab with its own Canvas is placed at the scene root and hides the header; other
            // windows go into the container keeping their local layout. changeWith must be
            // non-null, which ShowWindow ensures before calling.
            if (changeWith != null && changeWith.GetComponent<Canvas>() != null)
            {
                _activeWindow = Instantiate(changeWith);
                header.gameObject.SetActive(false);
            }
            else
            {
                _activeWindow = Instantiate(changeWith, _containerForWindow, false);
                header.gameObject.SetActive(true);
            }

            // The title key is the prefab's name, not the clone's, which Instantiate gives a
            // suffix.
            if (_titleText != null)
                _titleText.text = XLocalization.Get(changeWith.name);

            return _activeWindow;
        }

        private UiManageablePanelType GetWindowType(RectTransform window)
        {
            if (window == null) return UiManageablePanelType.Unknown;

            var panel = window.GetComponent<UiManageablePanel>();
            if (panel != null)
            {
                return panel.PanelType;
            }

            return UiManageablePanelType.Unknown;
        }
    }
}
