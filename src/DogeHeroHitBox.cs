using UnityEngine;
using UnityEngine.EventSystems;

public class DogeHeroHitBox : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

	public Camera mainCamera;
	public Transform tranny;
	public DogeHero dogeHero;
	public ActionGameLayer actionGameLayer;
	public SpriteRenderer sr;

	Vector3 offsetToSprite = Vector3.zero;

	// Use this for initialization
	void Start () {

		tranny = gameObject.transform;

		sr = GetComponent<SpriteRenderer> ();
	}
	
	public void OnBeginDrag (PointerEventData eventData){
		
		if (ActionGameUI.currentState == ActionGameUI.ActionGameState.Virgin ||
			ActionGameUI.currentState == ActionGameUI.ActionGameState.Playing) {

			// Storing the grab offset stops the sprite snapping its centre to the pointer.
			offsetToSprite = tranny.position - mainCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0));

			// A drag can begin in the Virgin state too, but OnDrag only moves the hero while
			// Playing.
			sr.color = Color.clear;

			dogeHero.OnDragStart ();

			actionGameLayer.DogeDragStarted ();

		}
	}

	public void OnDrag (PointerEventData eventData){

		if (ActionGameUI.currentState == ActionGameUI.ActionGameState.Playing) {

			// Frames with more than one touch are skipped, so a second finger doesn't move the
			// hero.
			if (Input.touchCount > 1) {
				return;
			}

			Vector3 point = mainCamera.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 0)) + offsetToSprite;

			// Both axes are clamped to dogeMovementBounds, and z is kept.
			float newX = Mathf.Clamp (point.x, actionGameLayer.dogeMovementBounds.x, actionGameLayer.dogeMovementBounds.x + actionGameLayer.dogeMovementBounds.width);
			float newY = Mathf.Clamp (point.y, actionGameLayer.dogeMovementBounds.y, actionGameLayer.dogeMovementBounds.y + actionGameLayer.dogeMovementBounds.height);

			transform.position = new Vector3 (newX, newY, transform.position.z);


		}

	}

	public void OnEndDrag(PointerEventData eventData){
		offsetToSprite = Vector3.zero;
	}

	public void PlayVictoryAnim(){
		GetComponent<Animator> ().enabled = true;
		GetComponent<Animator> ().Play ("DogeHitAreaToEarf");
	}

	/// <summary>
	/// Turns the Animator off and hides the hit box once the shrink has finished.
	/// </summary>
	public void DoneShrinkingIntoEarf(){
		GetComponent<Animator> ().enabled = false;
		this.gameObject.SetActive (false);
	}

}
