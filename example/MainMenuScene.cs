using UnityEngine;

// The MainMenu scene: splash screens, the menu with its settings, the camp map and the intro cut scene.
public static class MainMenuScene {

	static readonly Color clear = new Color (1f, 1f, 1f, 0f);

	public static void build(){
		Common.inputController ();
		Common.soundController ();
		Common.iapController ();
		Camera menuCamera = Common.camera ("Menu Camera", 0f, 0f, 5f);
		Camera cutsceneCamera = Common.camera ("Cut Scene Camera", 0f, 50f, 5f);

		MenuController menu = Common.make ("MenuController", 0f, 0f).AddComponent<MenuController> ();
		menu.menuCamera = menuCamera;
		menu.cutsceneCamera = cutsceneCamera;
		menu.selectedColor = Color.white;
		menu.unselectedColor = new Color (0.6f, 0.6f, 0.6f, 1f);
		menu.stage = MenuController.Stage.Menu;
		menu.tickSpeed = 0.4f;
		menu.fadeLengthOut = 1f;
		menu.fadeLengthIn = 2f;
		menu.splashTime = 1.5f;
		menu.splashFadeTime = 0.5f;
		menu.beachSpriteRenderers = new SpriteRenderer[] { cover ("Splash Beach", 0f, -2f, 101), cover ("Splash Beach Logo", 0f, -2f, 102) };
		menu.ixriNiaSpriteRenderers = new SpriteRenderer[] { cover ("Splash IxriNia", 0f, -1.5f, 99), cover ("Splash IxriNia Logo", 0f, -1.5f, 100) };
		menu.blackMenuFade = cover ("Menu Fade", 0f, -3f, 90);
		menu.blackMenuFade.color = clear;

		string[] items = { "New Game", "Continue", "Settings", "Quit", "Buy Map Pack" };
		GameObject menuObject = Common.make ("Menu", 0f, 0f);
		menu.menuObject = menuObject.transform;
		menu.text = new Transform[items.Length];
		menu.arrows = new SpriteRenderer[items.Length];
		for (int i = 0; i < items.Length; i++) {
			menu.text [i] = menuText (items [i], 0f, 1f - i, menuObject.transform).transform;
			menu.arrows [i] = Common.spriteRenderer (Common.make (items [i] + " Arrow", -2.2f, 1f - i, 0f, menuObject.transform), "Menu Arrow", "Menu", 10);
		}

		GameObject settings = Common.make ("Settings Menu", 0f, 0f);
		menu.settingObject = settings.transform;
		slider ("FX Volume", 1f, settings.transform);
		slider ("Music Volume", 0f, settings.transform);
		menu.backButton = menuText ("Back", 0f, -2f, settings.transform).transform;
		settings.SetActive (false);

		GameObject preview = Common.make ("Preview", 6f, 3.5f);
		ShowIfPreview showIfPreview = preview.AddComponent<ShowIfPreview> ();
		showIfPreview.equalOrBigger = 1;
		GameObject badge = Common.make ("Preview Badge", 6f, 3.5f, 0f, preview.transform);
		Common.spriteRenderer (badge, "Preview Badge", "Menu", 20);
		showIfPreview.childDisplay = badge.transform;

		SteamDetails steam = Common.make ("SteamDetails", 0f, 0f).AddComponent<SteamDetails> ();
		steam.canvas = Common.make ("Steam Canvas", 0f, 0f, 0f, steam.transform);

		Map.build ();

		menu.cutSceneTreeSpawner = cutScene (50f);
		menu.blackCutSceneFade = menu.cutSceneTreeSpawner.blackFade;
	}

	static SpriteRenderer cover(string name, float y, float z, int order){
		GameObject go = Common.make (name, 0f, y, z);
		go.transform.localScale = new Vector3 (20f, 12f, 1f);
		SpriteRenderer renderer = Common.spriteRenderer (go, name, "Default", 0);
		SortingLayerSet sorting = go.AddComponent<SortingLayerSet> ();
		sorting.renderer = renderer;
		sorting.sortingName = "Menu";
		sorting.sortingLayer = order;
		return renderer;
	}

	static GameObject menuText(string text, float x, float y, Transform parent){
		GameObject go = Common.make (text, x, y, 0f, parent);
		go.tag = "MenuButton";
		Common.text (go, text);
		TextSortLayer sorting = go.AddComponent<TextSortLayer> ();
		sorting.sortingName = "Menu";
		sorting.sortingLayer = 10;
		Common.box (go, 3f, 0.8f);
		return go;
	}

	static void slider(string name, float y, Transform parent){
		GameObject bar = Common.make (name, 0.5f, y, 0f, parent);
		Common.spriteRenderer (bar, "Slider Bar", "Menu", 10);
		GameObject knob = Common.make (name + " Knob", 0.5f, y, 0f, bar.transform);
		Common.spriteRenderer (knob, "Slider Knob", "Menu", 11);
		Common.box (knob, 0.3f, 0.5f);
		SliderController controller = knob.AddComponent<SliderController> ();
		controller.refString = name.Replace (" ", "");
		controller.offset = 0.8f;
		controller.selectedColor = Color.white;
		controller.unselectedColor = new Color (0.6f, 0.6f, 0.6f, 1f);
	}

	// The intro: the player walks up a path as trees go by, mountains and clouds rise, the cabin comes, then the fade.
	static CutSceneTreeSpawner cutScene(float y){
		GameObject root = Common.make ("Cut Scene Trees", 0f, y + 1f);
		CutSceneTreeSpawner spawner = root.AddComponent<CutSceneTreeSpawner> ();
		spawner.xTreePos = new Vector2 (-10f, 10f);
		spawner.noSpawn = new Vector2 (-1.2f, 1.2f);
		spawner.treeSprites = Common.sprites ("Cut Scene Tree 1", "Cut Scene Tree 2", "Cut Scene Tree 3");
		spawner.treePrefab = walker ("Cut Scene Tree", 1f, 3f);
		spawner.cabinPrefab = walker ("Cut Scene Cabin", 3f, 2.5f);
		spawner.fullSize = 6f;
		spawner.growAmount = 1f;
		spawner.length = 2f;
		spawner.walkSpeed = 2f;
		spawner.perspectiveSpeed = 0.5f;
		spawner.startSize = 0.3f;
		spawner.bufferSeconds = 6f;
		spawner.spawnRate = new Vector2 (0.1f, 0.3f);
		spawner.perspectiveScale = 2f;
		spawner.verticalScale = 6f;
		spawner.speedOffset = 0.3f;
		spawner.scaleOffset = true;
		spawner.bufferInterval = 0.1f;
		spawner.animationLength = 10f;
		spawner.cabinAnimationLength = 3f;
		spawner.cabinGoTo = y - 1f;
		spawner.fadeLengthOut = 2f;
		spawner.animationActive = true;

		GameObject mountain = Common.make ("Cut Scene Mountains", 0f, y - 1f, 0f, root.transform);
		Common.spriteRenderer (mountain, "Cut Scene Mountains", "Default", -100);
		spawner.mountain = mountain.transform;
		spawner.mountainHeight = new Vector2 (-2f, 2.5f);
		GameObject clouds = Common.make ("Cut Scene Clouds", -6f, y + 4f, 0f, root.transform);
		Common.spriteRenderer (clouds, "Cut Scene Clouds", "Default", -200);
		spawner.clouds = clouds.transform;
		spawner.cloudX = new Vector2 (-6f, 6f);

		GameObject player = Common.make ("Cut Scene Player", 0f, y - 3f);
		Common.spriteRenderer (player, "Player Backwards Stand");
		player.AddComponent<SortOrderController> ();
		SpriteAnimationController walk = player.AddComponent<SpriteAnimationController> ();
		walk.sequence = Common.sprites ("Player Backwards Walk 1", "Player Backwards Walk 2", "Player Backwards Walk 3", "Player Backwards Walk 4");
		walk.stationary = Common.sprite ("Player Backwards Stand");
		walk.frameRate = 0.2f;
		walk.animating = true;
		GameObject shadow = Common.make ("Cut Scene Player Shadow", 0f, y - 3.1f, 0f, player.transform);
		walk.shadowRenderer = Common.spriteRenderer (shadow, "Player Backwards Stand", "Default", -1);
		walk.shadowRenderer.color = new Color (0f, 0f, 0f, 0.5f);
		spawner.player = player.transform;

		spawner.blackFade = cover ("Cut Scene Fade", y, -3f, 90);
		return spawner;
	}

	static Transform walker(string name, float width, float height){
		GameObject go = Common.prefab (name);
		Common.spriteRenderer (go, name);
		Common.box (go, width, height);
		go.AddComponent<SortOrderController> ();
		return go.transform;
	}
}
