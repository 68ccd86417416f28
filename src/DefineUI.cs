using UnityEngine;
using UnityEngine.UI;

using System.Linq;
using System.Collections.Generic;
using System;

using Doge;

public class DefineUI : MonoBehaviour {

	public UnityEngine.UI.Button MenuButton;
	public GameObject Menu;
	public static bool RandomButtonAvailable = false;
	public UnityEngine.UI.Button DefineButton;
	public UnityEngine.UI.Button HideUIButton;
	public UnityEngine.UI.Text TitleText;
	public UnityEngine.UI.Text[] DefTexts = new Text[5];
	public bool IsHidden;

	// Use this for initialization
	void Start () {
	
		// Seeds Unity's shared generator from the clock. The cast keeps only the low 32 bits of
		// Ticks, so word picks differ between runs.
		UnityEngine.Random.InitState ((int)DateTime.Now.Ticks);

	}

	public void RandomWord(){

		// The int overload of Range excludes the upper bound, so ri is always a valid index. An
		// empty dictionary makes ElementAt throw.
		int ri = UnityEngine.Random.Range (0, Utils.WordDictionary ().Keys.Count);
		var randomWord = Utils.WordDictionary ().Keys.ElementAt (ri);

		InputSubmitted (randomWord);
	}

	public void RefreshWord(){

		// Resubmitting the shown title reshuffles which definitions and prefixes appear.
		InputSubmitted (TitleText.text);
	}

	public void InputSubmitted(string dogeWord){

		// Only the empty string returns early; null would throw at ToLower.
		if (dogeWord == string.Empty) {
			return;
		}
		dogeWord = dogeWord.ToLower ();

		char[] chars = dogeWord.ToCharArray ();

		// Digits and punctuation are dropped, so "wow!" becomes "wow". Only spaces split words
		// below, so other whitespace stays inside a word.
		chars = Array.FindAll (chars, c => (char.IsLetter (c) || char.IsWhiteSpace (c)));

		dogeWord = new string (chars);

		string[] words = dogeWord.Split (new string[]{ " " }, StringSplitOptions.RemoveEmptyEntries);

		List<string> defs = new List<string> ();

		foreach (var w in words) {
			var tempDefs = Utils.defsForWord (w);
			if (tempDefs != null && tempDefs.Count > 0) {
				defs.AddRange (tempDefs);
			}
		}

		// Several words can share a definition; without this the same line could show twice.
		defs = defs.Distinct ().ToList ();


		// If no word matched, the title is left as it was and the input box feeds its text back
		// into this method for another try.
		if (defs == null || defs.Count == 0) {

			GameObject inputBoxGo = (GameObject)Instantiate (Resources.Load ("Prefabs/InputBox"));
			inputBoxGo.transform.SetParent (transform.parent, false);
			inputBoxGo.GetComponent<InputBox> ().SetUp ("Much Error", "Doge doesn't understand \"" + dogeWord + ".\" Please try a new word.", this.InputSubmitted);

		} else {
			TitleText.text = dogeWord;

			RefreshWordDefintionUI (defs);
		}

	}

	void RefreshWordDefintionUI(List<string> defs){

		// prefixes[i] is read for up to 5 definitions, so wordPrefixes needs at least that many
		// entries.
		List<string> prefixes = Utils.ShuffleList (Utils.wordPrefixes);

		defs = Utils.ShuffleList (defs);

		List<string> finalDefs = new List<string> ();

		for (int i = 0; i < Math.Min(5, defs.Count); i++) {
			var str = defs [i];
			str = prefixes [i] + str;
			finalDefs.Add (str);
		}

		// With 3 definitions both fillers are added, giving 5 lines. With 4, one filler is picked
		// at random. With 5, there is a 1-in-10 chance the last line becomes "wow". With 1 or 2,
		// nothing is added.
		if (finalDefs.Count == 3) {
			finalDefs.Add ("wow");
			finalDefs.Add ("so amaze");
		} else if (finalDefs.Count == 4) {
			if (UnityEngine.Random.Range (0, 2) == 1) {
				finalDefs.Add ("wow");
			} else {
				finalDefs.Add ("so amaze");
			}
		} else if (finalDefs.Count == 5) {
			if (UnityEngine.Random.Range (0, 10) == 9) {
				finalDefs.RemoveAt(4);
				finalDefs.Add ("wow");
			}
		}

		finalDefs = Utils.ShuffleList (finalDefs);

		// DefTexts needs at least as many entries as finalDefs, up to 5; the loop below hides the
		// slots left over.
		for (int i = 0; i < finalDefs.Count; i++) {

			DefTexts [i].enabled = true;
			DefTexts [i].text = finalDefs [i];
			DefTexts [i].GetComponent<Animator> ().Play (0);

		}

		for (int i = finalDefs.Count; i < DefTexts.Length; i++) {
			DefTexts [i].enabled = false;
		}

	}

	public void DidTapDefine(){

		GameObject inputBoxGo = (GameObject)Instantiate (Resources.Load ("Prefabs/InputBox"));

		inputBoxGo.transform.SetParent (transform.parent, false);

		inputBoxGo.GetComponent<InputBox> ().SetUp ("Wow", "Enter a word and see how Doge describes it!", this.InputSubmitted);
	}

	/// <summary>
	/// A tap only brings hidden buttons back; it never hides them.
	/// </summary>
	public void DidTap(){
		if (IsHidden) {

			ShowUI ();

		} 
	}

	public void HideUI(){
		
		MenuButton.GetComponent<Animator> ().Play ("ButtonHide");
		DefineButton.GetComponent<Animator> ().Play ("ButtonHide");
		HideUIButton.GetComponent<Animator> ().Play ("ButtonHide");

		IsHidden = true;
	}

	public void ShowUI(){

		MenuButton.GetComponent<Animator> ().Play ("ButtonShow");
		DefineButton.GetComponent<Animator> ().Play ("ButtonShow");
		HideUIButton.GetComponent<Animator> ().Play ("ButtonShow");


		IsHidden = false;
	}

	public void DidTapMenu(){

		Menu.SetActive (true);
	}
}
