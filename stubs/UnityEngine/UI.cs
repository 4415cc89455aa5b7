// Stand-in for Unity's UI components and events: state only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> listeners = new List<Action>();
		public void AddListener(Action call) => listeners.Add(call);
		public void RemoveListener(Action call) => listeners.Remove(call);
		public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
	}

	public class UnityEvent<T0>
	{
		readonly List<Action<T0>> listeners = new List<Action<T0>>();
		public void AddListener(Action<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg) { foreach (Action<T0> a in listeners.ToArray()) a(arg); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
		public Font font;
		public int fontSize = 14, resizeTextMaxSize = 40;
		public float lineSpacing = 1;
		public bool resizeTextForBestFit;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Outline : MonoBehaviour
	{
		public Color effectColor = new Color(0, 0, 0, 0.5f);
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		bool on = true;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

		public bool isOn
		{
			get => on;
			set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
		}
	}

	public class InputField : Selectable
	{
		string value = string.Empty;
		public UnityEvent<string> onValueChanged = new UnityEvent<string>(), onEndEdit = new UnityEvent<string>();

		public string text
		{
			get => value;
			set { if (this.value == value) return; this.value = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		public float minValue, maxValue = 1;
		float current;
		public RectTransform fillRect;

		/// <summary>
		/// Setting the value here only clamps it; Unity's Slider also rounds it when wholeNumbers
		/// is set, moves the fill rect and raises onValueChanged.
		/// </summary>
		public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }

		public float normalizedValue
		{
			get => maxValue == minValue ? 0 : (value - minValue) / (maxValue - minValue);
			set => this.value = minValue + Mathf.Clamp01(value) * (maxValue - minValue);
		}
	}
}
