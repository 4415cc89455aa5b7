// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour).
// Unity is not rebuilt: this keeps only the behaviour the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		internal Object CloneRaw() => (Object)MemberwiseClone();

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = Scene.Clone(source, parent);
			return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T copy = Instantiate(original, parent);
			Transform t = (copy as GameObject)?.transform ?? (copy as Component).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void Destroy(Object obj)
		{
			if (obj != null) Scene.toDestroy.Add(obj);
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Scene.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Here any object, child or root, marks its root as kept across scene loads; Unity
			// only honours DontDestroyOnLoad on root objects and warns for others.
			if (go != null) go.transform.root.gameObject.kept = true;
		}

		public override string ToString() => name;
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			// Every GameObject gets a RectTransform in this stub, unlike Unity, where only UI
			// objects do and others get a plain Transform.
			transform = new RectTransform();
			Attach(transform);
			Scene.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Scene.Sync(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (c is MonoBehaviour b) Scene.Sync(b);
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour b) Scene.behaviours.Add(b);
		}

		public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T);
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(transform, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T match) found.Add(match);
			foreach (Transform child in t.children.ToList()) Collect(child, found, includeInactive);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentField;
		/// <summary>
		/// Position and rotation are plain stored values in this stub, so moving or rotating a
		/// parent leaves its children's values unchanged, unlike Unity, where they are world values
		/// that follow the parent.
		/// </summary>
		public Vector3 position;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent { get => parentField; set => SetParent(value); }
		public Transform root => parentField == null ? this : parentField.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform newParent)
		{
			parentField?.children.Remove(this);
			parentField = newParent;
			newParent?.children.Add(this);
			Scene.Sync(gameObject);
		}

		public Transform Find(string path)
		{
			Transform current = this;
			foreach (string part in path.Split('/'))
			{
				current = current.children.FirstOrDefault(c => c.name == part && !c.destroyed);
				if (current == null) return null;
			}
			return current;
		}

		/// <summary>
		/// Rotate adds Euler angles here, unlike Unity, which composes the rotation as a quaternion
		/// in local space.
		/// </summary>
		public void Rotate(Vector3 eulers) => rotation = new Quaternion(rotation.eulerAngles + eulers);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class RectTransform : Transform
	{
		public Rect rect = new Rect(0, 0, 100, 100);
	}

	public class Behaviour : Component
	{
		bool enabledField = true;
		public bool enabled
		{
			get => enabledField;
			set { if (enabledField == value) return; enabledField = value; if (this is MonoBehaviour b) Scene.Sync(b); }
		}
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal string method;
		internal object waitFor;
		internal double resumeAt;
		internal int readyFrame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Scene.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
		}

		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, method = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Scene.Advance(co);
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.done = true;
			coroutines.Remove(routine);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in coroutines.Where(c => c.method == methodName).ToList()) StopCoroutine(co);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList()) StopCoroutine(co);
		}

		public void Invoke(string methodName, float time) =>
			Scene.invokes.Add(new Scene.Invocation { owner = this, method = methodName, at = Time.time + time });

		public void CancelInvoke() => Scene.invokes.RemoveAll(i => i.owner == (object)this);

		public void CancelInvoke(string methodName) => Scene.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}
}
