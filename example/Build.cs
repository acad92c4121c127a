/*
 * Creates scene objects, components, colliders and named placeholder assets for the scene
 * builders, and hands finished objects to Host as prefabs. Every helper returns what it made so
 * calls can nest, and the sprite and clip caches map each name to one shared asset.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out scene objects in code, as the Unity editor would have saved them. Pictures and sounds are
/// blank placeholders, one per name.
/// </summary>
public static class Build
{
	/// <summary>
	/// Lives for the whole process, so a name asked for again, from any scene built later, gets the
	/// very same Sprite; for example Sprite("UI/gun-icon0") and Sprites("UI/gun-icon", 10)[0] are
	/// one object.
	/// </summary>
	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
	/// <summary>
	/// Keyed by name like sprites; the length given on the first request for a name is the one
	/// kept.
	/// </summary>
	static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject go = new GameObject(name);
		// Parenting with worldPositionStays false and only then setting localPosition makes x, y
		// and z offsets from the parent, or world coordinates when there is none.
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Obj<T>(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	/// <summary>
	/// Children are named by suffixing the index: Objs("lockGun", p, 10) gives lockGun0 to
	/// lockGun9.
	/// </summary>
	public static GameObject[] Objs(string name, GameObject parent, int count)
	{
		GameObject[] list = new GameObject[count];
		for (int i = 0; i < count; i++)
			list[i] = Obj(name + i, parent);
		return list;
	}

	public static Text Text(string name, GameObject parent, string text = "")
	{
		Text label = Obj<Text>(name, parent);
		label.text = text;
		return label;
	}

	public static Text[] Texts(string name, GameObject parent, int count)
	{
		Text[] list = new Text[count];
		for (int i = 0; i < count; i++)
			list[i] = Text(name + i, parent);
		return list;
	}

	public static Image Image(string name, GameObject parent, string sprite = null)
	{
		Image image = Obj<Image>(name, parent);
		if (sprite != null)
			image.sprite = Sprite(sprite);
		return image;
	}

	public static Image[] Images(string name, GameObject parent, int count)
	{
		Image[] list = new Image[count];
		for (int i = 0; i < count; i++)
			list[i] = Image(name + i, parent);
		return list;
	}

	/// <summary>
	/// Returns its argument so it can wrap an Obj call inline.
	/// </summary>
	public static GameObject Off(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static Sprite Sprite(string name)
	{
		Sprite sprite;
		if (!sprites.TryGetValue(name, out sprite))
			sprites[name] = sprite = new Sprite(name);
		return sprite;
	}

	public static Sprite[] Sprites(string name, int count)
	{
		Sprite[] list = new Sprite[count];
		for (int i = 0; i < count; i++)
			list[i] = Sprite(name + i);
		return list;
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip))
			clips[name] = clip = new AudioClip(name, length);
		return clip;
	}

	public static BoxCollider Box(GameObject go, float width, float height, float centerY = 0f)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		// Depth is fixed at 1; centerY lifts the box, so a height of twice centerY puts its bottom
		// at the object's origin, as in Box(go, 1, 2, 1).
		box.size = new Vector3(width, height, 1f);
		box.center = new Vector3(0f, centerY, 0f);
		return box;
	}

	public static GameObject Prefab(GameObject go)
	{
		return Host.MakePrefab(go);
	}
}
