// Stand-in for the phone's app store and its billing service, which do not run here. It answers
// unpaid: every purchase is declined and a restore finds nothing. Only a test's own call may make it
// approve payment, or make it unreachable. It keeps what was bought, so a second purchase of the
// same product fails as a duplicate and a restore then finds it.
using System;
using System.Collections.Generic;

public enum PurchaseFailureReason { PaymentDeclined, DuplicateTransaction }

public static class AppStore
{
    public const string price = "$0.99";

    /// <summary>Set by tests alone.</summary>
    public static bool reachable = true, approvesPayment;

    static readonly HashSet<string> bought = new HashSet<string>();

    /// <summary>Back to its first state: reachable, unpaid, nothing bought.</summary>
    public static void Reset()
    {
        reachable = true;
        approvesPayment = false;
        bought.Clear();
    }

    /// <summary>Answers with the product's price once the store is reached, else not at all.</summary>
    public static void Connect(string productId, Action<string> onReady)
    {
        if (reachable)
            onReady(price);
    }

    public static void Buy(string productId, Action onPaid, Action<PurchaseFailureReason> onFailed)
    {
        if (bought.Contains(productId))
            onFailed(PurchaseFailureReason.DuplicateTransaction);
        else if (!approvesPayment)
            onFailed(PurchaseFailureReason.PaymentDeclined);
        else
        {
            bought.Add(productId);
            onPaid();
        }
    }

    /// <summary>Whether the store finds the product among the user's purchases.</summary>
    public static bool Restore(string productId) => bought.Contains(productId);
}
