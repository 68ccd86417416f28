using UnityEngine;

// Sells the random button through the app store; every purchase or restore ends in exactly one call
// on iDelegate.
public class PurchaseManager : MonoBehaviour {

	public const string RandomButtonProductId = "random_button";

	public IPurchaseDelegate iDelegate;

	string randomButtonPrice;

	void Start () {

		// PurchaseMenu reads this back as "major.minor" to write the receipt.
		PlayerPrefs.SetString ("DeviceVersion", Application.version);

		AppStore.Connect (RandomButtonProductId, price => randomButtonPrice = price);
	}

	// true once the store has answered its start-up
	public bool isInitialized(){

		return randomButtonPrice != null;
	}

	public string CostOfRandomButton(){

		return randomButtonPrice;
	}

	public void BuyNonConsumable(){

		AppStore.Buy (RandomButtonProductId,
			() => iDelegate.PurchaseSuccessful (RandomButtonProductId),
			reason => iDelegate.PurchaseFailed (reason.ToString ()));
	}

	public void RestorePurchases(){

		if (AppStore.Restore (RandomButtonProductId)) {
			iDelegate.RestoreSuccessful (RandomButtonProductId);
		} else {
			iDelegate.RestoreFailed ("Nothing to restore");
		}
	}
}
