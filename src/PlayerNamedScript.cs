/*
 * Binds an InputField to the PlayerName pref. It fills in a default when no name is stored, saves
 * on change and cuts edits to maxNameLength (12) characters, the same limit Names applies to
 * generated names.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNamedScript : MonoBehaviour {
	public static int maxNameLength = 12;

	void Start () {
		if(!PlayerPrefs.HasKey("PlayerName")) {
			PlayerPrefs.SetString("PlayerName", "Set name");
		}
		GetComponent<InputField>().text = PlayerPrefs.GetString("PlayerName");
	}

	public void OnNameChange(){
		string tempString = GetComponent<InputField>().text;
		PlayerPrefs.SetString("PlayerName", tempString);
	}

	public void OnValueEdit(){
		string tempString = GetComponent<InputField>().text;
		if(tempString.Length > maxNameLength) {
			GetComponent<InputField>().text = tempString.Substring(0, maxNameLength);
		}
	}
}
