/*
 * Checks the scene that ends the game on an invalid version, and a stats test panel whose buttons
 * report into one Result text that result reads. The panel steps run in a set order because each
 * answer reflects the stats left by the steps before it, and the final reset brings them back to
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Steam error screen and the Steam stats test panel.
public class SteamTests : Play {

	static string result(){
		return Host.FindNamed ("Result").GetComponent<Text> ().text;
	}

	[Fact]
	public void invalidVersionShowsTheWrappedMessageAndEnterQuits(){
		// A second visit of the menu keeps the one SteamDetails.
		run ("scene MainMenu", "wait 0.5", "scene MainMenu", "wait 0.5", "send SteamDetails setInvalidVersion This version is out of date please update it", "frames 2");
		Assert.Equal ("SteamError", Application.loadedLevelName);
		// The message is broken at spaces into four lines.
		Assert.Equal ("This version\nis out of date\nplease update\nit", text ("ErrorMessage"));
		Assert.False (Host.QuitRequested);
		run ("key Return");
		Assert.True (Host.QuitRequested);
	}

	[Fact]
	public void exitButtonQuits(){
		run ("scene SteamError", "click Exit");
		Assert.True (Host.QuitRequested);
	}

	[Fact]
	public void eachButtonReportsThroughTheSteamClient(){
		run ("scene SteamStatTesting", "button stepOneRequestCurrentStats");
		Assert.Equal ("Requested: True", result ());
		run ("button stepThreeSetFireStatLocal");
		Assert.Equal ("New Stat(fire_started): 1", result ());
		run ("button stepThreeSetCraftStatLocal", "button stepFourStoreStats");
		Assert.Equal ("Store Requested: True", result ());
		run ("button stepFiveSetFireAcheivement");
		Assert.Equal ("Acheivment(fire_starter_ach) Set Requested: True", result ());
		run ("button stepFiveSetCraftAcheivement", "button stepTwoIterate");
		// After one local set and one achievement call for each, both counters read 1 and both
		// achievements read as set.
		Assert.Equal ("Fires(True): 1, Items(True): 1", result ());
		run ("button runCallbacks");
		Assert.Equal ("Ran Callbacks", result ());
		run ("button clearStats");
		Assert.Equal ("Reset Stats: True", result ());
		run ("button stepTwoIterate");
		// After the reset, both counters are 0 and both achievements read false.
		Assert.Equal ("Fires(False): 0, Items(False): 0", result ());
	}

	[Fact]
	public void withoutASteamManagerAButtonSaysNotInit(){
		run ("scene SteamStatTesting");
		// Destroy takes effect at the end of the frame, so a frame passes before the button is
		// pressed.
		Object.Destroy (Host.FindNamed ("SteamManager"));
		run ("frames 1", "button stepOneRequestCurrentStats");
		Assert.Equal ("Steam Manager Not Init", result ());
	}
}
