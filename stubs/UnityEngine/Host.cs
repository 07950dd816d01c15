// Stand-in for the Unity engine (part: the host API - scenes, frames, input injection, the text screen and the command runner).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {

	public static class Host {
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string dataPath;
		static TextWriter output;

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
		public static bool IsRegistered(string name) { return name != null && scenes.ContainsKey(name); }

		// Unity's Script Execution Order, a project setting made before any scene loads: lower orders start and update first each frame;
		// a type's subclasses take its order, types without one count as 0.
		static Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();
		public static void SetExecutionOrder(Type type, int order) { executionOrder[type] = order; }

		internal static int ExecutionOrder(Type type) {
			int order;
			for (Type t = type; t != null; t = t.BaseType) if (executionOrder.TryGetValue(t, out order)) return order;
			return 0;
		}

		public static void LoadScene(string name) {
			if (!IsRegistered(name)) { Out.WriteLine("Scene '" + name + "' is not registered"); return; }
			Engine.LoadNow(name);
		}

		public static void Reset() {
			foreach (GameObject go in Engine.objects.ToArray()) Engine.DestroyNow(go);
			Engine.objects.Clear();
			Engine.components.Clear();
			Engine.behaviours.Clear();
			Engine.colliders.Clear();
			Engine.bodies.Clear();
			Engine.coroutines.Clear();
			Engine.destroyQueue.Clear();
			Engine.overlaps.Clear();
			Engine.pendingScene = null;
			Engine.pendingLoad = null;
			Time.time = Time.deltaTime = Time.unscaledTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.Release();
			PlayerPrefs.Forget();
			Application.m_LoadedLevelName = "";
			QuitRequested = false;
		}

		public static string DataPath {
			get {
				if (dataPath == null) dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static TextWriter Out { get { return output ?? Console.Out; } set { output = value; } }
		public static bool QuitRequested { get; internal set; }

		/// <summary>
		/// Frames advance only when a command steps them, unlike Unity, whose player loop runs
		/// frames by itself; a quit request ends the stepping early.
		/// </summary>
		public static void Step(int frames = 1) { for (int i = 0; i < frames && !QuitRequested; i++) Engine.Frame(); }
		/// <summary>
		/// Seconds become frames at a fixed 60 per second, unlike Unity, where a frame's length
		/// varies: 0.5 gives Ceiling(29.9999) = 30 frames, and the 1e-4 keeps a product a hair
		/// above a whole number from adding a frame.
		/// </summary>
		public static void Wait(float seconds) { Step((int)Math.Ceiling(seconds * 60 - 1e-4)); }

		public static GameObject MarkPrefab(GameObject go) { go.prefab = true; return go; }

		public static GameObject FindNamed(string name) {
			GameObject best = null;
			foreach (GameObject go in Engine.objects) {
				if (go.destroyed || go.name != name || !go.InScene || !go.activeInHierarchy) continue;
				if (best == null || go.transform.position.z < best.transform.position.z || (go.transform.position.z == best.transform.position.z && go.id > best.id)) best = go;
			}
			return best;
		}

		public static Vector3 PointOf(string name) {
			GameObject go = FindNamed(name);
			if (go == null) throw new ArgumentException("No object named " + name);
			Collider2D c = go.GetComponent<Collider2D>();
			return c != null ? c.bounds.center : go.transform.position;
		}

		static Vector3 ToScreen(Vector2 world) {
			Camera cam = Camera.main;
			Vector3 s = cam != null ? cam.WorldToScreenPoint(world) : (Vector3)world;
			return new Vector3(s.x, s.y, 0);
		}

		public static void SetKey(KeyCode key, bool down) { if (down) Input.keys.Add(key); else Input.keys.Remove(key); }
		public static void SetMouse(Vector2 world) { Input.m_MousePosition = ToScreen(world); }
		public static void SetMouseButton(int button, bool down) { Input.buttons[button] = down; }
		public static void Touch(TouchPhase phase, Vector2 world) {
			Vector2 s = ToScreen(world);
			Input.touch.position = s;
			Input.touch.phase = phase;
			Input.touching = true;
		}

		// What the main camera sees: one line per active object with a visible renderer, UI Text or Image.
		public static string Screen() {
			Camera cam = Camera.main;
			StringBuilder sb = new StringBuilder();
			if (cam == null) return "(no camera)\n";
			Dictionary<GameObject, List<string>> seen = new Dictionary<GameObject, List<string>>();
			foreach (Component c in Engine.components) {
				if (c.destroyed || !c.gameObject.activeInHierarchy || !c.gameObject.InScene || !cam.Sees(c.transform.position)) continue;
				string what = Describe(c);
				if (what == null) continue;
				List<string> list;
				if (!seen.TryGetValue(c.gameObject, out list)) seen[c.gameObject] = list = new List<string>();
				if (what.Length > 0) list.Add(what);
			}
			List<GameObject> shown = new List<GameObject>(seen.Keys);
			shown.Sort((a, b) => {
				int z = a.transform.position.z.CompareTo(b.transform.position.z);
				return z != 0 ? z : string.CompareOrdinal(a.name, b.name);
			});
			foreach (GameObject go in shown) {
				Vector3 p = go.transform.position;
				sb.Append(go.name).Append(" (").Append(p.x.ToString("F2", CultureInfo.InvariantCulture)).Append(", ")
					.Append(p.y.ToString("F2", CultureInfo.InvariantCulture)).Append(")");
				foreach (string s in seen[go]) sb.Append(' ').Append(s);
				sb.Append('\n');
			}
			return sb.ToString();
		}

		static string Describe(Component c) {
			if (c is SpriteRenderer) {
				SpriteRenderer r = (SpriteRenderer)c;
				return r.enabled && r.sprite != null && r.color.a > 0.01f ? r.sprite.name : null;
			}
			if (c is MeshRenderer) {
				TextMesh t = c.GetComponent<TextMesh>();
				return ((Renderer)c).enabled && t != null && !string.IsNullOrEmpty(t.text) && t.color.a > 0.01f ? "\"" + t.text.Replace("\n", "\\n") + "\"" : null;
			}
			if (c is ParticleSystemRenderer) return ((Renderer)c).enabled ? "(particles)" : null;
			if (c is LineRenderer) return ((Renderer)c).enabled && ((LineRenderer)c).positions.Count > 1 ? "(line)" : null;
			if (c is UI.Text) {
				UI.Text t = (UI.Text)c;
				return t.enabled && !string.IsNullOrEmpty(t.text) ? "\"" + t.text.Replace("\n", "\\n") + "\"" : null;
			}
			if (c is UI.Image) return ((UI.Image)c).enabled ? (((UI.Image)c).sprite != null ? ((UI.Image)c).sprite.name : "") : null;
			return null;
		}

		static Vector2 Point(string arg) {
			string[] t = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			float x, y;
			if (t.Length == 2 && float.TryParse(t[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(t[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
				return new Vector2(x, y);
			return PointOf(arg.Trim());
		}

		static KeyCode Key(string arg) {
			KeyCode k;
			arg = arg.Trim();
			if (arg.Length == 1 && char.IsDigit(arg[0])) arg = "Alpha" + arg;
			if (!Enum.TryParse(arg, true, out k) || !Enum.IsDefined(typeof(KeyCode), k)) throw new ArgumentException("Unknown key: " + arg.Trim());
			return k;
		}

		static object Arg(string s) {
			int i; float f;
			if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
			if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
			return s;
		}

		public static bool Execute(string command) {
			string line = (command ?? "").Trim();
			if (line.Length == 0 || line.StartsWith("#")) return !QuitRequested;
			int space = line.IndexOf(' ');
			string cmd = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
			string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
			try {
				switch (cmd) {
				case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
				case "frames": Step(int.Parse(rest, CultureInfo.InvariantCulture)); break;
				case "key": { KeyCode k = Key(rest); SetKey(k, true); Step(); SetKey(k, false); Step(); break; }
				case "hold": SetKey(Key(rest), true); Step(); break;
				case "release": SetKey(Key(rest), false); Step(); break;
				case "mouse": SetMouse(Point(rest)); Step(); break;
				case "click": case "rclick": {
					int b = cmd == "click" ? 0 : 1;
					SetMouse(Point(rest)); SetMouseButton(b, true); Step(); SetMouseButton(b, false); Step(); break;
				}
				case "down": SetMouse(Point(rest)); SetMouseButton(0, true); Step(); break;
				case "up": SetMouseButton(0, false); Step(); break;
				case "rdown": SetMouseButton(1, true); Step(); break;
				case "rup": SetMouseButton(1, false); Step(); break;
				case "touch": Touch(TouchPhase.Began, Point(rest)); Step(); break;
				case "touch-move": Touch(TouchPhase.Moved, Point(rest)); Step(); break;
				case "touch-end": if (Input.touching) Input.touch.phase = TouchPhase.Ended; Step(); break;
				case "button": {
					UI.Button best = null;
					foreach (Component c in Engine.components) {
						UI.Button b = c as UI.Button;
						if (b == null || b.destroyed || b.name != rest || !b.gameObject.activeInHierarchy || !b.gameObject.InScene) continue;
						if (best == null || b.transform.position.z < best.transform.position.z || (b.transform.position.z == best.transform.position.z && b.id > best.id)) best = b;
					}
					if (best == null) throw new ArgumentException("No button named " + rest);
					try { best.onClick.Invoke(); } catch (Exception e) { Engine.LogException(e); }
					Step();
					break;
				}
				case "send": {
					string[] t = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
					for (int n = t.Length - 1; n >= 1; n--) {
						GameObject go = FindNamed(string.Join(" ", t, 0, n));
						if (go == null) continue;
						if (n + 1 < t.Length) go.SendMessage(t[n], Arg(string.Join(" ", t, n + 1, t.Length - n - 1))); else go.SendMessage(t[n]);
						Step();
						return !QuitRequested;
					}
					throw new ArgumentException("No object for: send " + rest);
				}
				case "scene": LoadScene(rest); break;
				case "screen": Out.Write(Screen()); break;
				case "quit": QuitRequested = true; break;
				default: Out.WriteLine("Unknown command: " + line); break;
				}
			} catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException) {
				Out.WriteLine(e.Message);
			}
			return !QuitRequested;
		}

		public static void Run(TextReader input) {
			string line;
			while ((line = input.ReadLine()) != null) if (!Execute(line)) break;
		}
	}
}
