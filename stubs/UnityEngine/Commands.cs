// A plain stand-in for the Unity engine, not the engine: the typed commands that play a build from text.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static partial class Engine
	{
		// plays the build from one command a line until the input ends or "quit"
		public static void Run(TextReader input, bool echo)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (echo && line.Trim().Length > 0) Print("> " + line.Trim());
				if (!Command(line)) return;
			}
			Quit();
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// runs one typed command; false on "quit"
		public static bool Command(string line)
		{
			string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return true;
			string rest = line.Trim().Substring(w[0].Length).Trim();
			try
			{
				switch (w[0])
				{
					case "quit": Quit(); return false;
					case "wait": Frames((int)Math.Round(Num(w[1]) * 30)); break;
					case "frames": Frames(int.Parse(w[1])); break;
					case "screen": Print(GUI.Describe()); break;
					case "click":
						Vector2 p;
						float x, y;
						if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
							Click(new Vector3(x, y, 0));
						else if (GUI.Find(rest, out p)) Click(new Vector3(p.x, Screen.height - p.y, 0));
						else Print("nothing on screen says \"" + rest + "\"");
						break;
					case "hold":
						Input.mouse = new Vector3(Num(w[1]), Num(w[2]), 0);
						Input.held = Input.down = true;
						Frame();
						break;
					case "release": Input.held = false; Input.up = true; Frame(); break;
					case "mouse": Input.mouse = new Vector3(Num(w[1]), Num(w[2]), 0); Frame(); break;
					case "walk":
						Camera cam = Camera.main;
						if (cam == null) { Print("no main camera"); break; }
						Click(cam.WorldToScreenPoint(new Vector3(Num(w[1]), 0, Num(w[2]))));
						break;
					case "key": Key(w[1], true); Key(w[1], false); break;
					case "keydown": Key(w[1], true); break;
					case "keyup": Key(w[1], false); break;
					case "objects": Print(Objects(rest)); break;
					default: Print("unknown command: " + w[0]); break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Print("bad command: " + line.Trim());
			}
			return true;
		}

		static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		// press the mouse at a screen point for one frame, then let go (and one frame more to draw what the click did)
		static void Click(Vector3 point)
		{
			Input.mouse = new Vector3(point.x, point.y, 0);
			Input.held = Input.down = true;
			Frame();
			Input.held = false;
			Input.up = true;
			Frame();
			Frame();
		}

		static void Key(string name, bool press)
		{
			if (press) { Input.keysHeld.Add(name); Input.keysDown.Add(name); }
			else { Input.keysHeld.Remove(name); Input.keysUp.Add(name); }
			Frame();
		}

		static string Objects(string filter)
		{
			StringBuilder sb = new StringBuilder();
			int n = 0;
			foreach (GameObject go in sceneObjects)
				if (go.active && !go.IsGone && go.name.Contains(filter))
				{
					Vector3 p = go.transform.position;
					TextMesh text = go.GetComponent<TextMesh>();
					sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} [{1}] ({2:0.##}, {3:0.##}, {4:0.##}){5}", go.name, go.tag, p.x, p.y, p.z, text != null ? " \"" + text.text + "\"" : ""));
					n++;
				}
			sb.Append(n + " objects");
			return sb.ToString();
		}
	}
}
