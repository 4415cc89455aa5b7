using System.Collections;
using UnityEngine;

/// <summary>
/// Arrows that point at menu buttons needing attention: the inventory button while
/// "HighlightGuards" is above 0, the tasks button while "HighlightTasks" is. Each value is the
/// seconds its arrow still shows, counted down while the menu runs.
/// </summary>
public class HighLightMenuNeedButtons : MonoBehaviour {
	public static HighLightMenuNeedButtons Instance;
	[SerializeField]
	HighlightPoint GuardsPoint;
	[SerializeField]
	HighlightPoint TasksPoint;
	// Arrow angle for each MenuHighlightArrowDirection, with 0 pointing right.
	static readonly float[] angles = new float[] { 135, 45, 225, 315, 180, 0, 90, 270 };

	void Awake () {
		Instance = this;
	}

	void Start () {
		ReSetPoints();
		StartCoroutine(CountDown());
	}

	IEnumerator CountDown() {
		while (true) {
			yield return new WaitForSecondsRealtime(1);
			foreach (string key in new[] { "HighlightGuards", "HighlightTasks" }) {
				if (PlayerPrefs.GetInt(key) > 0) PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) - 1);
			}
			ReSetPoints();
		}
	}

	public void ReSetPoints() {
		SetPoint(GuardsPoint, PlayerPrefs.GetInt("HighlightGuards") > 0);
		SetPoint(TasksPoint, PlayerPrefs.GetInt("HighlightTasks") > 0);
	}

	// The point's own "Arrow" child is shown, or its customImage when set.
	void SetPoint(HighlightPoint point, bool on) {
		Transform arrow = point.customImage != null ? point.customImage.transform : point.transform.Find("Arrow");
		arrow.gameObject.SetActive(on);
		arrow.rotation = new Quaternion(new Vector3(0, 0, angles[(int)point.ArrowDirection]));
	}
}
