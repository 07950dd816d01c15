using UnityEngine;

// What Unity's build settings held: every scene by the name the scripts load it by, and the Script Execution Order.
public static class Scenes {

	public static void registerAll(){
		Host.RegisterScene ("MainMenu", MainMenuScene.build);
		Host.RegisterScene ("Woodland", WoodlandScene.build);
		Host.RegisterScene ("WoodlandLake", WoodlandLakeScene.build);
		Host.RegisterScene ("SteamError", SteamScenes.error);
		Host.RegisterScene ("SteamStatTesting", SteamScenes.statTesting);
		// The input is read first, then a pickup reads a press before the player acts on it.
		Host.SetExecutionOrder (typeof(InputController), -2);
		Host.SetExecutionOrder (typeof(PlaceablePickup), -1);
	}
}
