/*
 * Button that starts a purchase restore on pointer release and hides itself where no restore path
 * exists.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.Purchasing;

public class RestoreProductsBtn : MonoBehaviour , IPointerUpHandler
{

#region Disable on not styde plat
    /// <summary>
    /// Mirrors the branches of InAppsGoldChecker.RestoreProducts. Each supported platform or store
    /// returns early, and any other case deactivates the whole GameObject, so the button never
    /// offers a restore that would only log a warning.
    /// </summary>
    void OnEnable()
    {
        if (Application.platform == RuntimePlatform.WSAPlayerARM ||
            Application.platform == RuntimePlatform.WSAPlayerX64 ||
            Application.platform == RuntimePlatform.WSAPlayerX86)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
                 Application.platform == RuntimePlatform.OSXPlayer ||
                 Application.platform == RuntimePlatform.tvOS)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android &&
                 StandardPurchasingModule.Instance().appStore == AppStore.SamsungApps)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android &&
                 StandardPurchasingModule.Instance().appStore == AppStore.CloudMoolah)
        {
            return;
        }
        gameObject.SetActive(false);
    }
#endregion

    public void OnPointerUp(PointerEventData eventData)
    {
        // Does nothing until an InAppsGoldChecker has run Start.
        InAppsGoldChecker.RestoreAllProducts();
    }
}
