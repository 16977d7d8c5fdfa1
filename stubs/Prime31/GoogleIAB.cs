// Stands in for Prime31's Google in-app billing plugin (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo):
// plain billing that answers unpaid unless a test asks otherwise. Events are raised synchronously, inside the call.
using System;
using System.Collections.Generic;

/// <summary>A bought product.</summary>
public class GooglePurchase
{
    public GooglePurchase(string productId) { this.productId = productId; orderId = "test-order-" + Guid.NewGuid().ToString("N"); }

    public string productId { get; private set; }
    public string orderId { get; private set; }

    public override string ToString() => "<GooglePurchase> productId: " + productId + ", orderId: " + orderId;
}

/// <summary>A product's store listing.</summary>
public class GoogleSkuInfo
{
    public GoogleSkuInfo(string productId) { this.productId = productId; }

    public string productId { get; private set; }

    public override string ToString() => "<GoogleSkuInfo> productId: " + productId;
}

/// <summary>The billing events that GoogleIAB's calls answer with.</summary>
public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void RaiseBillingSupported() => billingSupportedEvent?.Invoke();
    internal static void RaiseQueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) => queryInventorySucceededEvent?.Invoke(p, s);
    internal static void RaisePurchaseSucceeded(GooglePurchase p) => purchaseSucceededEvent?.Invoke(p);
    internal static void RaisePurchaseFailed(string error) => purchaseFailedEvent?.Invoke(error);
    internal static void RaiseConsumePurchaseSucceeded(GooglePurchase p) => consumePurchaseSucceededEvent?.Invoke(p);
}

/// <summary>Billing calls. Nothing is owned and every purchase fails, except the one a test's own call
/// (TestMakeNextPurchasePay) lets through.</summary>
public static class GoogleIAB
{
    static bool nextPurchasePays;
    static readonly Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();

    /// <summary>FOR TESTS ONLY: the next purchaseProduct succeeds (purchaseSucceededEvent) instead of
    /// failing. The game never calls this.</summary>
    public static void TestMakeNextPurchasePay() { nextPurchasePays = true; }

    /// <summary>Answers billingSupportedEvent.</summary>
    public static void init(string publicKey)
    {
        Console.Error.WriteLine("GoogleIAB: init");
        GoogleIABManager.RaiseBillingSupported();
    }

    /// <summary>Answers queryInventorySucceededEvent with empty lists: nothing owned, no listings.</summary>
    public static void queryInventory(string[] skus)
    {
        Console.Error.WriteLine("GoogleIAB: queryInventory " + string.Join(",", skus ?? new string[0]));
        GoogleIABManager.RaiseQueryInventorySucceeded(new List<GooglePurchase>(), new List<GoogleSkuInfo>());
    }

    /// <summary>Answers purchaseFailedEvent("Purchase Failed."), or, once after TestMakeNextPurchasePay,
    /// purchaseSucceededEvent with a purchase of that sku (owned until consumed).</summary>
    public static void purchaseProduct(string sku, string developerPayload = "")
    {
        bool pays = nextPurchasePays;
        nextPurchasePays = false;
        Console.Error.WriteLine("GoogleIAB: purchaseProduct " + sku + (pays ? " -> paid" : " -> failed"));
        if (!pays) { GoogleIABManager.RaisePurchaseFailed("Purchase Failed."); return; }
        var purchase = new GooglePurchase(sku);
        owned[sku] = purchase;
        GoogleIABManager.RaisePurchaseSucceeded(purchase);
    }

    /// <summary>Consumes an owned sku: answers consumePurchaseSucceededEvent. A sku not owned is only logged
    /// (no failure event: the game's listener answers a failure by consuming again).</summary>
    public static void consumeProduct(string sku)
    {
        if (sku == null || !owned.TryGetValue(sku, out var purchase))
        {
            Console.Error.WriteLine("GoogleIAB: consumeProduct " + sku + " -> not owned");
            return;
        }
        owned.Remove(sku);
        Console.Error.WriteLine("GoogleIAB: consumeProduct " + sku);
        GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
    }
}
