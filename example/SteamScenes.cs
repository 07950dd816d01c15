/*
 * Builds two small scenes. One is an error screen with an Exit button and a message text for
 * SteamErrorMenu to fill. The other is a test panel with one labelled button for each step of
 * SteamStatTesting.
 */
using UnityEngine;
using UnityEngine.UI;

// The Steam scenes: the error screen the menu's SteamDetails loads, and the stats test panel.
public static class SteamScenes {

	public static void error(){
		Common.camera ("Main Camera", 0, 0, 5);
		GameObject exit = Common.make ("Exit", 0, -3);
		// The text and box come before colliderButton, which reads the collider at once.
		Common.text (exit, "Exit");
		Common.box (exit, 3, 1);
		Common.inputController (Common.colliderButton ("Exit", exit));
		Common.soundController ();
		GameObject menu = Common.make ("SteamErrorMenu", 0, 0);
		// Starts empty. SteamErrorMenu is given the TextMesh to write into.
		menu.AddComponent<SteamErrorMenu> ().tvErrorMessage = Common.text (Common.make ("ErrorMessage", 0, 1.5f, 0, menu.transform), "");
	}

	public static void statTesting(){
		Common.camera ("Main Camera", 0, 0, 5);
		new GameObject ("SteamManager").AddComponent<SteamManager> ();
		GameObject canvas = Common.make ("Canvas", 0, 0);
		SteamStatTesting testing = canvas.AddComponent<SteamStatTesting> ();
		testing.tvResult = Common.make ("Result", 0, 4, 0, canvas.transform).AddComponent<Text> ();
		UnityEngine.Events.UnityAction[] steps = {
			testing.stepOneRequestCurrentStats, testing.stepTwoIterate, testing.stepThreeSetFireStatLocal,
			testing.stepThreeSetCraftStatLocal, testing.stepFourStoreStats, testing.stepFiveSetFireAcheivement,
			testing.stepFiveSetCraftAcheivement, testing.runCallbacks, testing.clearStats
		};
		for (int i = 0; i < steps.Length; i++) {
			// Each button is named and labelled with its method's name and placed 0.8 below the
			// one before: y 3 for the first step, -3.6 for clearStats.
			GameObject button = Common.make (steps [i].Method.Name, 0, 3 - i * 0.8f, 0, canvas.transform);
			button.AddComponent<Text> ().text = steps [i].Method.Name;
			button.AddComponent<Button> ().onClick.AddListener (steps [i]);
		}
	}
}
