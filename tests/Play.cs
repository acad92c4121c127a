using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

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
}
