/*
 * Builds the Woodland camp around the HUD and day controllers it is given, and wires the new
 * MainMenuController back into both. The scene's main camera and an InputController must already
 * exist. The menus and the touch stick are parented to Camera.main, and the stick is handed to the
 * first InputController found. The settings, controls and cabin panels are built, filled and then
 * deactivated; only the main panel stays active.
 */
using UnityEngine;

// The camp of the Woodland scene as Unity held it: the cabin with its door and no-spawn zone, the pointer to it, the in-game menu
// (settings, controls screens, cabin menu), the map, the hints and the touch stick. Menus sit before the camera at z -6, layer 9.
public static class WoodlandCamp {

	static readonly Color unselected = new Color (1f, 1f, 1f, 1f);
	static readonly Color selected = new Color (1f, 0.8f, 0.2f, 1f);

	public static void build(HUDController hud, DayController day){
		// Camera.main must find a camera tagged MainCamera, or this line throws.
		Transform camera = Camera.main.transform;

		// The cabin: the player sleeps in it at (0,0); its door at the top opens near the player and opens the cabin menu
		GameObject cabin = Common.make ("Cabin", 0f, -0.5f);
		cabin.tag = "Cabin";
		Common.spriteRenderer (cabin, "Cabin", "GroundObjects", 5);
		// make sets world positions, so the door lands at world (0, 2.5), which is 3 above the
		// cabin's origin rather than that offset from it.
		GameObject door = Common.make ("CabinDoor", 0f, 2.5f, 0f, cabin.transform);
		door.tag = "CabinDoor";
		Common.box (door, 1f, 0.6f, true);
		DoorOpen doorOpen = door.AddComponent<DoorOpen> ();
		doorOpen.player = day.player;
		doorOpen.proximity = 2f;
		// No starting sprite: the renderer is left empty, and the four door frames go to DoorOpen.
		doorOpen.renderer = Common.spriteRenderer (door, null, "GroundObjects", 6);
		doorOpen.doors = Common.sprites ("DoorClosed", "DoorOpening1", "DoorOpening2", "DoorOpen");
		door.AddComponent<OnRunIntoDoorConroller> ();
		GameObject camp = Common.make ("Camp", 1f, 0f, 1f);
		NoSpawnController noSpawn = camp.AddComponent<NoSpawnController> ();
		noSpawn.leftTop = new Vector2 (-7f, 6f);
		// The corners are given as left-top and right-bottom, so y runs from 6 down to -6 and x
		// from -7 to 7.
		noSpawn.rightBottom = new Vector2 (7f, -6f);

		// The pointer to the cabin at the screen's edge
		GameObject pointerObject = Common.make ("HUDPointer", 0f, 0f);
		Common.spriteRenderer (pointerObject, "PointerCabin", "HUD", 6);
		HUDPointerController pointer = pointerObject.AddComponent<HUDPointerController> ();
		pointer.tracker = cabin.transform;
		GameObject arrow = Common.make ("HUDPointerArrow", 0f, 0f, 0f, pointerObject.transform);
		pointer.pointer = arrow.transform;
		// The arrow draws at order 7, over the pointer's 6.
		pointer.pointerRenderer = Common.spriteRenderer (arrow, "PointerArrow", "HUD", 7);

		// The in-game menu
		GameObject menuObject = Common.make ("InGameMenu", 0f, 0f, -6f, camera);
		MainMenuController menu = menuObject.AddComponent<MainMenuController> ();
		menu.hudController = hud;
		menu.unselectedColor = unselected;
		menu.selectedColor = selected;
		// The HUD and the day controller share this one menu instance.
		hud.mainMainController = menu;
		day.mainMenuController = menu;

		// The main panel's background renderer is written straight into menu.sortingLayerId. The
		// other panels throw theirs away.
		GameObject main = panel ("MainMenuPanel", menuObject.transform, out menu.sortingLayerId);
		menu.mainMenuObject = main.transform;
		menu.textMenu = new Transform[] {
			item ("Continue", 2f, main), item ("Main Menu", 1.2f, main), item ("Tutorial", 0f, main), item ("Settings", 0.4f, main),
			item ("Quit", -0.4f, main), item ("Controls", -1.2f, main)
		};
		// Index 2 is Tutorial. It stays in the array, so the other indexes do not shift, but it is
		// hidden.
		menu.textMenu [2].gameObject.SetActive (false);

		SpriteRenderer unused;
		GameObject settings = panel ("SettingsPanel", menuObject.transform, out unused);
		menu.settingMenuObject = settings.transform;
		menu.textSetting = new Transform[] { label ("FX Volume", -2f, 1f, settings), label ("Music Volume", -2f, 0f, settings) };
		Transform p = settings.transform;
		// The sliders sit 1.5 to the right of the panel, on their labels' rows at y+1 and y, and
		// at z -6.2 like the labels.
		Common.slider ("FXVolume", p.position.x + 1.5f, p.position.y + 1f, -6.2f, p, unselected, selected);
		Common.slider ("MusicVolume", p.position.x + 1.5f, p.position.y, -6.2f, p, unselected, selected);
		menu.backButton = item ("Back", -1.5f, settings);
		settings.SetActive (false);

		GameObject controls = Common.make ("ControlsScreen", 0f, 0f, -6.5f, menuObject.transform);
		// Starts on the first mouse screen. There are three mouse screens and three touch screens.
		menu.controlRenderer = Common.spriteRenderer (controls, "ControlsMouse1", "Menu", 2);
		menu.controlScreensMouse = Common.sprites ("ControlsMouse1", "ControlsMouse2", "ControlsMouse3");
		menu.controlScreensTouch = Common.sprites ("ControlsTouch1", "ControlsTouch2", "ControlsTouch3");
		menu.controlsObject = controls.transform;
		controls.SetActive (false);

		GameObject cabinMenu = panel ("CabinMenuPanel", menuObject.transform, out unused);
		// Moved 3.5 to the right of the menu's centre after it is made.
		cabinMenu.transform.position += new Vector3 (3.5f, 0f, 0f);
		menu.cabinMenuObject = cabinMenu.transform;
		menu.textCabin = new Transform[] {
			item ("Close", 1.5f, cabinMenu), item ("Sleep", 0.5f, cabinMenu), item ("Open Map", -0.5f, cabinMenu), item ("Save", -1.5f, cabinMenu)
		};
		cabinMenu.SetActive (false);

		// The map, hints and the touch stick
		Map.build ();
		GameObject nudger = Common.make ("PlayerNudger", 0f, 0f);
		nudger.AddComponent<PlayerNudger> ().playerController = day.playerController;

		GameObject dpadObject = Common.make ("Dpad", 0f, 0f, -3f, camera);
		ScreenPosition place = dpadObject.AddComponent<ScreenPosition> ();
		// transZ repeats the object's own z of -3.
		place.screenPosition = new Vector2 (0.15f, 0.3f);
		place.transZ = -3f;
		DpadController dpad = dpadObject.AddComponent<DpadController> ();
		dpad.hudController = hud;
		// The stick is 0.1 in front of the base and draws over it, order 9 to 8. Its MenuButton
		// tag and 0.6 circle make it something that can be hit.
		GameObject stick = Common.make ("DpadStick", 0f, 0f, -3.1f, dpadObject.transform);
		stick.tag = "MenuButton";
		Common.circle (stick, 0.6f);
		dpad.stick = stick.transform;
		dpad.spriteRenderers = new SpriteRenderer[] {
			Common.spriteRenderer (dpadObject, "DpadBase", "HUD", 8), Common.spriteRenderer (stick, "DpadStick", "HUD", 9)
		};
		// Takes the first InputController in the scene. With none present, this line throws.
		Object.FindObjectOfType<InputController> ().dpad = dpad;
	}

	static GameObject panel(string name, Transform menu, out SpriteRenderer background){
		GameObject go = Common.make (name, menu.position.x, menu.position.y, -6f, menu);
		// The background uses a sprite named like the panel, on the Menu layer at order 0, behind
		// its rows at order 1.
		background = Common.spriteRenderer (go, name, "Menu");
		return go;
	}

	// A menu choice: a text pressed through the menus' layer-9 ray, tagged MenuButton
	static Transform item(string text, float y, GameObject panel){
		GameObject go = label (text, 0f, y, panel).gameObject;
		go.tag = "MenuButton";
		go.layer = 9;
		// The 3 by 0.6 box is the row's hit area.
		Common.box (go, 3f, 0.6f);
		return go.transform;
	}

	static Transform label(string text, float x, float y, GameObject panel){
		Transform p = panel.transform;
		// x and y are offsets added to the panel's world position. A z of -6.2 puts the text 0.2
		// in front of the panels at -6.
		GameObject go = Common.make (text, p.position.x + x, p.position.y + y, -6.2f, p);
		Common.text (go, text, "Menu", 1);
		return go.transform;
	}
}
