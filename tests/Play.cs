using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the example's scenes as the player does: cleared PlayerPrefs kept in a file of the tests'
/// own, a seeded Random, then typed commands.
/// </summary>
public static class Play
{
	static Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));
	}

	// A first launch: nothing saved, nothing loaded yet.
	public static void Fresh(int seed = 1)
	{
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Host.Seed(seed);
		Scenes.Install();
	}

	public static void Load(string scene)
	{
		Host.LoadScene(scene);
		Host.Step(Program.Frame);
	}

	public static void Start(string scene, int seed = 1)
	{
		Fresh(seed);
		Load(scene);
	}

	// Runs the commands and returns what they and the stand-ins printed.
	public static string Do(params string[] lines)
	{
		TextWriter before = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string line in lines)
				Program.Run(line, output);
		}
		finally
		{
			Console.SetOut(before);
		}
		return output.ToString();
	}

	public static GameObject Obj(string name)
	{
		return GameObject.Find(name);
	}

	public static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// A saved game (PlayerPrefs key, value pairs) and the level scene loaded from it.
	public static PoliceMan Level(string scene, params object[] prefs)
	{
		return Level(1, scene, prefs);
	}

	public static PoliceMan Level(int seed, string scene, params object[] prefs)
	{
		Play.Fresh(seed);
		PlayerPrefs.SetString("LevelMode", scene.Substring(3).TrimEnd('1', '2').Replace("Boss", ""));
		for (int i = 0; i + 1 < prefs.Length; i += 2)
			PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
		Play.Load(scene);
		return Play.Find<PoliceMan>();
	}

	public static UIManager UI
	{
		get { return Play.Find<UIManager>(); }
	}

	public static List<GameObject> All(string nameOrTag)
	{
		return Host.Objects.Where(go => go.activeInHierarchy && (go.name == nameOrTag || go.tag == nameOrTag)).ToList();
	}

	// Waits in steps until the condition holds, at most the given seconds.
	public static void WaitFor(System.Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds && !condition(); t += 0.1f)
			Play.Do("wait 0.1");
	}

	// Stands still until the zombies have taken all his life and the revive is offered.
	public static void DieWaiting()
	{
		WaitFor(() => UI != null && UI.saveMe.activeSelf, 40f);
		Assert.True(UI.saveMe.activeSelf);
	}
}
