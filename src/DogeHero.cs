using UnityEngine;

public class DogeHero : MonoBehaviour {

	public ActionGameLayer actionGameLayer;

	public SpriteRenderer sr;

	public int MAX_HEALTH = 5;
	public int currentHealth = 3;
	public float hitTimeThreshold = 2;
	/// <summary>
	/// The hit check is strict, so starting equal to the threshold lets the first enemy touch count
	/// once any play time has passed.
	/// </summary>
	public float timeSinceLastHit = 2;

	// Use this for initialization
	void Start () {
		sr = GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (ActionGameUI.currentState == ActionGameUI.ActionGameState.Playing) {
			// The grace timer only runs while playing, so time spent in other states doesn't use
			// it up.
			timeSinceLastHit += Time.deltaTime;
		}
	}

	void OnTriggerEnter2D(Collider2D other){

		if (ActionGameUI.currentState != ActionGameUI.ActionGameState.Playing) {
			return;
		}

		// PROCESS COLLISION WITH DOGE ENEMIES
		if (other.name.StartsWith ("DogeEnemy") && timeSinceLastHit > hitTimeThreshold) {

			// DOGE BE ATTACC'D
			currentHealth = Mathf.Max (0, currentHealth - 1);

			// Health is floored at 0, but the layer is still told about every hit that counts,
			// including one at zero.
			actionGameLayer.DogeGotHurt ();

			// Restarts the grace window: enemy touches within hitTimeThreshold seconds are
			// ignored.
			timeSinceLastHit = 0;


			// PROCESS COLLISION WITH HEALTH ITEMS
		} else if (other.name.StartsWith ("DogeItemHealth")) {
			
			// Picking up health also restarts the grace window, so an enemy touched right after
			// does no damage.
			timeSinceLastHit = 0;

			Transform t = Instantiate (Resources.Load<Transform>("Prefabs/Particles/HealthCollectExplosion"));
			t.SetParent (other.transform.parent, false);
			t.position = other.transform.position;

			// GIVE BONUS HEART IF BELOW MAX (otherwise NO-OP)
			if (currentHealth < MAX_HEALTH) {

				currentHealth = Mathf.Min (MAX_HEALTH, currentHealth + 1);

				actionGameLayer.actionGameUI.heartContainer.IncreaseHeartCount (currentHealth);


				ParticleSystem ps = t.GetComponent<ParticleSystem> ();

				ParticleSystem.ForceOverLifetimeModule fm = ps.forceOverLifetime;

				// The heart container's position is treated as a screen point and mapped into
				// world space.
				Vector3 targetPosScreen = actionGameLayer.mainCamera.ScreenToWorldPoint(actionGameLayer.actionGameUI.heartContainer.transform.position);

				Vector2 pointDistance = new Vector2(
					transform.position.x - targetPosScreen.x,
					transform.position.y - targetPosScreen.y);

				// The force is 9 times the vector from the hero to the hearts, so particles fly
				// toward the heart UI. With the hearts 2 units to the right, xMultiplier is 18.
				fm.xMultiplier = -9 * pointDistance.x;
				fm.yMultiplier = -9 * pointDistance.y;

			}

			// The item is consumed even at full health.
			Destroy (other.gameObject);
		}
	}

	public void OnDragStart(){}
}
