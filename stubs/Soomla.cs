// Stand-in for the Soomla Store billing SDK and its example window: no store is reached. A purchase
// answers unpaid; balances are kept with the PlayerPrefs, in memory for the run.
using System;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
    }

    public class PurchasableVirtualItem
    {
        public string ItemId;
    }

    public static class StoreEvents
    {
        public static Action OnSoomlaStoreInitialized;
        public static Action<PurchasableVirtualItem, string> OnItemPurchased;
    }

    public static class SoomlaStore
    {
        public static bool Initialized;

        public static void Initialize(IStoreAssets storeAssets)
        {
            Initialized = true;
            StoreEvents.OnSoomlaStoreInitialized?.Invoke();
        }
    }

    public static class StoreInventory
    {
        public static int GetItemBalance(string itemId) => PlayerPrefs.GetInt("store balance " + itemId);

        public static void BuyItem(string itemId) => Debug.Log("store: " + itemId + " not paid, the purchase does not complete");

        /// <summary>For tests only: completes a purchase of the item and raises OnItemPurchased.</summary>
        public static void CompletePurchaseForTest(string itemId)
        {
            PlayerPrefs.SetInt("store balance " + itemId, 1);
            StoreEvents.OnItemPurchased?.Invoke(new PurchasableVirtualItem { ItemId = itemId }, "");
        }
    }
}

namespace Soomla.Store.Example
{
    public class ExampleWindow : MonoBehaviour
    {
        public static void OpenWindow() => new GameObject("ExampleWindow").AddComponent<ExampleWindow>();
    }
}
