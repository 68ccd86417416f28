using UnityEngine;

/// <summary>
/// Only holds the camera and background sprite; nothing in this class sets them.
/// </summary>
public class DefineLayer : MonoBehaviour {

	public Camera RenderCam;
	public SpriteRenderer DogeBG;
}
