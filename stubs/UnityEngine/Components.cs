// Stand-in for the Unity engine's built-in components: colliders, rigidbody, renderers, camera, animator, sound.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public void MovePosition(Vector3 position)
		{
			transform.position = position;
		}
	}

	public class Renderer : Behaviour
	{
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		// The camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}
	}

	public class Animator : Behaviour
	{
		public string lastTrigger;

		public void SetTrigger(string name)
		{
			lastTrigger = name;
		}
	}

	// A blank placeholder picture.
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	// A blank placeholder sound of a given length.
	public class AudioClip : Object
	{
		readonly float clipLength;

		public AudioClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length { get { return clipLength; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool playOnAwake = true;
		bool playing;
		float startedAt;

		// No speaker here: the clip is printed, with its volume when not 1 and whether it loops.
		public void Play()
		{
			playing = true;
			startedAt = Time.realtimeSinceStartup;
			if (clip != null)
				Console.WriteLine("[sound] " + clip.name + (volume != 1f ? " volume " + volume.ToString(CultureInfo.InvariantCulture) : "") + (loop ? " loop" : ""));
		}

		public void Stop()
		{
			playing = false;
		}

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.realtimeSinceStartup - startedAt < clip.length); }
		}
	}
}
