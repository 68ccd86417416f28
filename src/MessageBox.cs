using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MonoBehaviour {

	public Text titleText;
	public Text messageText;

	public void SetUp(string title, string message){

		titleText.text = title;
		messageText.text = message;
	}

	public void DidTapOK(){

		Destroy (gameObject);
	}
}
