using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Doge {

	public static class Utils {

		public static List<string> wordPrefixes = new List<string> { "such ", "very ", "much ", "so ", "many " };

		static Dictionary<string, List<string>> wordDictionary;

		// Resources/words holds one word a line: the word, a colon, then its definitions split by commas.
		public static Dictionary<string, List<string>> WordDictionary(){

			if (wordDictionary == null) {
				wordDictionary = new Dictionary<string, List<string>> ();
				foreach (var line in Resources.Load<TextAsset> ("words").text.Split ('\n')) {
					var parts = line.Split (':');
					if (parts.Length == 2) {
						wordDictionary [parts [0].Trim ()] = parts [1].Split (',').Select (def => def.Trim ()).ToList ();
					}
				}
			}
			return wordDictionary;
		}

		public static List<string> defsForWord(string word){

			List<string> defs;
			return WordDictionary ().TryGetValue (word, out defs) ? defs : null;
		}

		public static List<T> ShuffleList<T>(List<T> list){

			var shuffled = new List<T> (list);
			for (int i = shuffled.Count - 1; i > 0; i--) {
				int j = Random.Range (0, i + 1);
				var temp = shuffled [i];
				shuffled [i] = shuffled [j];
				shuffled [j] = temp;
			}
			return shuffled;
		}

		public static List<string> AddDogePrefixes(List<string> defs){

			var prefixes = ShuffleList (wordPrefixes);
			return defs.Select ((def, i) => prefixes [i % prefixes.Count] + def).ToList ();
		}
	}
}
