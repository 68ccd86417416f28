using UnityEngine;

public class UIHeart : MonoBehaviour {

	/// <summary>
	/// Resets scale and colour on disable so a popped heart looks normal when shown again.
	/// </summary>
	public void OnDisable(){
		transform.localScale = Vector3.one;
		GetComponent<UnityEngine.UI.Image> ().color = Color.white;

	}

	public void PopAnimEnded(){
		gameObject.SetActive (false);
	}

	public void IncreaseAnimEnded(){
		
	}

}
