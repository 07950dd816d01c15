// Stands in for Steamworks.NET's SteamManager: Steam counts as initialized while a SteamManager is awake in the game.
using UnityEngine;

public class SteamManager : MonoBehaviour {
	static SteamManager s_instance;

	public static bool Initialized { get { return s_instance != null; } }

	void Awake(){
		s_instance = this;
	}
}
