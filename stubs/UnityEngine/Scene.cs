// Stand-in for Unity's player loop, scene loading and clock. The host steps the loop one fixed
// frame at a time on a simulated clock; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float at; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static int suspend, frame;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, name)] = found;
		}

		internal static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message);
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		/// <summary>Runs Awake, OnEnable and OnDisable as the object's state now asks.</summary>
		internal static void Sync(MonoBehaviour b)
		{
			if (suspend > 0 || b.destroyed) return;
			if (!b.gameObject.activeInHierarchy) b.StopAllCoroutines();
			else if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			bool run = b.gameObject.activeInHierarchy && b.enabled && b.awoken && !b.destroyed;
			if (run && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
			else if (!run && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
		}

		internal static void Sync(GameObject go)
		{
			if (suspend > 0) return;
			foreach (Component c in go.components.ToList())
				if (c is MonoBehaviour b) Sync(b);
			foreach (Transform child in go.transform.children.ToList()) Sync(child.gameObject);
		}

		internal static GameObject Clone(GameObject source, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			suspend++;
			GameObject copy = CloneTree(source, parent, map);
			copy.name = source.name + "(Clone)";
			foreach (Component made in map.Values.OfType<Component>())
				for (Type t = made.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.GetValue(made) is Object value && map.TryGetValue(value, out Object mapped)) f.SetValue(made, mapped);
			suspend--;
			Sync(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { active = source.active, tag = source.tag };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.position = source.transform.position;
			go.transform.localScale = source.transform.localScale;
			go.transform.rotation = source.transform.rotation;
			((RectTransform)go.transform).rect = ((RectTransform)source.transform).rect;
			go.transform.SetParent(parent);
			foreach (Component c in source.components.Skip(1))
			{
				var made = (Component)c.CloneRaw();
				if (made is MonoBehaviour b)
				{
					b.awoken = b.onEnabled = b.started = false;
					b.coroutines = new List<Coroutine>();
				}
				go.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>Runs a coroutine until its next yield, or to its end.</summary>
		internal static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.owner.StopCoroutine(co); return; }
				if (co.done) return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) co.owner.StopCoroutine(co);
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.waitFor = y;
				co.readyFrame = frame + 1;
				if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				if (y is WaitForSecondsRealtime r) co.resumeAt = Time.realtimeSinceStartup + r.seconds;
				if (!coroutines.Contains(co)) coroutines.Add(co);
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			switch (co.waitFor)
			{
				case WaitForSeconds _: return Time.time >= co.resumeAt;
				case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= co.resumeAt;
				case WWW w: return w.isDone;
				case Coroutine c: return c.done;
				default: return frame >= co.readyFrame;
			}
		}

		internal static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Component c in go.components)
			{
				if (c is MonoBehaviour b)
				{
					if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
					if (b.awoken) Call(b, "OnDestroy");
					b.StopAllCoroutines();
					b.CancelInvoke();
				}
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static void EndOfFrame()
		{
			foreach (Object o in toDestroy.ToList())
			{
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			toDestroy.Clear();
			behaviours.RemoveAll(b => b.destroyed);
			coroutines.RemoveAll(c => c.done);
			SceneManagement.SceneManager.LoadPending();
		}

		internal static void Tick()
		{
			frame++;
			// The real-time clock advances by the fixed step each frame in this stub, unlike
			// Unity, which reads the wall clock. So WaitForSecondsRealtime waits simulated time,
			// and deltaTime is always the step times timeScale.
			Time.realtimeSinceStartup += PlayerLoop.step;
			Time.deltaTime = PlayerLoop.step * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in behaviours.ToList())
				if (!b.destroyed && b.onEnabled && !b.started) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in behaviours.ToList())
				if (!b.destroyed && b.onEnabled && b.started) Call(b, "Update");
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.owner.destroyed) continue;
				try { FindMethod(i.owner.GetType(), i.method).Invoke(i.owner, null); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && Ready(co)) Advance(co);
			EndOfFrame();
		}
	}

	/// <summary>The host's handle on the loop: one fixed frame per Step, on a simulated clock.</summary>
	public static class PlayerLoop
	{
		public static float step = 0.02f;

		public static void Step() => Scene.Tick();

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds; t += step) Scene.Tick();
		}

		/// <summary>Ends every object, wait and key, and turns the clock back, for a new run.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Scene.objects.ToList()) Scene.DestroyNow(go);
			Scene.behaviours.Clear();
			Scene.coroutines.Clear();
			Scene.invokes.Clear();
			Scene.toDestroy.Clear();
			SceneManagement.SceneManager.pending = null;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.timeScale = 1;
			PlayerPrefs.DeleteAll();
		}
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup;
		public static float timeScale = 1;
	}

	public static class Application
	{
		/// <summary>
		/// Reads -1 until a load has run, unlike Unity, where the first scene counts as loaded from
		/// the start.
		/// </summary>
		public static int loadedLevel => SceneManagement.SceneManager.loadedIndex;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime
	{
		internal float seconds;
		public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly List<(string name, Action build)> builds = new List<(string, Action)>();
		internal static string pending;
		internal static int loadedIndex = -1;

		/// <summary>Stand-in for the build settings: the host registers each scene in build order.</summary>
		public static void Register(string name, Action build) => builds.Add((name, build));

		/// <summary>
		/// A name that was never registered is accepted here and fails only when the load runs at
		/// end of frame, where FindIndex gives -1 and the lookup throws; Unity logs an error at the
		/// call instead.
		/// </summary>
		public static void LoadScene(string name) => pending = name;
		/// <summary>
		/// An index outside the registered builds throws here at once, where Unity logs an error
		/// and loads nothing.
		/// </summary>
		public static void LoadScene(int buildIndex) => pending = builds[buildIndex].name;

		internal static void LoadPending()
		{
			if (pending == null) return;
			int index = builds.FindIndex(b => b.name == pending);
			pending = null;
			foreach (GameObject go in Scene.objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Scene.DestroyNow(go);
			Scene.behaviours.RemoveAll(b => b.destroyed);
			Debug.Log("scene loaded: " + builds[index].name);
			loadedIndex = index;
			Scene.suspend++;
			try { builds[index].build(); }
			finally { Scene.suspend--; }
			foreach (MonoBehaviour b in Scene.behaviours.ToList()) Scene.Sync(b);
		}
	}
}
