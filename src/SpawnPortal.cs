using UnityEngine;

public class SpawnPortal : MonoBehaviour {

	ParticleSystem leftSys;
	ParticleSystem rightSys;

	public GameObject dogeEnemyGo;

	public float delayInSeconds;
	public bool hasStarted;

	// Use this for initialization
	void Start () {

		// At least two child particle systems are needed; only the first two are used.
		ParticleSystem[] systems = GetComponentsInChildren<ParticleSystem> ();

		leftSys = systems [0];
		rightSys = systems [1];

	}

	public void Pause(){
		leftSys.Pause ();
		rightSys.Pause ();
	}

	public void Resume(){
		leftSys.Play ();
		rightSys.Play ();
	}

	// Update is called once per frame
	void Update () {

		if (ActionGameUI.currentState == ActionGameUI.ActionGameState.Playing) {

			// Counts down only while Playing and stops at 0, so the exact comparison below is
			// reached.
			delayInSeconds = Mathf.Max (delayInSeconds - Time.deltaTime, 0);


			if (!hasStarted && delayInSeconds == 0) {

				leftSys.Play ();
				rightSys.Play ();

				hasStarted = true;

				// The enemy is activated together with the portal effect, not when the portal is
				// destroyed.
				dogeEnemyGo.SetActive (true);
			}

			// Lifetime follows only the left system; once it stops the portal removes itself.
			if (hasStarted && !leftSys .IsAlive ()) {

				Destroy (gameObject);
			}

		}

	}
}
