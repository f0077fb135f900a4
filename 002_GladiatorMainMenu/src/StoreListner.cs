/*
 * Implements the Unity IAP store listener. Init registers one consumable product with separate
 * Google Play and Mac App Store ids and starts initialization. OnInitialized keeps the controller
 * and extensions for later use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StoreListner : MonoBehaviour , IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;

    void Start()
    {

    }

    void Init()
    {

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct("100_gold_coins", ProductType.Consumable, new IDs{
                    {"100_gold_coins_google", GooglePlay.Name},{"100_gold_coins_mac", MacAppStore.Name},
            });

        UnityPurchasing.Initialize(this, builder);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Reports every purchase as complete at once, granting nothing here.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
    }
}
