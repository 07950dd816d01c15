/*
 * Builds the Woodland in a fixed order: input, sound and store controllers, then the player with
 * its sprites, tracks and camera, the HUD under the player, the object spawner, the day
 * controller, the fire pit and the thought text. Parts are joined by field assignments, so each
 * gets references only to parts made before it. WoodlandWorld.build gets the HUD and spawner
 * midway, and WoodlandCamp.build runs last with the HUD and day controller. The static helpers
 * below each make one recurring kind of object, such as HUD backgrounds, buttons, bars and
 * animation sequences.
 */
using UnityEngine;

// The Woodland scene's core as Unity held it: input, sound, store, the player with camera and HUD, the spawner, the day, the fire pit
// and the thoughts; WoodlandWorld adds the world's prefabs and actions, WoodlandCamp the cabin, menus and map.
public static class WoodlandScene {

	// Bag slots 0-8 right of the player, hands 9-10 at its sides, camp store 11-22 on the left, crafting 23-25 above the bag.
	static Vector2 slotPoint(int i){
		// The bag has three slots per row, so slot 5 is column 2, row 1: (2.2 + 1.6, 0.8 - 0.8) =
		// (3.8, 0). The camp store has four per row from x -5.6, so slot 14 is index 3 there, at
		// (-3.2, 0.8). Crafting is one row, which puts slot 24 at (3.0, 2.2).
		if (i < 9) {
			return new Vector2 (2.2f + (i % 3) * 0.8f, 0.8f - (i / 3) * 0.8f);
		}
		if (i < 11) {
			return new Vector2 (i == 9 ? -0.9f : 0.9f, 0f);
		}
		if (i < 23) {
			return new Vector2 (-5.6f + ((i - 11) % 4) * 0.8f, 0.8f - ((i - 11) / 4) * 0.8f);
		}
		return new Vector2 (2.2f + (i - 23) * 0.8f, 2.2f);
	}

	static readonly float[] weights = {
		0f, 0.2f, 0.2f, 0.01f, 0.05f, 0.2f, 0.1f, 0.1f, 0.3f, 0.01f, 0.2f, 0.2f, 0.05f, 0.01f, 0.2f, 0.02f, 0.05f,
		0.02f, 0.1f, 0.02f, 0.1f, 0.05f, 0.1f, 0.02f, 0.03f, 0.01f, 0.02f, 0.1f, 0.02f, 0.01f, 0.1f, 0.1f, 0.1f
	};

	public static void build(){
		InputController input = Common.inputController ();
		Common.soundController ();
		Common.iapController ();

		// The player
		GameObject player = Common.make ("Player", 0f, 0f);
		player.tag = "Player";
		Common.box (player, 0.8f, 1.2f);
		player.AddComponent<Rigidbody2D> ();
		PlayerController playerController = player.AddComponent<PlayerController> ();
		playerController.shadowCreator = player.AddComponent<ShadowCreator> ();
		GameObject playerSprite = Common.make ("PlayerSprite", 0f, 0f, 0f, player.transform);
		// Starts on the Walk sequence's forward still frame, whose name sequence builds the same
		// way.
		playerController.playerRenderer = Common.spriteRenderer (playerSprite, "PlayerWalkForward", "Objects");
		GameObject line = Common.make ("FishingLine", 0f, 0f, 0f, player.transform);
		playerController.fishingLineRenderer = line.AddComponent<LineRenderer> ();
		playerController.fishingLineRenderer.enabled = false;
		playerController.forwardShotPoint = Common.make ("ForwardShotPoint", 0f, -0.3f, 0f, player.transform).transform;
		playerController.backwardShotPoint = Common.make ("BackwardShotPoint", 0f, 0.3f, 0f, player.transform).transform;
		playerController.sideShotPoint = Common.make ("SideShotPoint", 0.4f, 0.1f, 0f, player.transform).transform;
		// Each count is how many numbered sprites sequence loads per direction, e.g. Walk's
		// forward frames PlayerWalkForward0 to PlayerWalkForward3.
		playerController.animationSequences = new AnimationSequence[] {
			sequence (AnimationSequence.AnimationType.Walk, 4), sequence (AnimationSequence.AnimationType.Chop, 4),
			sequence (AnimationSequence.AnimationType.PickBerries, 3), sequence (AnimationSequence.AnimationType.SlingShot, 3),
			sequence (AnimationSequence.AnimationType.Bow, 3), sequence (AnimationSequence.AnimationType.Eat, 1),
			sequence (AnimationSequence.AnimationType.CastRod, 3)
		};

		CreateTrackController tracks = player.AddComponent<CreateTrackController> ();
		tracks.trackSprite = Common.sprite ("Footprints");
		tracks.trackPlacement = Common.make ("TrackPlacement", 0f, -0.55f, 0f, player.transform).transform;
		// The track sprite starts at 60% alpha; TrackPlacement and PlayerFeet both sit 0.55 below
		// the player.
		GameObject track = Common.prefab ("Track");
		TrackController trackController = track.AddComponent<TrackController> ();
		trackController.renderer = Common.spriteRenderer (track, "Footprints", "Ground");
		trackController.startColor = new Color (1f, 1f, 1f, 0.6f);
		tracks.trackPrefab = track.transform;

		GameObject feet = Common.make ("PlayerFeet", 0f, -0.55f, 0.01f, player.transform);
		feet.tag = "PlayerFeet";
		Common.box (feet, 0.6f, 0.15f, true);
		Camera camera = Common.camera ("Main Camera", 0f, 0f, 5f, player.transform);

		// The HUD
		GameObject hudObject = Common.make ("HUD", 0f, 0f, 0f, player.transform);
		HUDController hud = hudObject.AddComponent<HUDController> ();
		hud.playerController = playerController;
		hud.player = player.transform;
		playerController.hudController = hud;
		Transform h = hudObject.transform;
		// The order here is the index the HUD reads; index 3, the player background, is moved
		// below.
		hud.bagBackgrounds = new Transform[] {
			background ("BagBackground", 3f, 0.2f, 2.6f, 3f, h), background ("LeftHandBackground", -1.575f, 0.2f, 2.25f, 3f, h),
			background ("RightHandBackground", 1.075f, 0.2f, 1.25f, 3f, h), background ("PlayerBackground", 0f, 0.2f, 0.9f, 3f, h)
		};
		// Behind the player, so that a press on the player still reaches it while a drag across it stays over the bag.
		hud.bagBackgrounds [3].position = new Vector3 (0f, 0.2f, 0.5f);
		hud.campBackgrounds = new Transform[] { background ("CampBackground", -4.4f, 0.2f, 3.4f, 3f, h) };
		hud.craftBackgrounds = new Transform[] { background ("CraftBackground", 3f, 2.65f, 2.6f, 1.9f, h) };
		// One slot per slotPoint position, 26 in all, matching the 26 items below; slot colliders
		// start off, and the slots sit at z -1.5, in front of the backgrounds at -1.
		hud.inventorySlots = new Transform[26];
		for (int i = 0; i < 26; i++) {
			Vector2 point = slotPoint (i);
			GameObject slot = Common.make ("Slot" + i, point.x, point.y, -1.5f, h);
			slot.tag = "InventorySlot";
			Common.box (slot, 0.7f, 0.7f).enabled = false;
			hud.inventorySlots [i] = slot.transform;
		}
		// Starts hidden, over slot 0's point (2.2, 0.8).
		GameObject highlight = Common.make ("Highlight", 2.2f, 0.8f, -2f, h);
		Common.spriteRenderer (highlight, "SlotHighlight", "HUD", 2).enabled = false;
		hud.highlightObject = highlight.transform;
		hud.leftEquipInvalidRenderer = Common.spriteRenderer (Common.make ("LeftHandInvalid", -0.9f, 0f, -2f, h), "SlotInvalid", "HUD", 5);
		hud.leftEquipInvalidRenderer.enabled = false;
		hud.rightEquipInvalidRenderer = Common.spriteRenderer (Common.make ("RightHandInvalid", 0.9f, 0f, -2f, h), "SlotInvalid", "HUD", 5);
		hud.rightEquipInvalidRenderer.enabled = false;

		GameObject craftButton = button ("CraftingMenuButton", "CraftingMenu", 3f, 1.5f, 1.6f, 0.35f, h);
		craftButton.tag = "CraftingButton";
		// The sprite and collider that button switched on are turned off again, so the crafting
		// button is neither seen nor hit until other code enables them.
		craftButton.GetComponent<SpriteRenderer> ().enabled = false;
		craftButton.GetComponent<Collider2D> ().enabled = false;
		hud.openCraftingMenuButton = craftButton.transform;
		GameObject output = Common.make ("CraftingOutput", 3f, 3.2f, -1.5f, h);
		output.tag = "CraftingItem";
		// Layer 8, like the item prefab, so the same drag ray reaches the crafting output.
		output.layer = 8;
		// No sprite yet and hidden; its amount text below is hidden too.
		Common.spriteRenderer (output, null, "HUD", 3).enabled = false;
		Common.box (output, 0.6f, 0.6f).enabled = false;
		CraftingOutputController crafting = output.AddComponent<CraftingOutputController> ();
		crafting.hudController = hud;
		crafting.amountTransform = Common.make ("CraftingOutputAmount", 3.2f, 3f, -1.6f, output.transform).transform;
		Common.text (crafting.amountTransform.gameObject, "", "HUD", 4).GetComponent<Renderer> ().enabled = false;
		hud.craftingController = crafting;

		GameObject equipButton = button ("EquipButton", "EquipButton", -7.8f, -4f, 1.2f, 1.2f, h);
		GameObject equiped = Common.make ("EquipedIcon", -7.8f, -4f, -2.5f, h);
		Common.spriteRenderer (equiped, null, "HUD", 2);
		hud.equipedIcon = equiped.transform;
		GameObject amount = Common.make ("EquipedAmount", -7.4f, -4.4f, -2.6f, h);
		Common.text (amount, "", "HUD", 3);
		hud.amountEquipedTransform = amount.transform;
		GameObject menuButton = button ("MainMenuButton", "MainMenu", 8.1f, 4.3f, 1f, 1f, h);
		GameObject viewControls = button ("ViewControls", "ViewControls", 0f, -3.5f, 3f, 0.8f, h);
		// Moved from the button's z of -2 to -5, in front of the other HUD buttons; the day
		// controller also gets it as viewControls.
		viewControls.transform.position = new Vector3 (0f, -3.5f, -5f);

		hud.itemPrefab = itemPrefab ();
		hud.inventorySprites = new Sprite[weights.Length];
		for (int i = 0; i < weights.Length; i++) {
			// Sprite i is loaded by the name of Item value i, so index 0 uses Nothing in place of
			// an enum name.
			hud.inventorySprites [i] = Common.sprite (i == 0 ? "Nothing" : ((InventoryItem.Item)i).ToString ());
		}
		// A copy, so changes the HUD makes to its weights leave the static table as built for the
		// next load.
		hud.itemWeight = (float[])weights.Clone ();
		hud.items = new InventoryItem[26];
		// Every slot first gets an empty item, so none is null; slots 0-3 then get the starting
		// kit.
		for (int i = 0; i < 26; i++) {
			hud.items [i] = new InventoryItem ();
		}
		hud.items [0] = new InventoryItem (InventoryItem.Item.Axe, 1);
		hud.items [1] = new InventoryItem (InventoryItem.Item.Match, 3);
		hud.items [2] = new InventoryItem (InventoryItem.Item.Trap, 1);
		hud.items [3] = new InventoryItem (InventoryItem.Item.EnergyBar, 2);
		hud.eatBerryColor = new Color (0.5f, 0.1f, 0.6f);
		hud.eatMeatColor = new Color (0.6f, 0.4f, 0.3f);
		hud.fireWeedColor = new Color (0.9f, 0.3f, 0.6f);
		hud.fireWeedHunger = 2f;
		// Both bars start full at 100; hunger sits at y 4.5, above fatigue at 4.
		BarController hunger = bar ("HungerBar", 4.5f, h);
		BarController fatigue = bar ("FatigueBar", 4f, h);
		// Each name matches the buttonName that button() gave that object's ButtonHeldSprite.
		input.buttons = new ColliderButton[] {
			Common.colliderButton ("MainMenu", menuButton), Common.colliderButton ("CraftingMenu", craftButton),
			Common.colliderButton ("EquipButton", equipButton), Common.colliderButton ("ViewControls", viewControls)
		};

		// The world
		GameObject spawnerObject = Common.make ("ObjectSpawner", 0f, 0f);
		ObjectSpawner spawner = spawnerObject.AddComponent<ObjectSpawner> ();
		spawner.player = player.transform;
		spawner.hudController = hud;
		// Runs with the spawner's player and HUD set, but before the day controller exists, so
		// spawner.dayController is still unset during this call.
		WoodlandWorld.build (hud, spawner);

		// The day
		GameObject dayObject = Common.make ("DayController", 0f, 0f);
		DayController day = dayObject.AddComponent<DayController> ();
		spawner.dayController = day;
		day.playerController = playerController;
		day.hudController = hud;
		day.player = player.transform;
		day.hunger = hunger;
		day.fatigue = fatigue;
		day.objectSpawner = spawnerObject.transform;
		day.viewControls = viewControls.transform;
		Transform c = camera.transform;
		// A child of the camera at z -4, scaled to 20 by 12 units; the day texts below sit at z
		// -5, in front of it.
		GameObject fade = Common.make ("BlackFade", 0f, 0f, -4f, c);
		fade.transform.localScale = new Vector3 (20f, 12f, 1f);
		day.blackFade = Common.spriteRenderer (fade, "BlackFade", "Fade");
		day.textQuote = dayText ("QuoteText", 1f, c);
		day.textAuthor = dayText ("QuoteAuthor", 0.2f, c);
		day.endDayClickText = dayText ("EndDayClickText", -1.5f, c).transform;
		day.endDayClickText.GetComponent<TextMesh> ().text = "Click To Continue";
		day.startGameText1 = "You have found a cabin in the woods";
		day.startGameText2 = "Keep a fire, eat and rest to survive";
		// quote and quoteAuthor are parallel: entry i of one belongs to entry i of the other, so
		// both keep the same length.
		day.quote = new string[] {
			"I went to the woods because I wished to live deliberately.", "In every walk with nature one receives far more than he seeks.",
			"Adopt the pace of nature: her secret is patience."
		};
		day.quoteAuthor = new string[] { "Henry David Thoreau", "John Muir", "Ralph Waldo Emerson" };
		day.deathQuote = "The woods are lovely, dark and deep.";
		day.deathAuthor = "Robert Frost";
		day.sleepSprite = Common.spriteRenderer (Common.make ("SleepingPlayer", 0f, 0f), "PlayerSleeping", "Objects", 1);
		day.zSystem = Common.make ("Zs", 0.3f, 0.6f);
		GameObject zs = Common.make ("ZParticles", 0.3f, 0.6f, 0f, day.zSystem.transform);
		zs.AddComponent<ParticleSystem> ();
		ParticleSortLayer zOrder = zs.AddComponent<ParticleSortLayer> ();
		zOrder.sortingName = "Objects";
		zOrder.sortingLayer = 100;

		// The fire pit
		GameObject pit = Common.make ("FirePit", 2f, -2f);
		pit.tag = "Fire";
		Common.spriteRenderer (pit, "FirePit", "GroundObjects");
		Common.box (pit, 1f, 0.6f);
		Common.audioSource (pit, Common.clip ("FireCrackle", 3f), AudioController.SoundType.FX);
		FireController fire = pit.AddComponent<FireController> ();
		fire.noEmbersSprite = Common.sprite ("FirePit");
		fire.embersSprite = Common.sprite ("FirePitEmbers");
		fire.logs = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++) {
			// The logs land at x 1.8, 2.0 and 2.2 and y -1.9, just above the pit's centre.
			fire.logs [i] = Common.spriteRenderer (Common.make ("FireLog" + i, 2f - 0.2f + i * 0.2f, -2f + 0.1f, 0f, pit.transform), "FireLog", "GroundObjects");
		}
		// Flames first, then smoke, 0.2 and 0.6 above the pit.
		fire.emitters = new ParticleSystem[] {
			Common.make ("Flames", 2f, -1.8f, 0f, pit.transform).AddComponent<ParticleSystem> (),
			Common.make ("Smoke", 2f, -1.4f, 0f, pit.transform).AddComponent<ParticleSystem> ()
		};
		day.fire = fire;

		// Thoughts over the player
		GameObject thought = Common.make ("Thought", 0f, 1.1f, -0.5f, player.transform);
		ThoughtController thoughts = thought.AddComponent<ThoughtController> ();
		thoughts.thoughtText = Common.text (thought, "", "HUD", 10);
		// The thought text starts hidden over the player's head.
		thoughts.thoughtText.GetComponent<Renderer> ().enabled = false;

		// Last, because it takes the HUD and the day controller, both complete by now.
		WoodlandCamp.build (hud, day);
	}

	/// <summary>
	/// Names are Player + type + direction, with Hat before the direction for the hat sprites: Walk
	/// gives PlayerWalkForward and PlayerWalkHatForward, and frames PlayerWalkForward0 onward.
	/// </summary>
	static AnimationSequence sequence(AnimationSequence.AnimationType type, int frames){
		AnimationSequence s = new AnimationSequence ();
		s.animationType = type;
		string name = "Player" + type;
		s.forwardStationary = Common.sprite (name + "Forward");
		s.backwardStationary = Common.sprite (name + "Backward");
		s.sidewardStationary = Common.sprite (name + "Sideways");
		s.forwardHatStationary = Common.sprite (name + "HatForward");
		s.backwardHatStationary = Common.sprite (name + "HatBackward");
		s.sidewardHatStationary = Common.sprite (name + "HatSideways");
		s.forward = frameSprites (name + "Forward", frames);
		s.backward = frameSprites (name + "Backward", frames);
		s.sideways = frameSprites (name + "Sideways", frames);
		s.forwardHat = frameSprites (name + "HatForward", frames);
		s.backwardHat = frameSprites (name + "HatBackward", frames);
		s.sidewaysHat = frameSprites (name + "HatSideways", frames);
		return s;
	}

	/// <summary>
	/// Frames are numbered from 0, so 3 frames load name0 to name2; 0 frames give an empty array.
	/// </summary>
	static Sprite[] frameSprites(string name, int frames){
		Sprite[] result = new Sprite[frames];
		for (int i = 0; i < frames; i++) {
			result [i] = Common.sprite (name + i);
		}
		return result;
	}

	/// <summary>
	/// Every background is tagged BagBackground, the camp and crafting ones too; sprite and
	/// collider start off, at z -1 behind the slots.
	/// </summary>
	static Transform background(string name, float x, float y, float width, float height, Transform hud){
		GameObject go = Common.make (name, x, y, -1f, hud);
		go.tag = "BagBackground";
		Common.spriteRenderer (go, name, "HUD").enabled = false;
		Common.box (go, width, height).enabled = false;
		return go.transform;
	}

	/// <summary>
	/// Unlike a background, a button stays visible and hittable; its held sprite is the name plus
	/// Held, e.g. MainMenuHeld.
	/// </summary>
	static GameObject button(string name, string buttonName, float x, float y, float width, float height, Transform hud){
		GameObject go = Common.make (name, x, y, -2f, hud);
		go.tag = "MenuButton";
		Common.spriteRenderer (go, name, "HUD", 1);
		Common.box (go, width, height);
		ButtonHeldSprite held = go.AddComponent<ButtonHeldSprite> ();
		held.buttonName = buttonName;
		held.unHeldSprite = Common.sprite (name);
		held.heldSprite = Common.sprite (name + "Held");
		return go;
	}

	/// <summary>
	/// Ten pips from x -8.4 to -5.25, 0.35 apart; maxValue 100 over barValue 10 gives the same
	/// count of 10.
	/// </summary>
	static BarController bar(string name, float y, Transform hud){
		GameObject go = Common.make (name, -8.4f, y, -2f, hud);
		BarController bar = go.AddComponent<BarController> ();
		bar.maxValue = 100f;
		bar.value = 100f;
		bar.barValue = 10f;
		bar.bars = Common.sprites (name + "End", name + "Full");
		bar.items = new Transform[10];
		for (int i = 0; i < 10; i++) {
			bar.items [i] = Common.make (name + i, -8.4f + i * 0.35f, y, -2f, go.transform).transform;
			Common.spriteRenderer (bar.items [i].gameObject, name + "Full", "HUD", 1);
		}
		return bar;
	}

	/// <summary>
	/// Sits at z -5 under the camera, on sorting layer Fade at order 1, the same sorting layer as
	/// the black fade.
	/// </summary>
	static TextMesh dayText(string name, float y, Transform camera){
		GameObject go = Common.make (name, 0f, y, -5f, camera);
		TextMesh text = Common.text (go, "");
		TextSortLayer order = go.AddComponent<TextSortLayer> ();
		order.sortingName = "Fade";
		order.sortingLayer = 1;
		return text;
	}

	// An inventory item: its own sprite, its amount and its shadow on the ground; layer 8 for the HUD's drag ray.
	static Transform itemPrefab(){
		// The sprite sits on the item's root, so spriteTransform is the item's own transform; the
		// shadow starts inactive.
		GameObject item = Common.prefab ("Item");
		item.tag = "DroppedItem";
		item.layer = 8;
		Common.spriteRenderer (item, null, "HUD", 3);
		Common.box (item, 0.5f, 0.5f);
		InventoryItemIndex index = item.AddComponent<InventoryItemIndex> ();
		index.spriteTransform = item.transform;
		index.amountTransform = Common.make ("Amount", 0.2f, -0.2f, -0.1f, item.transform).transform;
		Common.text (index.amountTransform.gameObject, "", "HUD", 4);
		GameObject shadow = Common.make ("Shadow", 0f, -0.05f, 0.05f, item.transform);
		Common.spriteRenderer (shadow, "ItemShadow", "GroundObjects");
		shadow.SetActive (false);
		index.shadow = shadow.transform;
		return item.transform;
	}
}
