/*
 * Makes its object rise at speed units per second in local space while the game is Playing, and
 * destroys it once its world height passes 6.
 */
using UnityEngine;

public class PIckup : MonoBehaviour {
	public Transform tranny;
	public float speed = 1;
		
	void Start() {
		tranny = transform;
	}
	
	void Update() {
		if(ActionGameUI.currentState == ActionGameUI.ActionGameState.Playing) {
			tranny.localPosition = new Vector3(tranny.localPosition.x, tranny.localPosition.y + speed * Time.deltaTime, tranny.localPosition.z);
			if(tranny.position.y > 6) {
				Destroy(gameObject);
			}
		}
	}
}
