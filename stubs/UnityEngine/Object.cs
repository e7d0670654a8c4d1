// A plain stand-in for the Unity engine, not the engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		internal virtual bool IsGone { get { return destroyed; } }
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.IsGone; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go) go.transform.Root().gameObject.kept = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.sceneObjects.ToArray())
				if (go.active && !go.IsGone)
				{
					if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c) && !c.IsGone) found.Add(c);
				}
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		internal virtual void OnDestroyed() { }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool prefab, kept, activeSelf = true;
		Transform t;
		string tagName = "Untagged";
		internal int layer;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			prefab = !inScene;
			t = new Transform();
			t.Attach(this);
			components.Add(t);
			if (inScene) Engine.sceneObjects.Add(this);
		}

		public Transform transform { get { return t; } }
		/// <summary>
		/// Any string is taken as a tag in this stub, unlike Unity, which throws when a tag is set
		/// that the project does not define.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		// the layer by its name (for the scene set-up)
		public string layerName { set { layer = Engine.LayerIndex(value); } }
		public bool active
		{
			get { return activeSelf; }
			set
			{
				if (activeSelf == value) return;
				activeSelf = value;
				if (value) Engine.Awaken(this);
				else foreach (Component c in components.ToArray()) Engine.Send(c, "OnDisable");
			}
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in t.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in req.types)
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			Engine.Awaken(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		internal Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T GetComponentInChildren<T>() where T : Component { return t.GetComponentInChildren<T>(); }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Engine.sceneObjects)
				if (go.active && !go.IsGone && go.tag == tag) return go;
			return null;
		}
	}

	public class Component : Object
	{
		GameObject go;
		internal void Attach(GameObject owner) { go = owner; }
		internal override bool IsGone { get { return destroyed || go == null || go.destroyed; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!go.active) return null;
			T own = go.GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T found = child.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			Collect(transform, found);
			return found.ToArray();
		}
		static void Collect<T>(Transform t, List<T> found) where T : Component
		{
			if (!t.gameObject.active) return;
			foreach (Component c in t.gameObject.components) if (c is T && !c.destroyed) found.Add((T)c);
			foreach (Transform child in t.children) Collect(child, found);
		}
		public Animation animation { get { return go.animation; } }
		public AudioSource audio { get { return go.audio; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		// a copy made by Instantiate: deep-copy the stand-in's own mutable state
		internal virtual void OnCloned() { }
		// the stand-in's own state that runs with game time (clips, sounds)
		internal virtual void Tick(float dt) { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				// Setting it back to true sends no OnEnable in this stub, while Unity sends
				// OnEnable when a behaviour on an active game object is enabled.
				if (isEnabled == value) return;
				isEnabled = value;
				if (!value) Engine.Send(this, "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type[] types;
		public RequireComponent(Type type) { types = new Type[] { type }; }
		public RequireComponent(Type type, Type type2) { types = new Type[] { type, type2 }; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos, localScl = Vector3.one;
		internal Quaternion localRot = Quaternion.identity;
		Transform parentT;
		internal List<Transform> children = new List<Transform>();

		internal Transform Root() { return parentT == null ? this : parentT.Root(); }
		internal Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				if (value != null) Engine.SetPrefab(gameObject, value.gameObject.prefab);
				position = p;
				rotation = r;
			}
		}
		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.position + parentT.rotation * Vector3.Scale(parentT.lossyScale, localPos); }
			set
			{
				if (parentT == null) { localPos = value; return; }
				Vector3 s = parentT.lossyScale, d = parentT.rotation.inverse * (value - parentT.position);
				localPos = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRot : Quaternion.Mul(parentT.rotation, localRot); }
			set { localRot = parentT == null ? value : Quaternion.Mul(parentT.rotation.inverse, value); }
		}
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 point) { rotation = Quaternion.LookRotation(point - position); }
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) { position = position + (relativeTo == Space.World ? translation : rotation * translation); }
		// the old Unity 3 form: turns the object about an axis through itself, the angle in radians
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.Mul(Quaternion.AngleAxis(angle * 180f / Mathf.PI, axis), rotation); }
	}

	public enum Space { World, Self }
}
