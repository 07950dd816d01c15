using System;
using System.IO;
using UnityEngine;

// Each test starts the engine afresh with its own save folder, and plays by the runner's typed commands.
public abstract class Play : IDisposable {

	protected readonly StringWriter log = new StringWriter ();

	protected Play(){
		// Points typed as text read the same on every machine.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Host.Reset ();
		Host.DataPath = Directory.CreateTempSubdirectory ("game").FullName;
		Host.Out = log;
		Scenes.registerAll ();
		UnityEngine.Random.InitState (7);
	}

	protected void run(params string[] commands){
		foreach (string command in commands) {
			Host.Execute (command);
		}
	}

	public void Dispose(){
		Host.Reset ();
		Host.Out = Console.Out;
		Directory.Delete (Host.DataPath, true);
	}
}
