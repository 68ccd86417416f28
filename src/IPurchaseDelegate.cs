/// <summary>
/// Callbacks that report the outcome of a store purchase or restore; each one receives a message
/// describing what happened, on success or on failure.
/// </summary>
public interface IPurchaseDelegate
{
    //
    // Summary:
    //     Called when a purchase fails.
    //
    // Parameters:
    //   message:
    //     A message describing the reason for failure.
    void PurchaseFailed(string message);
    //
    // Summary:
    //     Called after a purchase completes.
    //
    // Parameters:
    //   message:
    //     A message describing the purchase.
    void PurchaseSuccessful(string message);
    //
    // Summary:
    //     Called when attempted restore transactions fail.
    //
    // Parameters:
    //   message:
    //     A message describing the reason for failure.
    void RestoreFailed(string message);
    //
    // Summary:
    //     Called after previous transactions have been restored.
    //
    // Parameters:
    //   message:
    //     A message describing the restore.
    void RestoreSuccessful(string message);
}
