/*
 * Loads the MainMenu scene through runner commands and checks the splash fades, key and pointer
 * navigation, the map and cut scene that New Game and Continue lead to, the settings sliders, the
 * store and quit entries, the music and click sounds, and a preview badge driven by a web request.
 * State is set before the scene loads: save writes a continue file for a chosen camp, and
 * PlayerPrefs marks the map pack owned. The preview test starts a local HttpListener, points
 * GAME_WEB_HOST at it, and has badgeShownFor answer the request the menu makes on each load.
 */
using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The main menu as the player meets it at the start.
public class MainMenuTests : Play {

	static GameObject shown(string name){
		return Host.FindNamed (name);
	}

	/// <summary>
	/// Reads a text entry's colour, or the sprite's colour when there is no TextMesh; the tests
	/// take white as the chosen entry.
	/// </summary>
	static Color colour(string name){
		GameObject go = shown (name);
		return go.GetComponent<TextMesh> () != null ? go.GetComponent<TextMesh> ().color : go.GetComponent<SpriteRenderer> ().color;
	}

	/// <summary>
	/// Writes a save whose campOn is CAMP, with every other field left at its default, into this
	/// test's own data folder.
	/// </summary>
	static void save(int camp){
		SaveContainer container = new SaveContainer ();
		container.campOn = camp;
		writeSave (container);
	}

	[Fact]
	public void splashScreensFadeOutOneAfterTheOther(){
		run ("scene MainMenu", "frames 1");
		// The first splash is opaque right after loading; by 2.2 seconds its logo has faded and
		// the second splash is up, and its logo fades 2 seconds later.
		Assert.Equal (1f, colour ("Splash Beach").a);
		run ("wait 2.2");
		Assert.Equal (0f, colour ("Splash Beach Logo").a);
		Assert.Equal (1f, colour ("Splash IxriNia").a);
		run ("wait 2");
		Assert.Equal (0f, colour ("Splash IxriNia Logo").a);
	}

	[Fact]
	public void keysSkipContinueWithoutASaveAndWrap(){
		// With no save, one press down from New Game skips Continue and lands on Settings.
		run ("scene MainMenu", "wait 0.5", "key DownArrow");
		Assert.Equal (Color.white, colour ("Settings"));
		Assert.True (renderer ("Settings Arrow").enabled);
		Assert.False (renderer ("New Game Arrow").enabled);
		run ("wait 0.5", "key UpArrow", "wait 0.5", "key UpArrow");
		// Two presses up from Settings pass New Game and wrap round to the last entry.
		Assert.Equal (Color.white, colour ("Buy Map Pack"));
		run ("mouse Continue");
		// Pointing at Continue, which is skipped without a save, leaves the choice where it was.
		Assert.Equal (Color.white, colour ("Buy Map Pack"));
		// Moving the pointer off to 5 -4 keeps Settings chosen, so Return opens the settings
		// screen.
		run ("mouse Settings", "mouse 5 -4", "key Return");
		Assert.Null (shown ("New Game"));
		Assert.NotNull (shown ("FXVolumeKnob"));
	}

	[Fact]
	public void ownedMapPackHidesItsItemAndKeysSkipIt(){
		// Set before the scene loads, so the menu starts with the pack already owned.
		PlayerPrefs.SetInt ("mappack", 1);
		run ("scene MainMenu", "wait 0.5", "key UpArrow");
		Assert.Null (shown ("Buy Map Pack"));
		Assert.Equal (Color.white, colour ("Quit"));
		run ("wait 0.5", "key DownArrow");
		Assert.Equal (Color.white, colour ("New Game"));
	}

	[Fact]
	public void newGameFadesToTheMapThenTheCutSceneThenWoodland(){
		run ("scene MainMenu", "wait 0.5", "click New Game", "wait 1.2");
		Assert.True (colour ("Menu Fade").a > 0.9f);
		// With no save the Woodland dot shows the plain dot; after Continue it shows the compass.
		Assert.Equal ("Map Dot", shown ("Woodland Dot").GetComponent<Image> ().sprite.name);
		run ("button Lake Dot");
		// Choosing the Lake dot offers no Go Lake button.
		Assert.Null (shown ("Go Lake"));
		run ("button Woodland Dot", "button Go Woodland", "frames 1");
		Assert.Null (shown ("Map Menus"));
		Assert.Equal ("Cut Scene Camera", Camera.main.name);
		run ("wait 9");
		Assert.NotNull (shown ("Cut Scene Cabin(Clone)"));
		Assert.True (shown ("Cut Scene Mountains").transform.localPosition.y > 0f);
		run ("wait 10.6");
		Assert.Contains ("Start New Camp Level!", log.ToString ());
		// Load is 0 for a new game and 1 for Continue.
		Assert.Equal (0, PlayerPrefs.GetInt ("Load"));
		Assert.Equal ("Woodland", Application.loadedLevelName);
		// The day begins on a click, its sound made by the menu's SoundController that came along.
		run ("wait 3", "click QuoteText", "frames 2");
		Assert.False (DayController.instance.night);
	}

	[Fact]
	public void continueOpensTheMapAtTheSavedCampWithoutTravel(){
		save (0);
		run ("scene MainMenu", "wait 0.5", "key DownArrow");
		Assert.Equal (Color.white, colour ("Continue"));
		run ("key Return", "wait 1.2");
		Assert.Equal ("Map Compass", shown ("Woodland Dot").GetComponent<Image> ().sprite.name);
		run ("button Lake Dot");
		Assert.Null (shown ("Go Lake"));
		run ("button Woodland Dot", "button Go Woodland", "frames 2");
		Assert.Equal (1, PlayerPrefs.GetInt ("Load"));
		Assert.Equal ("Woodland", Application.loadedLevelName);
	}

	[Fact]
	public void slidersSetTheVolumesWhichTheSoundsFollow(){
		run ("scene MainMenu", "wait 0.5", "click Settings");
		// Both volumes start at 1 before any slider is touched.
		Assert.Equal (1f, PlayerPrefs.GetFloat ("FXVolume"));
		Assert.Equal (1f, PlayerPrefs.GetFloat ("MusicVolume"));
		run ("wait 0.5", "down MusicVolumeKnob", "mouse -1 0", "up", "wait 0.5");
		run ("down FXVolumeKnob", "mouse 0.1 1", "up", "frames 1");
		Assert.Equal (0f, PlayerPrefs.GetFloat ("MusicVolume"));
		// Compared to two decimal places, since the knob's position is dragged rather than set.
		Assert.Equal (0.25f, PlayerPrefs.GetFloat ("FXVolume"), 2);
		Assert.Equal (0f, shown ("SoundController").GetComponent<AudioSource> ().volume);
		// The music source and a new click sound take on the saved volumes.
		Assert.Equal (0.25f, shown ("ClickSound(Clone)").GetComponent<AudioSource> ().volume, 2);
		run ("wait 0.5", "click Back");
		Assert.NotNull (shown ("New Game"));
		Assert.Null (shown ("Back"));
		// The pointer left on Back rests on no entry: Enter does not quit.
		run ("wait 0.5", "key Return");
		Assert.False (Host.QuitRequested);
	}

	[Fact]
	public void buyMapPackIsAnsweredUnpaid(){
		run ("scene MainMenu", "wait 0.5", "click Buy Map Pack");
		// The store's answer is logged as a purchase error, nothing is granted, and the entry
		// stays.
		Assert.Contains ("purchase error", log.ToString ());
		Assert.Equal (0, PlayerPrefs.GetInt ("mappack"));
		Assert.NotNull (shown ("Buy Map Pack"));
	}

	[Fact]
	public void quitEndsTheProgram(){
		run ("scene MainMenu", "wait 0.5", "click Quit");
		Assert.True (Host.QuitRequested);
	}

	[Fact]
	public void previewBadgeFollowsTheWebStatus(){
		// The constructor pointed GAME_WEB_HOST at a port where nothing listens; here it is moved
		// to this test's listener before any menu loads.
		int port = freePort ();
		using (HttpListener server = new HttpListener ()) {
			server.Prefixes.Add ("http://localhost:" + port + "/");
			server.Start ();
			Environment.SetEnvironmentVariable ("GAME_WEB_HOST", "http://localhost:" + port);
			// Each call reloads the menu and answers one request, first with 1 and then with 0.
			Assert.True (badgeShownFor (server, "1"));
			Assert.False (badgeShownFor (server, "0"));
		}
	}

	// Serves STATUS to the menu's request for it; whether the badge shows within two seconds of real time.
	bool badgeShownFor(HttpListener server, string status){
		// The wait for a request starts before the scene loads, and the request must arrive within
		// five seconds of real time.
		Task<HttpListenerContext> request = server.GetContextAsync ();
		run ("scene MainMenu", "frames 1");
		Assert.True (request.Wait (5000));
		Assert.Equal ("/showPreview.txt", request.Result.Request.Url.AbsolutePath);
		byte[] body = Encoding.ASCII.GetBytes (status);
		request.Result.Response.OutputStream.Write (body, 0, body.Length);
		// Closing the response sends the body and ends the request.
		request.Result.Response.Close ();
		// The reply comes back in real time, outside the runner's frames, so each pass sleeps 100
		// ms; 20 passes make the two seconds.
		for (int i = 0; i < 20 && shown ("Preview Badge") == null; i++) {
			Thread.Sleep (100);
			run ("frames 1");
		}
		return shown ("Preview Badge") != null;
	}

	[Fact]
	public void musicCyclesAndClicksRemoveThemselves(){
		run ("scene MainMenu", "frames 1");
		AudioSource music = shown ("SoundController").GetComponent<AudioSource> ();
		Assert.Equal ("Music Wilderness", music.clip.name);
		// After 90.5 seconds the first track has given way to the second, which is playing.
		run ("wait 90.5");
		Assert.Equal ("Music Campfire", music.clip.name);
		Assert.True (music.isPlaying);
		run ("click Settings");
		// Each click spawns a ClickSound clone that is gone half a second later.
		Assert.NotNull (shown ("ClickSound(Clone)"));
		run ("wait 0.5");
		Assert.Null (shown ("ClickSound(Clone)"));
	}
}
