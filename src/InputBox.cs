using System;
using UnityEngine;
using UnityEngine.UI;

public class InputBox : MonoBehaviour {

	public Text titleText;
	public Text messageText;
	public InputField inputField;

	Action<string> onSubmit;

	public void SetUp(string title, string message, Action<string> onSubmit){

		titleText.text = title;
		messageText.text = message;
		this.onSubmit = onSubmit;
	}

	public void DidTapOK(){

		Destroy (gameObject);
		onSubmit (inputField.text);
	}
}
