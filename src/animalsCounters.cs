using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Count labels of one herd. Counter i sits in the child named after animal i, beside its "Image"
/// and "buyNext".
/// </summary>
public class animalsCounters : MonoBehaviour {
	public List<Text> counters = new List<Text>();

	public int GetId(string _name) {
		for(int i = 0; i < counters.Count; i++) {
			if(counters[i].transform.parent.name == _name) return i;
		}
		return -1;
	}

	/// <summary>
	/// A count that rose pulses its label.
	/// </summary>
	public void SetAnimalCount(string _name, int count) {
		Text counter = counters[GetId(_name)];
		int was;
		bool rose = int.TryParse(counter.text, out was) && count > was;
		counter.text = count.ToString();
		if(rose && mainscript.Instance != null) {
			StartCoroutine(mainscript.Instance.HighlightNumber(counter.transform, true));
		}
	}

	public IEnumerator ShowCross(GameObject cross) {
		cross.SetActive(true);
		yield return new WaitForSeconds(1f);
		cross.SetActive(false);
	}
}
