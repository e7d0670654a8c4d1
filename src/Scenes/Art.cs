using UnityEngine;

// Blank placeholder art for the scenes (no Unity asset files here) and small helpers to lay objects out.
public static class Art
{
	public static Texture2D Texture(string name, int width, int height)
	{
		Texture2D t = new Texture2D(width, height, TextureFormat.ARGB32, false);
		t.name = name;
		return t;
	}

	public static AudioClip Sound(string name)
	{
		return new AudioClip(name, 1f);
	}

	public static AnimationClip Clip(string name, float length)
	{
		return new AnimationClip(name, length);
	}

	// an Animation on the object holding the named clips (each one second long unless given as "name:seconds")
	public static Animation Animate(GameObject go, params string[] clips)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string c in clips)
		{
			string[] parts = c.Split(':');
			AddClip(a, parts[0], parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 1f);
		}
		return a;
	}

	// adds a clip of the given length to an Animation under its own name and gives it back (for fields that hold the clip)
	public static AnimationClip AddClip(Animation a, string name, float length)
	{
		AnimationClip c = Clip(name, length);
		a.AddClip(c, name);
		return c;
	}

	public static GUISkin Skin()
	{
		return new GUISkin();
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.position = parent.transform.position + localPosition;
		return go;
	}
}
