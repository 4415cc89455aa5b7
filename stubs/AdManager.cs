// Stand-in for the ad service, which is not rebuilt: no banner is ever shown.
using UnityEngine;

public class AdManager : MonoBehaviour {
	static AdManager instance;

	public static AdManager Instance {
		get {
			if (instance == null) instance = new GameObject("AdManager").AddComponent<AdManager>();
			return instance;
		}
	}

	void Awake () {
		instance = this;
	}

	public void HideAnyBanner () {
		Debug.Log("ads: no banner to hide");
	}
}
