using UnityEngine;

public class UIHeart : MonoBehaviour {

	public void OnDisable(){
		transform.localScale = new Vector3 (1, 1, 1);
		GetComponent<UnityEngine.UI.Image> ().color = Color.white;

	}

	public void PopAnimEnded(){
		gameObject.SetActive (false);
	}

	public void IncreaseAnimEnded(){
		
	}

}
