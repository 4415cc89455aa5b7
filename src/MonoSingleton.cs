using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
	protected static T s_Instance;

	public static T Instance {
		get { return s_Instance; }
	}

	/// <summary>
	/// The first instance is kept; any later one destroys its object.
	/// </summary>
	protected virtual void Awake () {
		if (s_Instance != null && s_Instance != this) {
			Destroy(gameObject);
			return;
		}
		s_Instance = (T)this;
	}
}
