// A plain stand-in for the Unity engine, not the engine: the player loop. It holds the build's scenes,
// creates and destroys their objects, sends the messages and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	// one scene of a build: its name and the code that creates its objects
	public class SceneDef
	{
		public string name;
		public Action build;
		public SceneDef(string name, Action build) { this.name = name; this.build = build; }
	}

	public static partial class Engine
	{
		internal static List<GameObject> sceneObjects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static int pendingLevel = -1;
		internal static bool loading;
		static SceneDef[] scenes = new SceneDef[0];
		static List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "" };

		// where Debug.Log and the commands print (standard output unless set)
		public static TextWriter Log = Console.Out;
		// the PlayerPrefs file (in the working folder unless set)
		public static string PrefsPath = "PlayerPrefs.txt";
		// the exceptions that the game's messages threw, as Unity logs them and goes on
		public static List<Exception> Errors = new List<Exception>();
		public static int loadedLevel { get; private set; }

		internal static void Print(object message) { Log.WriteLine(message); }

		internal static int LayerIndex(string name)
		{
			int i = layers.IndexOf(name);
			// An unknown layer name is appended and gets the next index here, unlike Unity, where
			// only the layers set up in the project exist.
			if (i < 0) { layers.Add(name); i = layers.Count - 1; }
			return i;
		}
		internal static int SceneIndex(string name)
		{
			for (int i = 0; i < scenes.Length; i++) if (scenes[i].name == name) return i;
			throw new ArgumentException("no scene named " + name + " in the build");
		}

		// a template object outside the scene: it gets no messages and FindObjectOfType does not see it
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		// starts a build afresh: every object goes, then scene 0 is loaded and its first frame played
		public static void Start(SceneDef[] build)
		{
			foreach (GameObject go in sceneObjects.ToArray()) Kill(go);
			sceneObjects.Clear();
			destroyQueue.Clear();
			Errors.Clear();
			Input.Reset();
			GUI.ResetState();
			ResetPhysics();
			PlayerPrefs.Reload();
			scenes = build;
			pendingLevel = -1;
			Load(0, false);
			Frame();
		}

		internal static void RequestLevel(int index)
		{
			if (index < 0 || index >= scenes.Length) throw new ArgumentException("no scene " + index + " in the build");
			pendingLevel = index;
		}

		static void Load(int index, bool announce)
		{
			pendingLevel = -1;
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.kept && go.transform.Root().gameObject.kept == false) Kill(go);
			loadedLevel = index;
			loading = true;
			try { scenes[index].build(); }
			finally { loading = false; }
			foreach (GameObject go in sceneObjects.ToArray()) Awaken(go);
			if (announce) foreach (Behaviour b in Behaviours()) Send(b, "OnLevelWasLoaded", index);
		}

		// Awake for each component of an active object in the scene that has not had it yet
		internal static void Awaken(GameObject go)
		{
			if (go.prefab || loading || !go.active || go.IsGone) return;
			foreach (Component c in go.components.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (b != null && !b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
			}
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in sceneObjects.ToArray())
				if (go.active && !go.IsGone)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && !c.IsGone) list.Add((Behaviour)c);
			return list;
		}

		static void Each(string message)
		{
			foreach (Behaviour b in Behaviours())
				if (b.enabled && b.gameObject.active && !b.IsGone) Send(b, message);
		}

		// one frame of 1/30 s
		internal static void Frame()
		{
			GUI.BeginInput();
			foreach (Behaviour b in Behaviours())
				if (b.enabled && b.awoken && !b.started && !b.IsGone)
				{
					b.started = true;
					Send(b, "Start");
				}
			// FixedUpdate runs exactly once a frame here, while Unity runs it zero or more times a
			// frame on its own fixed time step.
			Each("FixedUpdate");
			MouseEvents();
			Each("Update");
			Each("LateUpdate");
			GUI.BeginFrame();
			foreach (Behaviour b in Behaviours())
				if (b.enabled && b.gameObject.active && !b.IsGone && b.started) GUI.Draw(b);
			GUI.EndFrame();
			foreach (GameObject go in sceneObjects.ToArray())
				if (go.active && !go.IsGone)
					foreach (Component c in go.components.ToArray()) c.Tick(Time.deltaTime);
			Input.EndFrame();
			foreach (Object o in destroyQueue.ToArray()) Kill(o);
			destroyQueue.Clear();
			if (pendingLevel >= 0) Load(pendingLevel, true);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
				foreach (Component c in go.components.ToArray()) Send(c, "OnDestroy");
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
				Transform p = go.transform.parent;
				if (p != null) p.children.Remove(go.transform);
				sceneObjects.Remove(go);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				// Destroying a Transform destroys its whole GameObject in this stub, while Unity
				// refuses to destroy a Transform component.
				if (comp is Transform) { Kill(comp.gameObject); return; }
				Send(comp, "OnDestroy");
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		// the game's messages, called by reflection on the most derived declaration
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static void Send(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour) || (c.IsGone && message != "OnDestroy")) return;
			MethodInfo m = Method(c.GetType(), message);
			if (m == null) return;
			int n = m.GetParameters().Length;
			object[] pass = n == 0 ? null : args;
			if (n > 0 && (args == null || args.Length < n)) return;
			try { m.Invoke(c, pass); }
			catch (TargetInvocationException e)
			{
				Errors.Add(e.InnerException);
				Print("Exception in " + c.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}
		static MethodInfo Method(Type type, string message)
		{
			string key = type.FullName + ":" + message;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo candidate in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (candidate.Name == message && candidate.GetParameters().Length <= 1) { m = candidate; break; }
			methods[key] = m;
			return m;
		}

		// ends the game: OnApplicationQuit to every object
		internal static void Quit() { Each("OnApplicationQuit"); }

		// Instantiate: copies the object with its children and components, every field of each component,
		// and points references inside the copy at the copied objects
		internal static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) return (Object)original.GetType().GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation; }
			else { copy.transform.position = source.transform.position; copy.transform.rotation = source.transform.rotation; }
			AwakenTree(copy.transform);
			return original is GameObject ? (Object)copy : map[original];
		}
		static void AwakenTree(Transform t)
		{
			Awaken(t.gameObject);
			foreach (Transform child in t.children.ToArray()) AwakenTree(child);
		}
		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(parent == null ? source.name + "(Clone)" : source.name, true);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelf = source.activeSelf;
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null)
			{
				go.transform.parent = parent;
				go.transform.localPos = source.transform.localPos;
				go.transform.localRot = source.transform.localRot;
			}
			go.transform.localScl = source.transform.localScl;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
					nc.Attach(go);
					go.components.Add(nc);
					map[c] = nc;
				}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (t == typeof(Behaviour) && (f.Name == "awoken" || f.Name == "started")) continue;
					// Every field is copied here, private and non-serialized ones too, while
					// Unity's Instantiate copies only serialized fields and leaves the others at
					// their initial values.
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			to.OnCloned();
		}
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// moves an object with its children in or out of the scene (parenting under a prefab takes it out)
		internal static void SetPrefab(GameObject go, bool prefab)
		{
			if (go.prefab == prefab) return;
			go.prefab = prefab;
			if (prefab) sceneObjects.Remove(go); else sceneObjects.Add(go);
			foreach (Transform child in go.transform.children) SetPrefab(child.gameObject, prefab);
		}
	}
}
