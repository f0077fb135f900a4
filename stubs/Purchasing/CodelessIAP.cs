// Stand-in for Unity IAP's codeless purchasing (IAPButton, CodelessIAPStoreListener): a button buys its product
// through the same refusing store as UnityPurchasing; results go to the enabled buttons of that product.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        void Awake()
        {
            var button = GetComponent<Button>();
            if (button != null) button.onClick.AddListener(PurchaseProduct);
        }

        void OnEnable() { CodelessIAPStoreListener.Instance.AddButton(this); }
        void OnDisable() { CodelessIAPStoreListener.Instance.RemoveButton(this); }

        public void PurchaseProduct()
        {
            CodelessIAPStoreListener.Instance.AddProduct(productId);
            CodelessIAPStoreListener.Instance.InitiatePurchase(productId);
        }
    }

    public class CodelessIAPStoreListener : IStoreListener
    {
        static CodelessIAPStoreListener instance;
        readonly List<IAPButton> buttons = new List<IAPButton>();
        readonly PurchasingStore store;

        CodelessIAPStoreListener()
        {
            store = new PurchasingStore(this);
        }

        public static CodelessIAPStoreListener Instance { get { return instance ?? (instance = new CodelessIAPStoreListener()); } }
        public IExtensionProvider ExtensionProvider { get { return store; } }

        internal void AddProduct(string productId)
        {
            if (!string.IsNullOrEmpty(productId)) store.AddProduct(new ProductDefinition(productId, ProductType.Consumable));
        }
        internal void AddButton(IAPButton button) { if (!buttons.Contains(button)) buttons.Add(button); }
        internal void RemoveButton(IAPButton button) { buttons.Remove(button); }
        internal void InitiatePurchase(string productId) { store.InitiatePurchase(productId); }

        List<IAPButton> ButtonsFor(Product product)
        {
            buttons.RemoveAll(b => b == null);
            return buttons.FindAll(b => b.productId == product.definition.id);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) { }
        public void OnInitializeFailed(InitializationFailureReason error) { }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            foreach (var button in ButtonsFor(e.purchasedProduct)) button.onPurchaseComplete.Invoke(e.purchasedProduct);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
        {
            foreach (var button in ButtonsFor(product)) button.onPurchaseFailed.Invoke(product, reason);
        }
    }
}
