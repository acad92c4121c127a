/*
 * Connects the game's scenes and sounds to Host. Install makes Loader the scene builder, registers
 * a clip under each sound path and lets LevelScene register its own assets. Loader turns a scene
 * name into the action that builds that scene, or into null for a name it does not know.
 */
using System;
using UnityEngine;

/// <summary>
/// The scenes of the game, built in code, and the assets the scripts load by path.
/// </summary>
public static class Scenes
{
	static readonly string[] soundPaths = {
		"Sounds/Sound/ui-click128", "Sounds/Sound/ui-click-back128", "Sounds/Sound/boss-music-1",
		"Sounds/Sound/victory128", "Sounds/Sound/level-fail", "Sounds/Sound/boss-roar",
		"Sounds/Sound/item-collect", "Sounds/Sound/coin-collect", "Sounds/flash_bomb", "Sounds/Sound/beep2k",
		"Sounds/Sound/gunshot-rpg", "Sounds/Sound/gunshot-pistol", "Sounds/Sound/stick-hit",
		"Sounds/Sound/gunshot-desert-eagle-new", "Sounds/Sound/gunshot-shotgun", "Sounds/Sound/gunshot-ak47-loop",
		"Sounds/Sound/gunshot-uzi-loop", "Sounds/Sound/gunshot-ak47-one-shot-loopend",
		"Sounds/Sound/slot-machine-spin-start", "Sounds/Sound/slot-machine-spin-loop", "Sounds/Sound/slot-machine-win",
	};

	static readonly string[] areas = { "Street", "Hospital", "Cemetery", "Police" };

	public static void Install()
	{
		// Install must run before any Host.LoadScene call, because while SceneLoader is null every
		// name is reported as not a scene.
		Host.SceneLoader = Loader;
		foreach (string path in soundPaths)
			Host.RegisterResource(path, Build.Clip(path));
		LevelScene.RegisterResources();
	}

	static Action Loader(string name)
	{
		if (name == "Map")
			return MapScene.Build;
		// Home gets an empty builder rather than null, so loading it still clears the scene's
		// non-persistent objects.
		if (name == "Home")
			return () => { };
		if (name == "LoadingLevel")
			return () => Build.Obj<LoadingLevel>("LoadingLevel");
		foreach (string area in areas)
		{
			foreach (string kind in new[] { "1", "2", "Boss" })
			{
				// Twelve names match here. MapPoliceBoss, for example, builds
				// LevelScene.Build("Police", "Boss"), while MapStreet3 matches none and the method
				// returns null.
				if (name == "Map" + area + kind)
					return () => LevelScene.Build(area, kind);
			}
		}
		return null;
	}
}
