// Stands in for the Soomla store (in-app billing): a billing stand-in that answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        PurchasableVirtualItem[] GetGoods();
    }

    public class PurchasableVirtualItem
    {
        public string Name;
        public string Description;
        public string ItemId;
        public string ID { get { return ItemId; } }

        public PurchasableVirtualItem(string name, string description, string itemId)
        {
            Name = name;
            Description = description;
            ItemId = itemId;
        }
    }

    public static class StoreEvents
    {
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;

        static StoreEvents()
        {
            Host.Cleared += () =>
            {
                OnMarketPurchaseStarted = null;
                OnMarketPurchase = null;
                OnMarketPurchaseCancelled = null;
                OnRestoreTransactionsStarted = null;
                OnRestoreTransactionsFinished = null;
            };
        }

        internal static void PurchaseStarted(PurchasableVirtualItem item) { OnMarketPurchaseStarted?.Invoke(item); }
        internal static void Purchased(PurchasableVirtualItem item, string payload) { OnMarketPurchase?.Invoke(item, payload, new Dictionary<string, string>()); }
        internal static void PurchaseCancelled(PurchasableVirtualItem item) { OnMarketPurchaseCancelled?.Invoke(item); }
        internal static void RestoreStarted() { OnRestoreTransactionsStarted?.Invoke(); }
        internal static void RestoreFinished(bool success) { OnRestoreTransactionsFinished?.Invoke(success); }
    }

    public static class SoomlaStore
    {
        // No purchase is ever paid unless a test sets this.
        public static bool TestPaid;
        static PurchasableVirtualItem[] goods = new PurchasableVirtualItem[0];

        static SoomlaStore()
        {
            Host.Cleared += () => { TestPaid = false; goods = new PurchasableVirtualItem[0]; };
        }

        public static void Initialize(IStoreAssets assets)
        {
            goods = assets.GetGoods();
        }

        public static void BuyMarketItem(string productId, string payload)
        {
            PurchasableVirtualItem item = Array.Find(goods, g => g.ItemId == productId);
            if (item == null)
            {
                Debug.LogError("SoomlaStore: unknown product " + productId);
                return;
            }
            Debug.Log("SoomlaStore: buying " + productId + (TestPaid ? "" : ": not paid, cancelled"));
            StoreEvents.PurchaseStarted(item);
            // No market is contacted: the purchase ends, paid or cancelled according to TestPaid,
            // inside this call, where Soomla raises these events later from the market's reply.
            if (TestPaid) StoreEvents.Purchased(item, payload);
            else StoreEvents.PurchaseCancelled(item);
        }

        // Nothing was ever bought, so nothing is restored.
        public static void RestoreTransactions()
        {
            Debug.Log("SoomlaStore: restoring purchases: none found");
            StoreEvents.RestoreStarted();
            // Reports success at once with nothing restored, without asking any market as Soomla
            // does.
            StoreEvents.RestoreFinished(true);
        }
    }
}
