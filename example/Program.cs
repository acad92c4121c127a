/*
 * Runs the game from standard input: Main loads the starting scene and steps one frame, then Run
 * reads each line as show, wait or a Type.Method call, which Call resolves by reflection and
 * Convert fills with typed arguments before one more frame is stepped. Show prints every active
 * object's path, position and UI state, then all PlayerPrefs entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game at scene Map (or the scene named) and plays it by typed commands, one a line:
/// `Type.Method [arguments]` taps a button or moves a control, `wait SECONDS` lets time pass, and
/// `show` prints the screen. PlayerPrefs are saved when the input ends.
/// </summary>
public static class Program
{
	public const float Frame = 0.02f;

	public static void Main(string[] args)
	{
		Scenes.Install();
		Host.LoadScene(args.Length > 0 ? args[0] : "Map");
		Host.Step(Frame);
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line, Console.Out);
		PlayerPrefs.Save();
	}

	public static void Run(string line, TextWriter output)
	{
		line = line.Trim();
		// Blank lines and lines starting with # are ignored, so command scripts can carry notes.
		if (line.Length == 0 || line.StartsWith("#"))
			return;
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words[0] == "show")
		{
			Show(output);
			return;
		}
		if (words[0] == "wait")
		{
			float seconds;
			// Parsed with the invariant culture, so "wait 1.5" works and "wait 1,5" is an error.
			if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				Host.Run(seconds, Frame);
			else
				output.WriteLine("error: wait takes a number of seconds");
			return;
		}
		// The type is everything before the last dot, so "A.B" gives type A and method B; no dot,
		// or a dot first, is an error.
		int dot = words[0].LastIndexOf('.');
		if (dot <= 0 || !Call(words[0].Substring(0, dot), words[0].Substring(dot + 1), words.Skip(1).ToArray()))
		{
			output.WriteLine("error: nothing answers to '" + line + "'");
			return;
		}
		// A frame passes after every call that resolved, even one whose method threw.
		Host.Step(Frame);
	}

	static readonly Assembly[] assemblies = { typeof(Map).Assembly, typeof(GameObject).Assembly };

	// A public method of the first active component of that type, as a tapped button calls it, else
	// the type's public static method.
	static bool Call(string typeName, string methodName, string[] words)
	{
		// Matches the simple type name, game assembly first, so a dotted type name never matches.
		Type type = assemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == typeName);
		if (type == null)
			return false;
		object target = typeof(Component).IsAssignableFrom(type) ? (object)UnityEngine.Object.FindObjectOfType(type) : null;
		BindingFlags flags = BindingFlags.Public | (target != null ? BindingFlags.Instance : BindingFlags.Static);
		// Overloads are told apart only by argument count; the first match returned wins.
		MethodInfo method = type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == words.Length);
		if (method == null && target != null)
		{
			target = null;
			method = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == words.Length);
		}
		if (method == null)
			return false;
		object[] values;
		try
		{
			// A FormatException while converting counts as not answering, so Run prints its error.
			values = method.GetParameters().Select((p, i) => Convert(words[i], p.ParameterType)).ToArray();
		}
		catch (FormatException)
		{
			return false;
		}
		try
		{
			method.Invoke(target, values);
		}
		catch (TargetInvocationException e)
		{
			// An exception thrown inside the method is printed, and the call still counts as
			// answered.
			Console.Error.WriteLine(e.InnerException);
		}
		return true;
	}

	static object Convert(string word, Type type)
	{
		// Enum values by name in any case, bools as true or false, the rest through ChangeType, so
		// "0.5" becomes a float 0.5.
		if (type.IsEnum)
			return Enum.Parse(type, word, true);
		if (type == typeof(bool))
			return bool.Parse(word);
		return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	static string Path(GameObject go)
	{
		Transform parent = go.transform.parent;
		// Builds a slash path from the root, for example Canvas/ShopObj/WeaponObj/lockGun3.
		return parent == null ? go.name : Path(parent.gameObject) + "/" + go.name;
	}

	public static void Show(TextWriter output)
	{
		output.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject go in Host.Objects)
		{
			if (!go.activeInHierarchy)
				continue;
			List<string> parts = new List<string> { Path(go), go.transform.position.ToString() };
			Text text = go.GetComponent<Text>();
			if (text != null)
				parts.Add("text \"" + text.text.Replace("\n", "\\n") + "\"");
			Image image = go.GetComponent<Image>();
			// Fill is shown with at most two decimals: 0.333 prints as 0.33, 1 as 1.
			if (image != null)
				parts.Add("sprite " + (image.sprite == null ? "none" : image.sprite.name) + " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
			Slider slider = go.GetComponent<Slider>();
			if (slider != null)
				parts.Add("value " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
			output.WriteLine(string.Join("  ", parts));
		}
		foreach (KeyValuePair<string, string> entry in PlayerPrefs.Entries)
			output.WriteLine(entry.Key + " = " + entry.Value);
	}
}
