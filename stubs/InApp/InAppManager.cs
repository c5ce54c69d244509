// Stands in for the OpenIAB in-app billing plug-in: InAppManager, its PurchaseCallBack and
// OpenIABEventManager. Every purchase answers unpaid, unless a test has called SetPaid(true):
// it is static, so the host's `send`, which reaches instance methods only, cannot call it.
using System;
using UnityEngine;

public class InAppManager : Torronor.Singleton<InAppManager>
{
    private static bool paid;

    public void PurchaseProduct(string sku, Action<PurchaseCallBack> callback)
    {
        Debug.Log("[InApp] PurchaseProduct " + sku + ": " + (paid ? "paid" : "unpaid"));
        callback(new PurchaseCallBack { success = paid, sku = sku });
    }

    /// <summary>
    /// Only tests call it; nothing in the game or the example host does.
    /// </summary>
    public static void SetPaid(bool paid)
    {
        InAppManager.paid = paid;
    }
}

public class PurchaseCallBack
{
    public bool success;
    public string sku;
}

public class OpenIABEventManager : MonoBehaviour
{
}
