/*
 * Builds random full names for computer heroes from the two serialized word lists. It redraws up
 * to 10000 times until the name fits PlayerNamedScript.maxNameLength, and returns the last draw if
 * none fits.
 */
using System.Collections.Generic;
using UnityEngine;

public class Names : MonoBehaviour {
	public static Names Instance;
	[SerializeField]
	List<string> FirstName = new List<string>();
	[SerializeField]
	List<string> LastName = new List<string>();

	void Awake () {
		Instance = this;
	}

	public string NewRandomName() {
		string ResultString = string.Empty;
		for(int i = 10000; i > 0; i--) {
			ResultString = FirstName[Random.Range(0, FirstName.Count)] + " " + LastName[Random.Range(0, LastName.Count)];
			if(ResultString.Length <= PlayerNamedScript.maxNameLength) break;
		}
		return ResultString;
	}
}
