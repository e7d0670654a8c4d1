// A plain stand-in for the Unity engine, not the engine: textures, materials, sound, animation, renderers and cameras.
// Nothing is drawn or heard: clips and sounds keep their state and play for their length in game time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32, RGB24 }
	public enum WrapMode { Once, ClampForever }
	public enum PlayMode { StopAll }
	public enum AnimationPlayMode { Stop }

	public class Texture : Object
	{
		internal int w, h;
		public virtual int width { get { return w; } }
		public virtual int height { get { return h; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height;
			pixels = new Color[width * height];
		}
		public Color GetPixel(int x, int y)
		{
			// Out-of-range coordinates are always clamped to the edge pixel in this stub, while
			// Unity clamps or repeats them according to the texture's wrap mode.
			x = Math.Max(0, Math.Min(w - 1, x)); y = Math.Max(0, Math.Min(h - 1, y));
			return pixels[y * w + x];
		}
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		/// <summary>
		/// Apply does nothing in this stub, and SetPixel results can be read back at once; Unity
		/// needs Apply to upload the changes to the GPU.
		/// </summary>
		public void Apply() { }
		// nothing is rendered here: what is read from the active render texture is blank
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, new Color(0, 0, 0, 0));
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
		{
			RenderTexture t = new RenderTexture();
			t.w = width; t.h = height;
			return t;
		}
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// This stub always returns a shader with the given name, unlike Unity, which returns null
		/// for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
	}

	public class AudioClip : Object
	{
		float clipLength;
		// a silent placeholder clip of the given length (for the scene set-up)
		public AudioClip(string name, float length) { this.name = name; clipLength = length; }
		public float length { get { return clipLength; } }
	}

	public class AnimationClip : Object
	{
		internal float length;
		public WrapMode wrapMode = WrapMode.Once;
		// a placeholder clip of the given length (for the scene set-up)
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioListener : Behaviour { }
	public class ParticleSystem : Component { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1;
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		bool ticked;

		public void Play() { isPlaying = clip != null; time = 0; }
		public void Stop() { isPlaying = false; time = 0; }
		/// <summary>
		/// PlayOneShot does nothing in this stub and leaves isPlaying and time untouched, while
		/// Unity plays the given clip.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { }
		internal override void Tick(float dt)
		{
			// The playOnAwake start happens on the source's first Tick, after that frame's Update
			// and LateUpdate, not when the component wakes as in Unity.
			if (!ticked) { ticked = true; if (playOnAwake && enabled && !isPlaying) Play(); }
			if (!isPlaying) return;
			time += dt;
			if (time >= clip.length) { if (loop) time = 0; else Stop(); }
		}
		internal override void OnCloned() { ticked = false; }
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal float time;
		internal bool playing;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<string> queue = new List<string>();
		public AnimationClip clip;

		// adds a clip under a name (for the scene set-up); the first one added is the default clip
		public void AddClip(AnimationClip newClip, string newName)
		{
			AnimationState s = new AnimationState();
			s.clip = newClip;
			states[newName] = s;
			if (clip == null) clip = newClip;
		}
		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }
		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.playing) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }
		public bool Play() { return clip != null && Play(NameOf(clip)); }
		public bool Play(AnimationPlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopAll); }
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			Stop();
			s.playing = true;
			s.time = 0;
			return true;
		}
		public void PlayQueued(string name)
		{
			if (isPlaying) queue.Add(name);
			else Play(name);
		}
		public void Stop()
		{
			queue.Clear();
			foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0; }
		}
		string NameOf(AnimationClip c)
		{
			foreach (KeyValuePair<string, AnimationState> kv in states) if (kv.Value.clip == c) return kv.Key;
			AddClip(c, c.name);
			return c.name;
		}
		internal override void Tick(float dt)
		{
			bool ended = false;
			foreach (AnimationState s in states.Values)
				if (s.playing)
				{
					s.time += dt * s.speed;
					if (s.time >= s.clip.length && s.clip.wrapMode != WrapMode.ClampForever) { s.playing = false; ended = true; }
				}
			if (ended && !isPlaying && queue.Count > 0)
			{
				string next = queue[0];
				queue.RemoveAt(0);
				List<string> rest = new List<string>(queue);
				Play(next);
				queue.AddRange(rest);
			}
		}
		internal override void OnCloned()
		{
			Dictionary<string, AnimationState> copy = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> kv in states)
			{
				AnimationState s = new AnimationState();
				s.clip = kv.Value.clip; s.speed = kv.Value.speed; s.time = kv.Value.time; s.playing = kv.Value.playing;
				copy[kv.Key] = s;
			}
			states = copy;
			queue = new List<string>(queue);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[] { new Material() };
		/// <summary>
		/// The getter hands back the stored material itself, unlike Unity, where reading material
		/// gives the renderer its own copy first.
		/// </summary>
		public Material material { get { return mats[0]; } set { mats[0] = value; } }
		public Material[] materials { get { return mats; } set { mats = value; } }
		internal override void OnCloned()
		{
			mats = (Material[])mats.Clone();
			for (int i = 0; i < mats.Length; i++) if (mats[i] != null) mats[i] = (Material)Instantiate(mats[i]);
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Camera : Behaviour
	{
		// the vertical field of view in degrees (set by the scene)
		public float fieldOfView = 60;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.tag == "MainCamera") return c;
				return null;
			}
		}
		public float pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public float pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		// nothing is drawn here
		public void Render() { }

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
		public Ray ScreenPointToRay(Vector3 p)
		{
			float t = TanHalf, aspect = pixelWidth / pixelHeight;
			// The ray starts at the camera's position here, while Unity starts it on the camera's
			// near clipping plane.
			Vector3 local = new Vector3((p.x / pixelWidth * 2 - 1) * t * aspect, (p.y / pixelHeight * 2 - 1) * t, 1);
			return new Ray(transform.position, transform.rotation * local);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = transform.rotation.inverse * (p - transform.position);
			float t = TanHalf, aspect = pixelWidth / pixelHeight, z = local.z == 0 ? 1e-5f : local.z;
			return new Vector3((local.x / z / (t * aspect) + 1) / 2 * pixelWidth, (local.y / z / t + 1) / 2 * pixelHeight, local.z);
		}
	}
}
