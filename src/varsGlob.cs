/*
 * Persistent singleton that copies its inspector-set colors, task variables and cheat flag into
 * static fields on Awake, so other code can read them without an instance. It also keeps polling
 * connectivity.
 */
using UnityEngine;
using System.Collections;

public class varsGlob : MonoSingleton<varsGlob>
{
    public static float animationSpeedModifier = 0.7f;
    [SerializeField] Color VIPColor;
    [SerializeField] Color UsualHeroColor;
    [SerializeField] Color UsualHeroNameColor;
    public static Color VIPcolor, usualHeroColor, usualHeroNameColor;

    public TasksPanel.Variables _TasksInnerVars;
    public static TasksPanel.Variables TasksInnerVars;

    [SerializeField] bool cheatBoughts;
    public static bool CheatBoughts;

    public static bool NetConnection;

    protected override void Awake () {
	// A second instance destroys its own GameObject, leaving the statics as the first instance set
	// them.
	if (s_Instance != null && s_Instance != this) {
	    GameObject.Destroy (this.gameObject);
	} else {
	    DontDestroyOnLoad (this.gameObject);
	    VIPcolor = VIPColor;
	    usualHeroColor = UsualHeroColor;
	    usualHeroNameColor = UsualHeroNameColor;
	    TasksInnerVars = _TasksInnerVars;
	    StartCoroutine (LoopCheckInetConnetion ());
	    CheatBoughts = cheatBoughts;
	}
    }

    IEnumerator LoopCheckInetConnetion() {
	while (true) {
	    WWW www = new WWW ("https://www.google.com");
	    yield return www;
	    // True when the request completed without error; it stays false until the first request
	    // ends and is rechecked about every three real-time seconds.
	    NetConnection = (string.IsNullOrEmpty(www.error));
	    www.Dispose ();
	    yield return new WaitForSecondsRealtime (3);
	}
    }
}
