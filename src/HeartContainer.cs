using UnityEngine;

public class HeartContainer : MonoBehaviour {

	public GameObject[] hearts = new GameObject[5];


	/// <summary>
	/// hearts must hold 5 entries. With count 2, hearts 0 and 1 stay shown, heart 2 plays its pop,
	/// and heart 3 and up are hidden.
	/// </summary>
	public void DecreaseHeartCount(int count){

		for (int i = 4; i >= 0; i--) {
			if(i > count){
				hearts[i].SetActive(false);
			}else if(i == count){
				hearts[i].SetActive(true);
				hearts[i].GetComponent<Animator>().Play("HeartPopAnim");
			}else{
				hearts[i].SetActive(true);
			}
		}

	}

	/// <summary>
	/// With count 3, hearts 0 to 2 are shown, heart 2 plays the increase animation, and the rest
	/// are hidden.
	/// </summary>
	public void IncreaseHeartCount(int count){

		for (int i = 0; i < 5; i++) {
			if(i >= count){
				hearts[i].SetActive(false);
			}else if(i == count-1){
				hearts[i].SetActive(true);
				hearts[i].GetComponent<Animator>().Play("HeartIncreaseAnim");
			}else{
				hearts[i].SetActive(true);
				hearts[i].GetComponent<Animator>().Play("Empty");
			}
		}
		
	}

	/// <summary>
	/// Shows the first count hearts with no animation, resetting each to the "Empty" state.
	/// </summary>
	public void SetHeartCount(int count){

		for (int i = 0; i < 5; i++) {
			if(i >= count){
				hearts[i].GetComponent<Animator>().Play("Empty");
				hearts[i].SetActive(false);
			}else{
				hearts[i].SetActive(true);
				hearts[i].GetComponent<Animator>().Play("Empty");
			}
		}

	}

}
