// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		internal int id = NewId();
		internal bool destroyed;
		string objectName = string.Empty;

		public string name
		{
			get { return this is Component ? ((Component)this).gameObject.objectName : objectName; }
			set { if (this is Component) ((Component)this).gameObject.objectName = value; else objectName = value; }
		}

		internal static int NewId() { return ++nextId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// Gives only the name, unlike Unity, which also appends the type name in parentheses.
		/// </summary>
		public override string ToString() { return name; }

		public static Object Instantiate(Object original)
		{
			return Host.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Host.Instantiate(original, position, rotation);
		}

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				Host.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (!ReferenceEquals(go, null))
				go.transform.Root().gameObject.persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return FindObjectOfType(typeof(T)) as T;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Host.sceneObjects)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
						return c;
				}
			}
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		bool active = true;
		internal bool isAsset;
		internal bool persistent;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform ownTransform;

		/// <summary>
		/// Any string is accepted, and nothing checks it against defined tags, unlike Unity, which
		/// throws when an undefined tag is set.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			if (register)
				Host.sceneObjects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!active || isAsset || destroyed)
					return false;
				Transform parent = ownTransform.parent;
				return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Host.ActiveChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			// Created even where the constructor is private.
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = this;
			components.Add(component);
			if (!Host.building && activeInHierarchy)
				Host.Wake(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			if (!active)
				return default(T);
			T own = GetComponent<T>();
			if (own != null)
				return own;
			foreach (Transform child in ownTransform.children)
			{
				T found = child.gameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.sceneObjects)
			{
				// Compares the whole name only, unlike Unity, which reads a name containing '/' as
				// a path through the hierarchy.
				if (go.activeInHierarchy && go.name == name)
					return go;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.sceneObjects)
			{
				if (go.activeInHierarchy && go.tag == tag)
					return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public string tag { get { return owner.tag; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				MonoBehaviour script = this as MonoBehaviour;
				// Only enabling calls OnEnable; disabling calls nothing, unlike Unity, which calls
				// OnDisable on a behaviour that was active and enabled.
				if (value && script != null && script.awoken && owner.activeInHierarchy)
					Host.Invoke(script, "OnEnable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator routine = Host.Invoke(this, methodName) as IEnumerator;
			return routine == null ? null : Host.StartCoroutine(this, routine, methodName);
		}

		// Stops only the coroutines that were started by this name.
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Host.coroutines)
			{
				if (c.owner == this && c.methodName == methodName)
					c.done = true;
			}
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local;
		Vector3 scale = Vector3.one;

		public Quaternion localRotation = Quaternion.identity;

		public Vector3 localPosition
		{
			get { return local; }
			set { local = value; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { scale = value; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			if (!ReferenceEquals(parentTransform, null))
				parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (!ReferenceEquals(newParent, null))
				newParent.children.Add(this);
			// Only the world position is kept, not the world rotation or scale, unlike Unity,
			// which keeps all three.
			if (worldPositionStays)
				position = world;
		}

		internal Transform Root()
		{
			return ReferenceEquals(parentTransform, null) ? this : parentTransform.Root();
		}

		public Vector3 lossyScale
		{
			get { return ReferenceEquals(parentTransform, null) ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
		}

		// Children move and flip with their parent; rotation is kept but does not turn positions.
		public Vector3 position
		{
			get
			{
				if (ReferenceEquals(parentTransform, null))
					return local;
				return parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local);
			}
			set
			{
				if (ReferenceEquals(parentTransform, null))
				{
					local = value;
					return;
				}
				Vector3 s = parentTransform.lossyScale;
				Vector3 d = value - parentTransform.position;
				local = new Vector3(s.x == 0 ? d.x : d.x / s.x, s.y == 0 ? d.y : d.y / s.y, s.z == 0 ? d.z : d.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRotation : parentTransform.rotation * localRotation; }
			// The value is stored as the local rotation, so under a rotated parent a different
			// world rotation is read back, unlike Unity, which converts it into the parent's
			// space.
			set { localRotation = value; }
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			localRotation = relativeTo == Space.Self ? localRotation * turn : turn * localRotation;
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			// relativeTo is ignored, so the move is always along world axes, unlike Unity, where
			// Space.Self turns it by the transform's rotation.
			position = position + translation;
		}
	}

	public class YieldInstruction
	{
	}

	// Waits scaled time.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal int resumeFrame;
		internal float resumeTime = -1f;
		internal Coroutine waitFor;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}
}
