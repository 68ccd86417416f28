using UnityEngine;

public class PurchaseMenu : MonoBehaviour, IPurchaseDelegate {

	public GameObject mainMenu;
	public GameObject throbber;
	public PurchaseManager purchaseManager;

	public UnityEngine.UI.Button restoreButton;

	void Start(){

		// The restore button is left only on the iPhone and macOS players.
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer) {
			restoreButton.gameObject.SetActive (false);
		}

	}


	public void DidTapPurchase(){

		// The store must be initialized before the price can be read or a purchase started.
		if (!purchaseManager.isInitialized ()) {
			MessageBox msgBox = Instantiate (Resources.Load<MessageBox> ("Prefabs/MessageBox"));
			msgBox.SetUp ("Much Error", "Cannot reach store. Please make sure you are connected to the internet and try again.");
			msgBox.transform.SetParent (transform.parent, false);

		} else {

			ConfirmBox confirmBox = Instantiate (Resources.Load<ConfirmBox> ("Prefabs/ConfirmBox"));
			string price = purchaseManager.CostOfRandomButton ();
			confirmBox.SetUp ("Purchase Random Button for " + price + "?", "The random button will make Doge choose a random word from memory and will appear in the menu.",
				this.DidCancelPurchase, this.DidConfirmPurchase, "Purchase");
			confirmBox.transform.SetParent (transform.parent, false);
		}


	}


	public void DidCancelPurchase(){
		throbber.SetActive (false);
	}

	public void DidConfirmPurchase(){
		throbber.SetActive (true);
		// The delegate is set before the request starts so the result callbacks come back to this
		// menu.
		purchaseManager.iDelegate = this;
		purchaseManager.BuyNonConsumable ();
	}


	public void DidTapRestore(){

		if (!purchaseManager.isInitialized ()) {
			MessageBox msgBox = Instantiate (Resources.Load<MessageBox> ("Prefabs/MessageBox"));
			msgBox.SetUp ("Much Error", "Cannot reach store. Please make sure you are connected to the internet and try again.");
			msgBox.transform.SetParent (transform.parent, false);

		} else {

			ConfirmBox confirmBox = Instantiate (Resources.Load<ConfirmBox> ("Prefabs/ConfirmBox"));

			// Every platform other than iPhone and macOS is labelled Google Play.
			string storeName = "Google Play";

			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
				storeName = "App Store";
			}

			confirmBox.SetUp ("Restore Previous Purchase?", "If you have already purchased the random button with your "+ storeName +" account, you can re-download the purchase free-of-charge!",
				this.DidCancelRestore, this.DidConfirmRestore, "Restore");
			confirmBox.transform.SetParent (transform.parent, false);
		}


	}


	public void DidCancelRestore(){
		throbber.SetActive (false);
	}

	public void DidConfirmRestore(){
		throbber.SetActive (true);
		purchaseManager.iDelegate = this;
		purchaseManager.RestorePurchases ();
	}



	public void DidTapBack(){
		
		mainMenu.SetActive (true);
		this.gameObject.SetActive(false);
	}

	public void PurchaseFailed(string message){
		throbber.SetActive (false);

		// A duplicate transaction is handled as a restore, so the button still unlocks.
		if (message == "DuplicateTransaction") {
			this.RestoreSuccessful (message);
			return;
		}

		MessageBox msgBox = Instantiate (Resources.Load<MessageBox> ("Prefabs/MessageBox"));

		msgBox.SetUp ("Uh oh", "Something went wrong with the transaction. Please try again later.");
		msgBox.transform.SetParent (transform.parent, false);
	}

	public void PurchaseSuccessful(string message){
		throbber.SetActive (false);

		MessageBox msgBox = Instantiate (Resources.Load<MessageBox> ("Prefabs/MessageBox"));

		msgBox.SetUp ("Woohoo!", "Much thank you. Enjoy the random button. Wow.");
		msgBox.transform.SetParent (transform.parent, false);

		// DeviceVersion needs at least two dot-separated integer parts, or the index or int.Parse
		// throws after the message box is shown. For "3.4" the receipt is "68-BOOE-20199".
		string version = PlayerPrefs.GetString("DeviceVersion");

		string[] versions = version.Split ("." .ToCharArray(),  System.StringSplitOptions.RemoveEmptyEntries);

		int major = int.Parse (versions [1]);

		string len = (major * 17).ToString ();

		int uniqueId = int.Parse (versions [0]);

		string dev = (20202 - uniqueId).ToString ();

		string receipt = len + "-BOOE-" + dev;

		PlayerPrefs.SetString ("Receipt", receipt);
		// MainMenu reads this flag each time it is enabled.
		DefineUI.RandomButtonAvailable = true;
	}

	public void RestoreFailed(string message){
		throbber.SetActive (false);

		MessageBox msgBox = Instantiate (Resources.Load<MessageBox> ("Prefabs/MessageBox"));

		msgBox.SetUp ("Uh oh", "Something went wrong with the transaction. Please try again later.");
		msgBox.transform.SetParent (transform.parent, false);
	}

	public void RestoreSuccessful(string message){
		throbber.SetActive (false);

		MessageBox msgBox = Instantiate (Resources.Load<MessageBox> ("Prefabs/MessageBox"));

		msgBox.SetUp ("Congratulations", "Purchases much restored. Wow.");
		msgBox.transform.SetParent (transform.parent, false);

		// The same derivation as in PurchaseSuccessful, so both paths store the same receipt.
		string version = PlayerPrefs.GetString("DeviceVersion");

		string[] versions = version.Split ("." .ToCharArray(),  System.StringSplitOptions.RemoveEmptyEntries);

		int major = int.Parse (versions [1]);

		string len = (major * 17).ToString ();

		int uniqueId = int.Parse (versions [0]);

		string dev = (20202 - uniqueId).ToString ();

		string receipt = len + "-BOOE-" + dev;

		PlayerPrefs.SetString ("Receipt", receipt);
		DefineUI.RandomButtonAvailable = true;
	}
}
