using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Black screen between scenes: fades out when a scene starts, and fades in before the next one
/// loads. Build order: 0 Splash, 1 Menu, 2 playScene2.
/// </summary>
public class UIBlackPatch : MonoBehaviour {
	public static UIBlackPatch Instance;
	public float processTime = 0.5f;
	Image black;

	void Awake () {
		Instance = this;
		black = GetComponent<Image>();
	}

	void Start () {
		StartCoroutine(Fade(1f, 0f));
	}

	public void Appear (string sceneName) {
		StartCoroutine(AppearAndLoad(sceneName, -1));
	}

	public void AppearInt (int buildIndex) {
		StartCoroutine(AppearAndLoad(null, buildIndex));
	}

	IEnumerator AppearAndLoad (string sceneName, int buildIndex) {
		yield return StartCoroutine(Fade(0f, 1f));
		if (sceneName != null) SceneManager.LoadScene(sceneName);
		else SceneManager.LoadScene(buildIndex);
	}

	// Real time, so the fade also runs while the match is paused.
	IEnumerator Fade (float from, float to) {
		black.enabled = true;
		int steps = 10;
		for (int i = 0; i <= steps; i++) {
			black.color = new Color(0, 0, 0, from + (to - from) * i / steps);
			yield return new WaitForSecondsRealtime(processTime / steps);
		}
		black.enabled = to > 0;
	}
}
