/*
 * Builds the main menu scene by hand. It makes the shared input, sound and IAP controllers and two
 * cameras, then a MenuController that is given every renderer and transform it drives. Menu rows,
 * settings sliders and splash covers are made here and wired into the controller's arrays by
 * index. The intro is built 50 units up, where the cut scene camera looks, and the menu shares its
 * fade renderer. The cover and menuText helpers hand sorting settings to helper components instead
 * of setting them on the renderers.
 */
using UnityEngine;

// The MainMenu scene: splash screens, the menu with its settings, the camp map and the intro cut scene.
public static class MainMenuScene {

	/// <summary>
	/// Fully transparent white, so the menu fade starts invisible.
	/// </summary>
	static readonly Color clear = new Color (1f, 1f, 1f, 0f);

	public static void build(){
		Common.inputController ();
		Common.soundController ();
		Common.iapController ();
		Camera menuCamera = Common.camera ("Menu Camera", 0f, 0f, 5f);
		// The cut scene camera sits at y 50, the same height passed to cutScene below. So it
		// frames the intro, while the menu camera frames the menu at the origin.
		Camera cutsceneCamera = Common.camera ("Cut Scene Camera", 0f, 50f, 5f);

		MenuController menu = Common.make ("MenuController", 0f, 0f).AddComponent<MenuController> ();
		menu.menuCamera = menuCamera;
		menu.cutsceneCamera = cutsceneCamera;
		menu.selectedColor = Color.white;
		menu.unselectedColor = new Color (0.6f, 0.6f, 0.6f, 1f);
		// The orders stack the splashes: beach at 101 and 102 over IxriNia at 99 and 100, and all
		// of them over the menu fade at 90.
		menu.beachSpriteRenderers = new SpriteRenderer[] { cover ("Splash Beach", 0f, -2f, 101), cover ("Splash Beach Logo", 0f, -2f, 102) };
		menu.ixriNiaSpriteRenderers = new SpriteRenderer[] { cover ("Splash IxriNia", 0f, -1.5f, 99), cover ("Splash IxriNia Logo", 0f, -1.5f, 100) };
		menu.blackMenuFade = cover ("Menu Fade", 0f, -3f, 90);
		menu.blackMenuFade.color = clear;

		string[] items = { "New Game", "Continue", "Settings", "Quit", "Buy Map Pack" };
		GameObject menuObject = Common.make ("Menu", 0f, 0f);
		menu.menuObject = menuObject.transform;
		menu.text = new Transform[items.Length];
		menu.arrows = new SpriteRenderer[items.Length];
		// Rows step down one unit each: New Game at y 1, Continue 0, Settings -1, Quit -2, Buy Map
		// Pack -3. text[i] and arrows[i] share index i and row, with the arrow 2.2 to the left.
		for (int i = 0; i < items.Length; i++) {
			menu.text [i] = menuText (items [i], 0f, 1f - i, menuObject.transform).transform;
			menu.arrows [i] = Common.spriteRenderer (Common.make (items [i] + " Arrow", -2.2f, 1f - i, 0f, menuObject.transform), "Menu Arrow", "Menu", 10);
		}

		GameObject settings = Common.make ("Settings Menu", 0f, 0f);
		menu.settingObject = settings.transform;
		Common.slider ("FXVolume", 0.5f, 1f, 0f, settings.transform, menu.unselectedColor, menu.selectedColor);
		Common.slider ("MusicVolume", 0.5f, 0f, 0f, settings.transform, menu.unselectedColor, menu.selectedColor);
		menu.backButton = menuText ("Back", 0f, -4f, settings.transform).transform;
		// Deactivated only after its sliders and Back row exist, so those are built but hidden
		// along with it.
		settings.SetActive (false);

		GameObject preview = Common.make ("Preview", 6f, 3.5f);
		ShowIfPreview showIfPreview = preview.AddComponent<ShowIfPreview> ();
		GameObject badge = Common.make ("Preview Badge", 6f, 3.5f, 0f, preview.transform);
		Common.spriteRenderer (badge, "Preview Badge", "Menu", 20);
		showIfPreview.childDisplay = badge.transform;

		SteamDetails steam = Common.make ("SteamDetails", 0f, 0f).AddComponent<SteamDetails> ();
		steam.canvas = Common.make ("Steam Canvas", 0f, 0f, 0f, steam.transform);

		Map.build ();

		menu.cutSceneTreeSpawner = cutScene (50f);
		// The menu and the spawner end up holding the same fade renderer.
		menu.blackCutSceneFade = menu.cutSceneTreeSpawner.blackFade;
	}

	static SpriteRenderer cover(string name, float y, float z, int order){
		GameObject go = Common.make (name, 0f, y, z);
		// Every cover is scaled 20 by 12 and centred at x 0. Only y moves it, which is how the cut
		// scene fade sits at 50.
		go.transform.localScale = new Vector3 (20f, 12f, 1f);
		// The renderer is made on the Default layer at order 0. The Menu layer and the given order
		// go to SortingLayerSet rather than onto the renderer.
		SpriteRenderer renderer = Common.spriteRenderer (go, name);
		SortingLayerSet sorting = go.AddComponent<SortingLayerSet> ();
		sorting.renderer = renderer;
		sorting.sortingName = "Menu";
		sorting.sortingLayer = order;
		return renderer;
	}

	static GameObject menuText(string text, float x, float y, Transform parent){
		GameObject go = Common.make (text, x, y, 0f, parent);
		// The tag and a 3 by 0.8 box make each row something that can be hit. As in cover, sorting
		// goes through a helper component, here TextSortLayer on the Menu layer at 10.
		go.tag = "MenuButton";
		Common.text (go, text);
		TextSortLayer sorting = go.AddComponent<TextSortLayer> ();
		sorting.sortingName = "Menu";
		sorting.sortingLayer = 10;
		Common.box (go, 3f, 0.8f);
		return go;
	}

	// The intro: the player walks up a path as trees go by, mountains and clouds rise, the cabin comes, then the fade.
	static CutSceneTreeSpawner cutScene(float y){
		// The root is one unit above y. The mountains and clouds hang from it, while the player,
		// the fade and the tree and cabin prefabs do not.
		GameObject root = Common.make ("Cut Scene Trees", 0f, y + 1f);
		CutSceneTreeSpawner spawner = root.AddComponent<CutSceneTreeSpawner> ();
		spawner.noSpawn = new Vector2 (-1.2f, 1.2f);
		spawner.treeSprites = Common.sprites ("Cut Scene Tree 1", "Cut Scene Tree 2", "Cut Scene Tree 3");
		spawner.treePrefab = walker ("Cut Scene Tree", 1f, 3f);
		spawner.cabinPrefab = walker ("Cut Scene Cabin", 3f, 2.5f);
		spawner.bufferSeconds = 6f;
		// With y at 50 this is 49.
		spawner.cabinGoTo = y - 1f;
		spawner.fadeLengthOut = 2f;

		GameObject mountain = Common.make ("Cut Scene Mountains", 0f, y - 1f, 0f, root.transform);
		Common.spriteRenderer (mountain, "Cut Scene Mountains", "Default", -100);
		spawner.mountain = mountain.transform;
		spawner.mountainHeight = new Vector2 (-2f, 2.5f);
		GameObject clouds = Common.make ("Cut Scene Clouds", -6f, y + 4f, 0f, root.transform);
		// Orders -100 and -200 keep the clouds behind the mountains, and both behind anything at
		// the default order 0.
		Common.spriteRenderer (clouds, "Cut Scene Clouds", "Default", -200);
		spawner.clouds = clouds.transform;

		GameObject player = Common.make ("Cut Scene Player", 0f, y - 3f);
		Common.spriteRenderer (player, "Player Backwards Stand");
		player.AddComponent<SortOrderController> ();
		SpriteAnimationController walk = player.AddComponent<SpriteAnimationController> ();
		walk.sequence = Common.sprites ("Player Backwards Walk 1", "Player Backwards Walk 2", "Player Backwards Walk 3", "Player Backwards Walk 4");
		walk.stationary = Common.sprite ("Player Backwards Stand");
		GameObject shadow = Common.make ("Cut Scene Player Shadow", 0f, y - 3.1f, 0f, player.transform);
		// The shadow reuses the stand sprite, tinted half-transparent black at order -1 and placed
		// 0.1 lower, so it shows just under the player.
		walk.shadowRenderer = Common.spriteRenderer (shadow, "Player Backwards Stand", "Default", -1);
		walk.shadowRenderer.color = new Color (0f, 0f, 0f, 0.5f);
		spawner.player = player.transform;

		spawner.blackFade = cover ("Cut Scene Fade", y, -3f, 90);
		return spawner;
	}

	static Transform walker(string name, float width, float height){
		// A prefab named after its own sprite, with a solid box of the given size: the tree is 1
		// by 3 and the cabin 3 by 2.5.
		GameObject go = Common.prefab (name);
		Common.spriteRenderer (go, name);
		Common.box (go, width, height);
		go.AddComponent<SortOrderController> ();
		return go.transform;
	}
}
