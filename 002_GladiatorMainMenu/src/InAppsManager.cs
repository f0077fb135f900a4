/*
 * Runs the in-app purchase panel and applies purchase results. OnEnable rebuilds the
 * product-to-gold map and raises OnStartManager. It closes the panel when offline unless forced,
 * opens the starter pack on the first counted open, and shows the gold-deficit panel when a
 * matching pack exists. Store triggers push results onto static stacks, and Update pops one per
 * frame once 0.1 s of unscaled time has passed since the latest push. A completed purchase grants
 * gold or items, records and saves it, shows a reward and raises OnEndPurchase. A failure spawns
 * an error panel, and OnDisable raises OnEndManager.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Linq;

public class InAppsManager : MonoBehaviour
{
    /// <summary>
    /// Gold the player is short of. While above zero, opens are not counted and the deficit panel
    /// may show; after a completed purchase the panel closes and this resets to 0.
    /// </summary>
    public static int difficitGold = 0;
    public static bool showDificitGoldMessage = false;

    /// <summary>
    /// Inspector source for _goldsForProductID; a repeated productID makes Dictionary.Add throw in
    /// OnEnable.
    /// </summary>
    [SerializeField] private GoldForPurchaseReward[] _goldForPurchaseRewards = new GoldForPurchaseReward[0];

    [SerializeField] private GameObject _purchaseCompletePanelPrefab;
    [SerializeField] private GameObject _errorPurchasePanelPrefab;
    [SerializeField] private GameObject _starterPacksPanel;
    [SerializeField] private GameObject _dificitGoldBuyPanel;
    [SerializeField] private Button _starterPackButton;

    /// <summary>
    /// Indexed by fixed positions 0 to 8 in OnCompletePurchasedDelayed, so buying gold200000 needs
    /// at least nine entries.
    /// </summary>
    [SerializeField] private Sprite[] _sprites = new Sprite[0];

    //если имеется префаб _errorPurchasePanelPrefab, то параметры диаологового окна настраиваются на нем

    [SerializeField] private string _internetErrorTitleLocKey = "internet not found";
    [SerializeField] private string _internetErrorDescriptionLocKey = "please, check you internet";

    [SerializeField] private string _purchaseErrorTitleLocKey = "purchase error title";
    [SerializeField] private string _purchaseErrorDescriptionLocKey = "purchase error description";

    private Dictionary<string, int> _goldsForProductID = new Dictionary<string, int>();

    /// <summary>
    /// When set, OnCloseInAppPanel returns at once and also leaves workWithoutInternet unchanged.
    /// </summary>
    [SerializeField] private bool _dontDestroyOnClose;
    [SerializeField] private bool backOnClose;//on close this panel call ShowPreviousWindow

    /// <summary>
    /// Static, so queued results outlive a single manager instance; as stacks, the most recent
    /// result is handled first.
    /// </summary>
    private static Stack<Product> _completedPurchases = new Stack<Product>();
    private static Stack<FailedPurchase> _failedPurchases = new Stack<FailedPurchase>();

    /// <summary>
    /// Each trigger pushes this 0.1 s past the current unscaled time, so results wait until 0.1 s
    /// after the latest trigger.
    /// </summary>
    private static float _timeToChecResults = 0;

    public int GetGoldByProductID( string id)
    {
        // Throws KeyNotFoundException for an id missing from _goldForPurchaseRewards.
        return _goldsForProductID[id];
    }

    /// <summary>
    /// Returns the cheapest pack whose gold is at least goldCount, else the largest pack. With
    /// {a:1000, b:5000, c:10000}, 3000 gives b (1000 is skipped, then b replaces nothing and c is
    /// larger) and 20000 gives c. Equal values keep the first one met, an empty map throws from
    /// First, and a product with an empty id is treated as no match.
    /// </summary>
    public string GetProductIDByGold(int goldCount)
    {
        var minStarterPackProductValue = new KeyValuePair<string, int>(string.Empty, 0);

        foreach(KeyValuePair<string,int> kvp in _goldsForProductID)
        {
            if (kvp.Value < goldCount)
                continue;

            if (minStarterPackProductValue.Key == string.Empty)
                minStarterPackProductValue = kvp;
            else
            {

                if (minStarterPackProductValue.Value > kvp.Value)
                    minStarterPackProductValue = kvp;
            }
        }

        if (minStarterPackProductValue.Key == string.Empty && minStarterPackProductValue.Value == 0)
            minStarterPackProductValue = _goldsForProductID.First(s => s.Value == _goldsForProductID.Max(kvp => kvp.Value));

        return minStarterPackProductValue.Key;
    }

    /// <summary>
    /// Lets OnEnable continue without a connection; OnCloseInAppPanel clears it.
    /// </summary>
    public static bool workWithoutInternet = false;

    public static System.Action OnStartManager;
    public static System.Action OnEndManager;
    public static System.Action<int> OnEndPurchase;

    //Счетчик количества открытий панели InAppManager за игровую сессию
    private static int _timesInAppsOpenedPerSession = 0;

    /// <summary>
    /// Assigned in Awake, so the most recently awakened manager wins.
    /// </summary>
    public static InAppsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // Rebuilt on every enable from the serialized list.
        _goldsForProductID = new Dictionary<string, int>();

        foreach (GoldForPurchaseReward gpr in _goldForPurchaseRewards)
        {
            _goldsForProductID.Add(gpr.productID, gpr.goldReward);
        }

        // Raised before the connectivity check, so listeners hear it even when the panel closes at
        // once.
        if (OnStartManager != null)
            OnStartManager();

        if (Application.internetReachability == NetworkReachability.NotReachable && workWithoutInternet == false)
        {
            //show message 
            MessagesManager.ShowDialog(XLocalization.Get("internetErrorTitle"), XLocalization.Get("in-apps-internet-description-v2"));
            OnCloseInAppPanel();
            return;
        }

        // Opens made to cover a gold deficit are not counted.
        if (difficitGold == 0)
        {
            _timesInAppsOpenedPerSession++;
        }

        if(_starterPackButton!=null)
        {

            // A recorded non-consumable hides the starter button. Otherwise it is clicked while
            // the counter equals 1, which covers the first counted open and any deficit opens that
            // follow it before another counted open.
            if (GameData.GetGameData().ComplitedNonConcumeblePurchases.Any())
            {
                _starterPackButton.gameObject.SetActive(false);
            }
            else if (_timesInAppsOpenedPerSession == 1)
            {
                _starterPackButton.onClick.Invoke();
            }
        }

        // Shown only if a deficit is set, the message flag is on and GetProductIDByGold finds a
        // product.
        if (_dificitGoldBuyPanel != null && difficitGold > 0 && showDificitGoldMessage && GetProductIDByGold(difficitGold) != string.Empty)
        {
            _dificitGoldBuyPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Repeats the OnEnable deficit check for calls made after the panel is already open.
    /// </summary>
    public void OpenDeficiencyGold( )
    {

        if (_dificitGoldBuyPanel != null && difficitGold > 0 && showDificitGoldMessage && GetProductIDByGold(difficitGold) != string.Empty)
        {
            _dificitGoldBuyPanel.SetActive(true);
        }
    }

    private void Update()
    {
        if (Time.unscaledTime <= _timeToChecResults)
            return;

        // Completed results are drained before failed ones, and at most one result is handled per
        // frame.
        if (_completedPurchases.Count>0)
        {
            OnCompletePurchasedDelayed( _completedPurchases.Pop());
            return;
        }
        
        if (_failedPurchases.Count>0)
        {
            OnFailPurchaseDelayed(_failedPurchases.Pop());
            return;
        }
    }

    //Trigger
    public void OnCompletePurchased(Product product)
    {
        // Only queues the product; granting waits for Update.
        _timeToChecResults = Time.unscaledTime + 0.1f;
        _completedPurchases.Push(product);
    }

    private void OnCompletePurchasedDelayed(Product product)
    {
        if (product == null)
            return;

        //Определение награды за покупку если существует
        bool getFreePacks = false;

        // Fallback icon for ids that set none, such as the strength pack or an unknown id.
        Sprite displayIcon = Sprite.Create(new Texture2D(32,32), new Rect(), Vector2.one);
        int goldReward = 0;

        // Starter packs are recorded as non-consumable, which later hides the starter button and
        // blocks SpawnIapWindow for them. Special packs are recorded as consumable, gold packs add
        // their configured gold, and the strength pack adds 10 to MaxSterngth.
        switch (product.definition.id)
        {
            case "com.lornemex.gg.start.pack.low":
                GameData.GetGameData().AddComplitedNonConsameblePurchase("com.lornemex.gg.start.pack.low" );
                getFreePacks = true;
                displayIcon = _sprites[5];
                MediatorUnityAnalytics.SendEvent("Purchase_InApp_StarterPackLow", AnalyticEventOnBtnUp.dictionryForAnalityc);
                break;
            case "com.lornemex.gg.start.pack.medium":
                GameData.GetGameData().AddComplitedNonConsameblePurchase("com.lornemex.gg.start.pack.medium");
                getFreePacks = true;
                displayIcon = _sprites[6];
                MediatorUnityAnalytics.SendEvent("Purchase_InApp_StarterPackMedium", AnalyticEventOnBtnUp.dictionryForAnalityc);
                break;

            case "com.gg.special.1499":
                GameData.GetGameData().AddCompletedConsumablePurchase(product.definition.id);
                displayIcon = _sprites[5];
                getFreePacks = true;
                break;

            case "com.gg.special.3790":
                GameData.GetGameData().AddCompletedConsumablePurchase(product.definition.id);
                displayIcon = _sprites[5];
                getFreePacks = true;
                break;
            case "com.gg.special.7490":
                GameData.GetGameData().AddCompletedConsumablePurchase(product.definition.id);
                displayIcon = _sprites[5];
                getFreePacks = true;
                break;

            case "gold1000":
                // Throws if this id is not in _goldForPurchaseRewards.
                goldReward += GetGoldByProductID(product.definition.id);

                displayIcon = _sprites[0];

                break;
            case "gold5000":

                goldReward += GetGoldByProductID(product.definition.id);

                displayIcon = _sprites[1];
                break;
            case "gold10000":
                goldReward += GetGoldByProductID(product.definition.id);

                displayIcon = _sprites[2];
                break;

            case "gold20000":
                goldReward += GetGoldByProductID(product.definition.id);

                displayIcon = _sprites[3];
                break;
            case "gold30000":
                goldReward += GetGoldByProductID(product.definition.id);

                displayIcon = _sprites[7];
                break;
            case "gold140000":

                goldReward += GetGoldByProductID(product.definition.id);

                displayIcon = _sprites[4];
                break;
            case "gold200000":
                goldReward += GetGoldByProductID(product.definition.id);

                displayIcon = _sprites[8];
                break;

            case "strenght.pack":
                GameData.GetGameData().MainCharacter.MaxSterngth += 10;
                break;
            default:
                Debug.Log("Uncorrect product.definition.id");
                break;
        }

        // Saves even when goldReward is 0, so recorded purchases and stat changes are stored.
        GameData.GetGameData().CurrentGold += goldReward;
        GameData.GetGameData().Save();

        // Gold packs show the amount; anything else shows the store's localized title.
        if (goldReward > 0)
            MessagesManager.ShowReward(displayIcon, goldReward.ToString());
        else
            MessagesManager.ShowReward(displayIcon, product.metadata.localizedTitle);

        if (OnEndPurchase != null)
            OnEndPurchase(goldReward);

        // The panel closes after a deficit purchase, a forced offline open or any pack.
        if (difficitGold > 0 || workWithoutInternet || getFreePacks)
        {
            OnCloseInAppPanel();
        }

        if (difficitGold > 0)
        {
            difficitGold = 0;

            if (_dificitGoldBuyPanel != null)
            {
                _dificitGoldBuyPanel.SetActive(false);
            }
        }
    }

    //Trigger
    public void OnFailPurchase(Product product, PurchaseFailureReason purchaseFailureReason)
    {
        // Only queues the failure; the error panel is built later in Update.
        _timeToChecResults = Time.unscaledTime + 0.1f;
        _failedPurchases.Push(new FailedPurchase(product, purchaseFailureReason));
    }

    private void OnFailPurchaseDelayed(FailedPurchase failedProduct)
    {
        Product product = failedProduct.product;
        PurchaseFailureReason purchaseFailureReason = failedProduct.purchaseFailureReason;

        // The panel is always created under the parent Canvas. For ExistingPurchasePending and
        // UserCancelled it is closed at once through its own OnClose, and unlisted reasons leave
        // it as spawned.
        GameObject obj = Instantiate(_errorPurchasePanelPrefab, GetComponentInParent<Canvas>().transform);

        switch (purchaseFailureReason)
        {

            case PurchaseFailureReason.DuplicateTransaction:
                obj.GetComponent<InAppsErrorPanel>().SetPanel(_internetErrorTitleLocKey, _internetErrorDescriptionLocKey);
                break;

            case PurchaseFailureReason.ExistingPurchasePending:
                obj.GetComponent<InAppsErrorPanel>().OnClose();
                break;

            case PurchaseFailureReason.Unknown:
                obj.GetComponent<InAppsErrorPanel>().SetPanel(_internetErrorTitleLocKey, _internetErrorDescriptionLocKey);
                break;

            case PurchaseFailureReason.ProductUnavailable:
                obj.GetComponent<InAppsErrorPanel>().SetPanel(_internetErrorTitleLocKey, _internetErrorDescriptionLocKey);
                break;

            case PurchaseFailureReason.UserCancelled:
                obj.GetComponent<InAppsErrorPanel>().OnClose();
                break;

            case PurchaseFailureReason.PaymentDeclined:
                // Only a declined payment uses the purchase texts and passes the product id.
                obj.GetComponent<InAppsErrorPanel>().SetPanel(_purchaseErrorTitleLocKey, _purchaseErrorDescriptionLocKey, product.definition.id);
                break;

            case PurchaseFailureReason.SignatureInvalid:
                obj.GetComponent<InAppsErrorPanel>().SetPanel(_internetErrorTitleLocKey, _internetErrorDescriptionLocKey);
                break;

            case PurchaseFailureReason.PurchasingUnavailable:
                obj.GetComponent<InAppsErrorPanel>().SetPanel(_internetErrorTitleLocKey, _internetErrorDescriptionLocKey);
                break;
            default:
                break;
        }

        // Listeners receive 0 to mark the purchase as ended without gold.
        if (OnEndPurchase != null)
            OnEndPurchase(0);
    }

    public void OnCloseDeficuitGoldBuyPanel()
    {
        if (_dificitGoldBuyPanel != null)
        {
            _dificitGoldBuyPanel.SetActive(false);
        }
    }

    /// <summary>
    /// With backOnClose it returns to the previous menu window if a menu manager exists; otherwise
    /// it destroys the whole parent Canvas.
    /// </summary>
    public void OnCloseInAppPanel()
    {
        if (_dontDestroyOnClose)
            return;
        
        workWithoutInternet = false;

        if (backOnClose)
        {
            if (GladiatorMainMenu.MainMenuManager.Inst!=null)
                GladiatorMainMenu.MainMenuManager.Inst.ShowPrevWindow();
        }
        else
            Destroy(GetComponentInParent<Canvas>().gameObject);
    }




    private void OnDisable()
    {
        MediatorUnityAnalytics.SendEvent("InApp_Window_Close", AnalyticEventOnBtnUp.dictionryForAnalityc);
        // Cleared so the next open does not show the deficit panel unless it is requested again.
        showDificitGoldMessage = false;
        if (OnEndManager != null)
            OnEndManager();
    }

    /// <summary>
    /// Serializable so the pairs can be edited as _goldForPurchaseRewards in the inspector.
    /// </summary>
    [System.Serializable]
    public struct GoldForPurchaseReward
    {
        [SerializeField]
        public string productID;
        [SerializeField]
        public int goldReward;
    }
    /// <summary>
    /// Pairs a product with its failure reason so both can wait on one stack.
    /// </summary>
    private struct FailedPurchase
    {
        private Product _product;
        private PurchaseFailureReason _purchaseFailureReason;

        public FailedPurchase(Product product, PurchaseFailureReason purchaseFailureReason)
        {
            _product = product;
            _purchaseFailureReason = purchaseFailureReason;
        }

        public Product product { get { return _product; } }
        public PurchaseFailureReason purchaseFailureReason { get { return _purchaseFailureReason; } }
    }
}
