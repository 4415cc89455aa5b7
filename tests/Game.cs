using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the host's scenes on a fresh save and drives them as a player would.</summary>
public static class Game
{
	public static readonly List<string> Log = new List<string>();

	static Game()
	{
		// varsGlob's connection check must never leave this machine.
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:9");
		Environment.SetEnvironmentVariable("HTTPS_PROXY", "http://127.0.0.1:9");
		// A test's own server on this machine is asked directly.
		Environment.SetEnvironmentVariable("NO_PROXY", "127.0.0.1");
		Debug.sink = Log.Add;
		Scenes.Register();
	}

	/// <summary>How long a scene's black fade blocks clicks (processTime 0.5 s in 11 steps of whole frames).</summary>
	public const float Fade = 0.8f;

	/// <summary>A new save (changed by seed), then the scene until its black fade is over.</summary>
	public static void Start(string scene, Action<GameProgress> seed = null, int randomSeed = 1)
	{
		PlayerLoop.Reset();
		Log.Clear();
		UnityEngine.Random.InitState(randomSeed);
		if (seed != null)
		{
			var progress = new GameProgress();
			progress.tutorial[6] = progress.tutorial[7] = true;
			seed(progress);
			PPSerialization.Save("Progress", progress, false);
		}
		SceneManager.LoadScene(scene);
		Wait(Fade);
	}

	/// <summary>A save past the tutorial, as most tests start from.</summary>
	public static void StartDone(string scene, Action<GameProgress> seed = null) => Start(scene, seed ?? (_ => { }));

	public static void Wait(float seconds) => PlayerLoop.Run(seconds);

	/// <summary>Loads a scene as the game does, and runs it until its black fade is over.</summary>
	public static void Reload(string scene)
	{
		SceneManager.LoadScene(scene);
		Wait(Fade);
	}
	public static void Click(string path) => Commands.Click(path);
	public static void CloseTasks() => Click("TasksPanel/Window/Close");
	public static GameObject Find(string path) => Commands.Find(path);
	public static string Text(string path) => Find(path).GetComponent<Text>().text;
	public static bool Shown(string path) => Find(path) != null;
	public static T Load<T>(string key) => (T)PPSerialization.Load(key);
	public static GameProgress Progress => Load<GameProgress>("Progress");

	public static void Save<T>(string key, Action<T> change)
	{
		T value = Load<T>(key);
		change(value);
		PPSerialization.Save(key, value, false);
	}

	public static T Get<T>(object target, string field) =>
		(T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);

	public static object Call(object target, string method, params object[] args) =>
		target.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(target, args);

	public static int Count(string animal) => int.Parse(Text("Field/Animals/" + animal + "/Count"));
	public static mainscript Main => Camera.main.GetComponent<mainscript>();

	/// <summary>Sets the player's herd in the running match and shows it.</summary>
	public static void Herd(params int[] counts)
	{
		for (int i = 0; i < counts.Length; i++) Main.animalsList[i].count = counts[i];
		Call(Main, "UpdateCounters");
	}
}
