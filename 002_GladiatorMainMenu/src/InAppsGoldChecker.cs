/*
 * Grants any daily gold rewards due today, restores store purchases for each supported platform,
 * and hands products to the in-app manager as completed purchases. Start stores this component in
 * a static field for RestoreAllProducts. It also subscribes to the manager's start and end events,
 * which set _isOpened and switch child IAP buttons off and back on. SpawnIapWindow acts only while
 * that flag is false. It hides the current menu window, opens the manager prefab and queues the
 * product, and the manager's end event reopens the saved window once.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Linq;
using GladiatorMainMenu;

//Скрипт ответственый за проверку наличия новых наград за покупку товаров и их начисления
public class InAppsGoldChecker : MonoBehaviour
{
    [SerializeField] private Transform _prefub;
    /// <summary>
    /// Spawned by OnTransactionsRestored on success; if left unset, nothing is shown.
    /// </summary>
    [SerializeField] private Transform _prefubOnRestoreComplite;
    [SerializeField] private Transform _prefubOnRestoreFailed;

    [SerializeField] private Sprite _forDaylyReward;


    /// <summary>
    /// Stays null until Start runs, and RestoreAllProducts does nothing while it is null.
    /// </summary>
    static InAppsGoldChecker _inst;

    void Start()
    {
        _inst = this;

		InAppsManager.OnStartManager += OnShow;
		InAppsManager.OnEndManager += OnClose;

        CheckDaylyReward();
    }

    void CheckDaylyReward()
    {
        // Saved right away so the executed rewards are stored even when they sum to zero; rewards
        // of 100 and 250 show one message with 350.
        var goldRewards = GameData.GetGameData().TryExecuteRewardsOnCurrentDate();

        GameData.GetGameData().Save();

        int sum = 0;

        foreach (var reward in goldRewards)
            sum += reward.Gold;

        if (sum > 0)
            MessagesManager.ShowReward(_forDaylyReward, sum.ToString());
    }

    void OnDestroy()
    {
        InAppsManager.OnStartManager -= OnShow;
        InAppsManager.OnEndManager -= OnClose;
    }

    public static void RestoreAllProducts()
    {
        if (_inst != null)
            _inst.RestoreProducts();
    }

    private void RestoreProducts()
    {
        // The Microsoft branch passes no callback, so neither result prefab appears there.
        if (Application.platform == RuntimePlatform.WSAPlayerARM ||
            Application.platform == RuntimePlatform.WSAPlayerX64 ||
            Application.platform == RuntimePlatform.WSAPlayerX86)
        {
            CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IMicrosoftExtensions>().RestoreTransactions();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer ||
                 Application.platform == RuntimePlatform.OSXPlayer ||
                 Application.platform == RuntimePlatform.tvOS)
        {
            CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IAppleExtensions>().RestoreTransactions(OnTransactionsRestored);
        }
        else if (Application.platform == RuntimePlatform.Android &&
                 StandardPurchasingModule.Instance().appStore == AppStore.SamsungApps)
        {
            CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<ISamsungAppsExtensions>().RestoreTransactions(OnTransactionsRestored);
        }
        else if (Application.platform == RuntimePlatform.Android &&
                 StandardPurchasingModule.Instance().appStore == AppStore.CloudMoolah)
        {
            CodelessIAPStoreListener.Instance.ExtensionProvider.GetExtension<IMoolahExtension>().RestoreTransactionID((restoreTransactionIDState) => {
                // Only RestoreFailed and NotKnown count as failure; every other state reports
                // success.
                OnTransactionsRestored(restoreTransactionIDState != RestoreTransactionIDState.RestoreFailed && restoreTransactionIDState != RestoreTransactionIDState.NotKnown);
            });
        }
        else
        {
            Debug.LogWarning(Application.platform.ToString() + " is not a supported platform for the Codeless IAP restore button");
        }
    }

    void OnTransactionsRestored(bool result)
    {
        if (result)
        {
            if (_prefubOnRestoreComplite)
                Instantiate(_prefubOnRestoreComplite);
        }
        else
        {
            if (_prefubOnRestoreFailed)
                Instantiate(_prefubOnRestoreFailed);
        }
    }

    /// <summary>
    /// True between the manager's start and end events; SpawnIapWindow ignores calls while it is
    /// set.
    /// </summary>
    bool _isOpened;

    void OnShow()
    {
        _isOpened = true;

        // Passing true also finds buttons on inactive children.
        IAPButton[] buttons = GetComponentsInChildren<IAPButton>(true);

        foreach (var b in buttons)
        {
            b.enabled = false;
        }
    }

    void OnClose()
    {
        _isOpened = false;

        IAPButton[] buttons = GetComponentsInChildren<IAPButton>(true);

        foreach (var b in buttons)
        {
            b.enabled = true;
        }
    }


    public void SpawnIapWindow(Product p)
    {
        if (_isOpened == false)
        {
            // Non-consumables already recorded as bought are not granted a second time.
            if (GameData.GetGameData().ComplitedNonConcumeblePurchases.Contains(p.definition.id))
                return;


            if (MainMenuManager.WindowPrefubsStack.Count > 0)
            {
                // Peek runs before ShowPrevWindow so the window that is about to be hidden can be
                // reopened later.
                _prefabPrevWindow = MainMenuManager.WindowPrefubsStack.Peek();

                MainMenuManager.Inst.ShowPrevWindow();

                InAppsManager.OnEndManager += RestorePrevWindow;
            }


            // Set before Instantiate so the new manager's OnEnable does not close itself when the
            // device is offline.
            InAppsManager.workWithoutInternet = true;
            Instantiate(_prefub);


            InAppsManager.Instance.OnCompletePurchased(p);
        }
    }

    RectTransform _prefabPrevWindow = null;

    void RestorePrevWindow()
    {
        // Unsubscribes first, so each SpawnIapWindow call restores the window at most once.
        InAppsManager.OnEndManager -= RestorePrevWindow;

        if (_prefabPrevWindow == null)
            return;

        MainMenuManager.Inst.ShowWindow(_prefabPrevWindow);
        _prefabPrevWindow = null;
    }
}
