// Stand-in for the Unity engine (part: Application, scene loading, PlayerPrefs, Debug, WWW, attributes).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public static class Application {
		internal static string m_LoadedLevelName = "";
		public static string persistentDataPath { get { return Host.DataPath; } }
		public static string loadedLevelName { get { return m_LoadedLevelName; } }
		public static AsyncOperation LoadLevelAsync(string name) {
			AsyncOperation op = new AsyncOperation();
			if (!Host.IsRegistered(name)) {
				Debug.Log("Scene '" + name + "' is not registered");
				return op;
			}
			Engine.pendingScene = name;
			Engine.pendingLoad = op;
			return op;
		}
		public static void Quit() { Host.QuitRequested = true; }
	}

	public class AsyncOperation : YieldInstruction {
		bool m_Done;
		public bool isDone { get { return m_Done; } }
		internal void Finish() { m_Done = true; }
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string File { get { return Path.Combine(Host.DataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null || loadedFrom != Host.DataPath) {
					values = new Dictionary<string, string>();
					loadedFrom = Host.DataPath;
					if (System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}
		internal static void Forget() { values = null; loadedFrom = null; }
		/// <summary>
		/// Each Set rewrites the whole file at once; Unity keeps changes in memory until
		/// PlayerPrefs.Save is called or the game quits.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		static string Get(string key) { string v; return Values.TryGetValue(key, out v) ? v : null; }

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key) { int v; return int.TryParse(Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
		public static float GetFloat(string key) { float v; return float.TryParse(Get(key), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f; }
		static void Save() {
			Directory.CreateDirectory(Host.DataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
			System.IO.File.WriteAllLines(File, lines);
		}
	}

	public static class Debug {
		public static void Log(object message) { Host.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Prints exactly as Log does, without the error marking that Unity gives.
		/// </summary>
		public static void LogError(object message) { Log(message); }
		/// <summary>
		/// Draws nothing here; in Unity the ray shows in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// A real HTTP GET on a background thread. GAME_WEB_HOST, when set, takes the place of the address's scheme and host.
	public class WWW : CustomYieldInstruction {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool m_Done;
		string m_Text = "";

		public WWW(string url) {
			string host = Environment.GetEnvironmentVariable("GAME_WEB_HOST");
			if (!string.IsNullOrEmpty(host)) url = host.TrimEnd('/') + new Uri(url).PathAndQuery;
			Task.Run(async () => {
				try { m_Text = await client.GetStringAsync(url); }
				catch (Exception) { }
				m_Done = true;
			});
		}
		public string text { get { return m_Done ? m_Text : ""; } }
		public override bool keepWaiting { get { return !m_Done; } }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement {
	// The scripts import this namespace but call none of it.
	public static class SceneManager { }
}
