using System;
using UnityEngine;
using UnityEngine.UI;

public class ConfirmBox : MonoBehaviour {

	public Text titleText;
	public Text messageText;
	public Text confirmButtonText;

	Action onCancel;
	Action onConfirm;

	public void SetUp(string title, string message, Action onCancel, Action onConfirm, string confirmLabel){

		titleText.text = title;
		messageText.text = message;
		confirmButtonText.text = confirmLabel;
		this.onCancel = onCancel;
		this.onConfirm = onConfirm;
	}

	public void DidTapCancel(){

		Destroy (gameObject);
		onCancel ();
	}

	public void DidTapConfirm(){

		Destroy (gameObject);
		onConfirm ();
	}
}
