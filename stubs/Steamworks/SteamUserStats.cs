// Stands in for Steamworks.NET's SteamUserStats: stats and achievements in memory, stored to a file in persistentDataPath.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Steamworks {
	public static class SteamUserStats {
		static Dictionary<string, int> stats = new Dictionary<string, int>();
		static HashSet<string> achievements = new HashSet<string>();

		static string file { get { return Path.Combine(Application.persistentDataPath, "steam_stats.txt"); } }

		public static bool RequestCurrentStats(){
			stats.Clear();
			achievements.Clear();
			if (File.Exists(file)) {
				foreach (string line in File.ReadAllLines(file)) {
					string[] parts = line.Split('\t');
					if (parts[0] == "stat")
						stats[parts[1]] = int.Parse(parts[2]);
					else
						achievements.Add(parts[1]);
				}
			}
			return true;
		}

		/// <summary>
		/// An unknown name gives 0 and returns true here; Steamworks returns false when the stat is
		/// not defined or the stats have not been received.
		/// </summary>
		public static bool GetStat(string pchName, out int pData){
			stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData){
			stats[pchName] = nData;
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved){
			pbAchieved = achievements.Contains(pchName);
			return true;
		}

		public static bool SetAchievement(string pchName){
			achievements.Add(pchName);
			return true;
		}

		public static bool StoreStats(){
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> stat in stats)
				lines.Add("stat\t" + stat.Key + "\t" + stat.Value);
			foreach (string achievement in achievements)
				lines.Add("achievement\t" + achievement);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, lines);
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo){
			stats.Clear();
			if (bAchievementsToo)
				achievements.Clear();
			return StoreStats();
		}
	}
}
