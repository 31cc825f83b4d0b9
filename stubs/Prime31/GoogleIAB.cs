// Stand-in for Prime31's Google billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): billing is supported but nothing is paid, so a purchase fails ("unpaid") unless a test's own call sets GoogleIAB.TestPurchasesSucceed.
using System;
using System.Collections.Generic;

/// <summary>
/// Purchases, consumes and inventory queries finish on a later frame through GoogleIABManager's
/// events. Ownership is kept only in a list in this process, so buying an owned sku again fails
/// until it is consumed.
/// </summary>
public static class GoogleIAB
{
    /// <summary>Host/test switch: when true, purchaseProduct succeeds with a purchase of that product.</summary>
    public static bool TestPurchasesSucceed;

    static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

    public static void init(string publicKey)
    {
        // The public key is ignored, and billing is always reported as supported.
        ServiceCallbacks.NextFrame(GoogleIABManager.RaiseBillingSupported);
    }

    public static void purchaseProduct(string sku)
    {
        ServiceCallbacks.NextFrame(delegate
        {
            if (!TestPurchasesSucceed)
            {
                GoogleIABManager.RaisePurchaseFailed("unpaid: no payment was made for " + sku);
                return;
            }
            if (Find(sku) != null)
            {
                GoogleIABManager.RaisePurchaseFailed("item already owned: " + sku);
                return;
            }
            GooglePurchase p = new GooglePurchase();
            p.productId = sku;
            p.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
            owned.Add(p);
            GoogleIABManager.RaisePurchaseSucceeded(p);
        });
    }

    public static void consumeProduct(string sku)
    {
        ServiceCallbacks.NextFrame(delegate
        {
            GooglePurchase p = Find(sku);
            if (p == null)
            {
                GoogleIABManager.RaiseConsumePurchaseFailed("item not owned: " + sku);
                return;
            }
            owned.Remove(p);
            GoogleIABManager.RaiseConsumePurchaseSucceeded(p);
        });
    }

    public static void queryInventory(string[] skus)
    {
        ServiceCallbacks.NextFrame(delegate
        {
            // The requested skus are ignored: all owned purchases come back with an empty list of
            // sku details.
            GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(owned), new List<GoogleSkuInfo>());
        });
    }

    static GooglePurchase Find(string sku)
    {
        foreach (GooglePurchase p in owned)
            if (p.productId == sku) return p;
        return null;
    }
}

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void RaiseBillingSupported()
    {
        if (billingSupportedEvent != null) billingSupportedEvent();
    }

    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(purchases, skus);
    }

    internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
    {
        if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
    }

    internal static void RaisePurchaseFailed(string error)
    {
        if (purchaseFailedEvent != null) purchaseFailedEvent(error);
    }

    internal static void RaiseConsumePurchaseSucceeded(GooglePurchase purchase)
    {
        if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
    }

    internal static void RaiseConsumePurchaseFailed(string error)
    {
        if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error);
    }
}

public class GooglePurchase
{
    public enum GooglePurchaseState
    {
        Purchased,
        Canceled,
        Refunded
    }

    public string productId;
    public GooglePurchaseState purchaseState;

    public override string ToString()
    {
        return "<GooglePurchase> productId: " + productId + ", purchaseState: " + purchaseState;
    }
}

public class GoogleSkuInfo
{
}
