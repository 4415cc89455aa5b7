// The start: builds the scenes in code, runs the player loop and takes typed commands.
// Usage: dotnet run --project host [-- SCENE] [--fresh]
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

string save = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
if (args.Contains("--fresh")) File.Delete(save);
PlayerPrefs.Open(save);
Scenes.Register();
SceneManager.LoadScene(args.FirstOrDefault(a => !a.StartsWith("--")) ?? "Splash");
PlayerLoop.Step();

string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0) continue;
	switch (words[0])
	{
		case "look": Commands.Look().ForEach(Console.WriteLine); break;
		case "click" when words.Length > 1: Commands.Click(string.Join(' ', words.Skip(1))); break;
		case "type" when words.Length > 2: Commands.Type(words[1], words[2]); break;
		case "wait" when words.Length > 1 && float.TryParse(words[1], System.Globalization.CultureInfo.InvariantCulture, out float seconds): PlayerLoop.Run(seconds); break;
		case "quit": PlayerPrefs.Save(); return;
		default: Console.WriteLine("commands: look | click PATH | type PATH TEXT | wait SECONDS | quit"); break;
	}
}
PlayerPrefs.Save();
