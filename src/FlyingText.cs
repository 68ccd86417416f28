using UnityEngine;

public class FlyingText : MonoBehaviour {

	public TextMesh text;

	/// <summary>
	/// Destroys the whole object, so the text lasts only as long as its animation.
	/// </summary>
	public void FlyingTextAnimationEnded(){


		Destroy (gameObject);
	}
}
