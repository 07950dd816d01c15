using System;
using UnityEngine;

// The host's part: registers the scenes, loads the one named (MainMenu by default) and runs typed commands.
public static class Program {

	public static void Main(string[] args){
		Scenes.registerAll ();
		Host.LoadScene (args.Length > 0 ? args [0] : "MainMenu");
		Host.Run (Console.In);
	}
}
