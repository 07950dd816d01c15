using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

// Each test starts the engine afresh with its own save folder, and plays by the runner's typed commands.
public abstract class Play : IDisposable {

	/// <summary>
	/// The engine's output for this test lands here instead of the console; Dispose points it back.
	/// </summary>
	protected readonly StringWriter log = new StringWriter ();

	protected Play(){
		// Points typed as text read the same on every machine.
		System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
		Host.Reset ();
		// A fresh, uniquely named folder per test, so saves never carry over; Dispose deletes it
		// with all it holds.
		Host.DataPath = Directory.CreateTempSubdirectory ("game").FullName;
		Host.Out = log;
		// The game's web address is never called: a port of this machine where nothing listens takes its place.
		Environment.SetEnvironmentVariable ("GAME_WEB_HOST", "http://localhost:" + freePort ());
		Scenes.registerAll ();
		// A fixed seed, so spawns and counts repeat from run to run.
		UnityEngine.Random.InitState (7);
		// The store afresh, no product granted by an earlier test; the game's statics that Host.Reset leaves: slot 0 equipped, no pooled footprints of destroyed scenes.
		IAP.init (null);
		HUDController.equipedIndex = 0;
		CreateTrackController.unusedTracks.Clear ();
	}

	/// <summary>
	/// Port 0 lets the system pick an unused port; the probe stops at once, so nothing listens
	/// there.
	/// </summary>
	protected static int freePort(){
		System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener (System.Net.IPAddress.Loopback, 0);
		probe.Start ();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop ();
		return port;
	}

	// The map pack owned, by the test's own call to the store of the scene's IAPController.
	protected static void grantMapPack(){
		IAP.grantForTest (IAPController.instance.androidMapPackProductId);
	}

	protected void run(params string[] commands){
		foreach (string command in commands) {
			Host.Execute (command);
		}
	}

	// The Woodland day begun: its opening text clicked away after WAIT seconds.
	protected void begin(float wait = 3f){
		run ("scene Woodland", "wait " + wait, "click QuoteText", "frames 2");
	}

	// The HUD ignores a press the frame after a drop: the pointer rests a frame first.
	protected void drag(string from, string to){
		run ("mouse " + from, "down " + from, "mouse " + to, "up", "frames 2");
	}

	// A point as the commands take it: "X Y".
	protected static string at(Vector3 p){
		// The z is dropped: (1.5, -3, 0) gives "1.5 -3".
		return string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
	}

	protected static string savePath { get { return Host.DataPath + SaveContainer.CONTINUE_GAME_FILE; } }

	protected static void writeSave(SaveContainer save){
		// File.Create replaces a save already there.
		using (FileStream stream = File.Create (savePath)) {
			new XmlSerializer (typeof(SaveContainer)).Serialize (stream, save);
		}
	}

	// The text shown on NAME, null when it is gone or hidden.
	protected static string text(string name){
		GameObject go = Host.FindNamed (name);
		return go == null || !go.GetComponent<Renderer> ().enabled ? null : go.GetComponent<TextMesh> ().text;
	}

	/// <summary>
	/// No null check, unlike text and sprite: the object must exist.
	/// </summary>
	protected static SpriteRenderer renderer(string name){
		return Host.FindNamed (name).GetComponent<SpriteRenderer> ();
	}

	// The sprite's name on NAME, null when it is gone.
	protected static string sprite(string name){
		GameObject go = Host.FindNamed (name);
		return go == null ? null : go.GetComponent<SpriteRenderer> ().sprite.name;
	}

	public void Dispose(){
		Host.Reset ();
		Host.Out = Console.Out;
		Directory.Delete (Host.DataPath, true);
	}
}
