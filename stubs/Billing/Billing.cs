// Stand-in for the app store's billing: it knows no store prices and answers unpaid. Buy never
// reports a purchase, unless a test's own call switched it to.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Billing
{
    static bool _reportsPurchases;

    /// <summary>Product id to the store's price; the store gives none here.</summary>
    public static IDictionary<string, string> Prices { get; } = new Dictionary<string, string>();

    public static void Buy(Action onPurchased, string productId)
    {
        Debug.Log("Billing: " + productId + (_reportsPurchases ? " purchased" : " not paid"));
        if (_reportsPurchases && onPurchased != null) onPurchased();
    }

    /// <summary>For a test's own call only: the store reports the purchases it is asked for.</summary>
    public static void ReportPurchasesInTest(bool reports) { _reportsPurchases = reports; }
}
