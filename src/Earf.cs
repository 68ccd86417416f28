using UnityEngine;

public class Earf : MonoBehaviour {

	public ActionGameLayer actionGameLayer;

	/// <summary>
	/// Once the earth has expanded, the hit box starts shrinking into it.
	/// </summary>
	public void EarthFinishedExpanding(){
		
		actionGameLayer.dogeHeroHb.PlayVictoryAnim ();
	}

	/// <summary>
	/// Hands the end of the winning sequence to the layer.
	/// </summary>
	public void EarthDoneAnimating(){
		
		actionGameLayer.WinningSequenceComplete ();
	}

	public void PlayVictoryAnimation(){
		
		GetComponent<Animator>().Play("EarfIntro");

	}

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
