using UnityEngine;

public class MainMenu : MonoBehaviour {

	public GameObject DefineUIGO;
	public GameObject DefineLayer;

	public GameObject MusicMenu;
	public GameObject WordGameMenu;
	public GameObject ActionGameMenu;
	public GameObject purchaseMenu;

	public GameObject RandomButton;
	public GameObject RefreshButton;

	public UnityEngine.UI.Button[] Btns;

	private DefineUI defineUI;

	public void Awake(){

		defineUI = DefineUIGO.GetComponent<DefineUI>();
	}

	/// <summary>
	/// The other menus hide the define screen, so opening this menu always brings it back.
	/// </summary>
	public void OnEnable(){

		DefineUIGO.SetActive (true);
		this.DefineLayer.SetActive (true);

		// The random button appears only after PurchaseMenu sets the flag on purchase or restore.
		if (DefineUI.RandomButtonAvailable) {
			RandomButton.SetActive (true);
		} else {
			RandomButton.SetActive (false);
		}

		// Refresh is offered only when a word title is showing.
		if (defineUI.TitleText.IsActive () && defineUI.TitleText.text != string.Empty) {
			RefreshButton.SetActive (true);
		} else {
			RefreshButton.SetActive (false);
		}

		if (Btns != null && Btns.Length > 0) {

			// Stacks the buttons from the top, assuming they all share the first one's height.
			// With a parent 600 high and 3 buttons 100 high, y is 400, 300 and 200.
			float singleHeight = Btns [0].GetComponent<RectTransform> ().sizeDelta.y;
			float totalHeight = singleHeight * Btns.Length;

			float parHeight = GetComponent<RectTransform> ().sizeDelta.y;

			for (int i = 0; i < Btns.Length; i++) {
				RectTransform rt = Btns [i].GetComponent<RectTransform> ();
				rt.localPosition = new Vector3 (rt.localPosition.x, (parHeight * 0.5f + totalHeight * 0.5f - singleHeight * 0.5f) - singleHeight * i, rt.localPosition.z);
			}

		} else {
			Debug.LogError ("where my children at dawg? MainMenus.cs AWAKE()");
		}


	}
	
	public void DidTapRandomButton(){
		
		defineUI.RandomWord ();

		this.gameObject.SetActive (false);
	}

	public void DidTapRefreshButton(){
		defineUI.RefreshWord ();

		this.gameObject.SetActive (false);
	}

	public void DidTapWordGameButton(){
		DefineUIGO.SetActive(false);
		this.DefineLayer.SetActive (false);
		this.WordGameMenu.SetActive (true);
		this.gameObject.SetActive (false);
	}
	public void DidTapActionGameButton(){
		DefineUIGO.SetActive(false);
		this.DefineLayer.SetActive (false);
		this.ActionGameMenu.SetActive (true);
		this.gameObject.SetActive (false);
	}

	public void DidTapMusicButton(){
		DefineUIGO.SetActive(false);
		this.DefineLayer.SetActive (false);
		this.MusicMenu.SetActive (true);
		this.gameObject.SetActive (false);
	}


	public void DidTapPurchaseButton(){
		this.purchaseMenu.SetActive (true);
		this.gameObject.SetActive (false);
	}

	public void DidTapBackButton(){
		this.gameObject.SetActive(false);
	}

}
