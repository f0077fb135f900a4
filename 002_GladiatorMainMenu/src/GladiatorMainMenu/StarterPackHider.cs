/*
 * Hides starter pack purchase buttons once any product of their pack has been bought. Each
 * PackOfIAps groups the IAP buttons for one pack. UpdateContent compares their product ids with
 * the completed non-consumable purchases in GameData and shows or hides the whole group together.
 * It runs in Awake and again after every purchase reported through InAppsManager.OnEndPurchase.
 */
using Game.Framework;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GladiatorMainMenu
{
    public class StarterPackHider : MonoBehaviour
    {
        [Serializable]
        private class PackOfIAps
        {
            [SerializeField]
            public List<IAPButton> packOfIAps = new List<IAPButton>();
        }

        [SerializeField]
        private List<PackOfIAps> starterPackItems = new List<PackOfIAps>();
        
        /// <summary>
        /// Subscribing in Awake and unsubscribing in OnDestroy keeps the handler registered while
        /// the object is disabled, so hidden buttons still refresh after purchases.
        /// </summary>
        private void Awake()
        {
            Subscribe();
            UpdateContent();
        }

        private void Subscribe()
        {
            InAppsManager.OnEndPurchase += OnPurchaseComplete;
        }

        private void OnPurchaseComplete(int gold)
        {
            UpdateContent();
        }

        private void Unsubscribe()
        {
            InAppsManager.OnEndPurchase -= OnPurchaseComplete;
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void UpdateContent()
        {
            GameData gameData = GameData.GetGameData();
            foreach (PackOfIAps variants in starterPackItems)
            {
                bool isPackPurchased = false;
                foreach (IAPButton iap in variants.packOfIAps)
                {
                    if (gameData.ComplitedNonConcumeblePurchases.Find(x => x.Equals(iap.productId)) != null)
                    {
                        isPackPurchased = true;
                        break;
                    }
                }
                foreach (IAPButton iap in variants.packOfIAps)
                {
                    iap.gameObject.SetActive(!isPackPurchased);
                }
            }
        }
    }
}
