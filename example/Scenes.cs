using UnityEngine;

// What Unity's build settings held: every scene by the name the scripts load it by.
public static class Scenes {

	public static void registerAll(){
		Host.RegisterScene ("MainMenu", MainMenuScene.build);
		Host.RegisterScene ("Woodland", WoodlandScene.build);
		Host.RegisterScene ("WoodlandLake", WoodlandLakeScene.build);
		Host.RegisterScene ("SteamError", SteamScenes.error);
		Host.RegisterScene ("SteamStatTesting", SteamScenes.statTesting);
	}
}
