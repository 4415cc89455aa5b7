// The typed commands: look, click PATH, type PATH TEXT, wait SECONDS.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	/// <summary>Each active Text, Button, Toggle, Slider and InputField: its path and its text or state.</summary>
	public static List<string> Look()
	{
		var lines = new List<string>();
		foreach (GameObject go in Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
		{
			string path = PathOf(go.transform);
			if (go.GetComponent<InputField>() is InputField input) lines.Add(path + " [input] \"" + input.text + "\"");
			else if (go.GetComponent<Text>() is Text text && text.enabled && text.text != "") lines.Add(path + ": " + text.text);
			if (go.GetComponent<Toggle>() is Toggle toggle) lines.Add(path + " [toggle " + (toggle.isOn ? "on" : "off") + "]");
			if (go.GetComponent<Slider>() is Slider slider) lines.Add(path + " [slider " + slider.value + "]");
			if (go.GetComponent<Button>() is Button button) lines.Add(path + " [button" + (button.interactable ? "" : ", disabled") + "]");
		}
		return lines;
	}

	/// <summary>The active object at this path, or the only one whose path ends with it.</summary>
	public static GameObject Find(string path)
	{
		var all = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).ToList();
		var found = all.Where(g => PathOf(g.transform) == path).ToList();
		if (found.Count == 0) found = all.Where(g => PathOf(g.transform).EndsWith("/" + path)).ToList();
		if (found.Count == 1) return found[0];
		Debug.Log(found.Count == 0 ? "no active object at " + path : "ambiguous: " + string.Join(", ", found.Select(g => PathOf(g.transform))));
		return null;
	}

	/// <summary>The active overlay drawn after this object (depth first, later siblings on top) that it is not inside.</summary>
	static GameObject CoveredBy(GameObject go)
	{
		List<Transform> Chain(Transform t) => t == null ? new List<Transform>() : Chain(t.parent).Append(t).ToList();
		int Index(Transform t) => t.parent.Cast<Transform>().ToList().IndexOf(t);
		List<Transform> target = Chain(go.transform);
		foreach (Overlay overlay in Object.FindObjectsOfType<Overlay>())
		{
			if (overlay.GetComponent<Image>() is Image image && !image.enabled) continue;
			List<Transform> cover = Chain(overlay.transform);
			int i = 0;
			while (i < target.Count && i < cover.Count && target[i] == cover[i]) i++;
			if (i > 0 && i < cover.Count && (i == target.Count || Index(cover[i]) > Index(target[i]))) return overlay.gameObject;
		}
		return null;
	}

	/// <summary>The object, or null (and the refusal logged) when an overlay covers it.</summary>
	static GameObject Uncovered(GameObject go, string path)
	{
		GameObject cover = go == null ? null : CoveredBy(go);
		if (cover == null) return go;
		Debug.Log("click refused: " + path + " is under " + PathOf(cover.transform));
		return null;
	}

	/// <summary>A Button's onClick, or flips a Toggle, unless an overlay covers it; then one frame runs.</summary>
	public static void Click(string path)
	{
		GameObject go = Uncovered(Find(path), path);
		try
		{
			if (go?.GetComponent<Button>() is Button button && button.interactable) button.onClick.Invoke();
			else if (go?.GetComponent<Toggle>() is Toggle toggle && toggle.interactable) toggle.isOn = !toggle.isOn;
			else if (go != null) Debug.Log("nothing to click at " + path);
		}
		catch (System.Exception e) { Debug.LogException(e); }
		PlayerLoop.Step();
	}

	public static void Type(string path, string text)
	{
		if (Uncovered(Find(path), path)?.GetComponent<InputField>() is InputField input)
		{
			input.text = text;
			input.onEndEdit.Invoke(input.text);
		}
		PlayerLoop.Step();
	}
}

/// <summary>Blocks clicks on what is drawn under it while active, and while its Image, if it has one, is enabled.</summary>
public class Overlay : MonoBehaviour { }
