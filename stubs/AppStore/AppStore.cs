// Stand-in for the app store's billing service (an outside service): not rebuilt. It answers unpaid
// and never grants anything by itself; only a test's own call to AnswerPaid makes it answer paid.
using System;
using UnityEngine;

public static class AppStore
{
    static bool paid;

    /// <summary>For tests only: how the store answers the next purchases.</summary>
    public static void AnswerPaid(bool answer) { paid = answer; }

    /// <summary>Asks for a purchase; done(true) only when it was paid.</summary>
    public static void Purchase(string productId, Action<bool> done)
    {
        Engine.Print("app store: " + productId + (paid ? " paid" : " not paid"));
        done(paid);
    }
}
