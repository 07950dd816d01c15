/*
 * Fills an ObjectSpawner and a HUDController with prefabs made in code, along with the HUD's
 * action list and the crafting recipes. Prefabs are built by small helpers that stack on one
 * another. thing gives a sprite and an optional box standing on the object's foot, and seasonal,
 * tree, pickup, animal and the rest add controllers and season sprites on top. The big rock, trap
 * and snare are handed to both the HUD and the spawner. The worm is made first so the rock can
 * hold it. The HUD must have a parent transform, since that becomes the anchor of the eating
 * effect.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

// The Woodland world: what ObjectSpawner spawns, the HUD's action prefabs, ALL_ACTIONS and the crafting recipes.
public static class WoodlandWorld {

	public static void build(HUDController hud, ObjectSpawner spawner){
		// Made first because the rock prefab below keeps a reference to it.
		Transform worm = wormPrefab ();
		// The big rock is the only pickup with a solid box. The trap, snare, flint and worm get
		// trigger boxes.
		RockPlaceablePickup rock = pickup<RockPlaceablePickup> ("BigRock", InventoryItem.Item.BigRock, "Objects", 0.8f, 0.6f, false);
		rock.worm = worm;
		Transform bigRock = rock.transform;
		Transform trap = pickup<PlaceablePickup> ("Trap", InventoryItem.Item.Trap, "GroundObjects", 0.6f, 0.4f, true).transform;
		// Tagged UnsetTrap. Its TrapController holds the four trap sprites.
		trap.tag = "UnsetTrap";
		TrapController trapController = trap.gameObject.AddComponent<TrapController> ();
		trapController.unsetTrapSprite = Common.sprite ("Trap");
		trapController.setBerryTrapSprite = Common.sprite ("TrapBerry");
		trapController.setMeatTrapSprite = Common.sprite ("TrapMeat");
		trapController.triggedTrapSprite = Common.sprite ("TrapTriggered");
		Transform snare = pickup<PlaceablePickup> ("Snare", InventoryItem.Item.Snare, "GroundObjects", 0.5f, 0.4f, true).transform;
		snare.gameObject.AddComponent<SnareController> ();

		hud.trapPrefab = trap;
		hud.snarePrefab = snare;
		hud.bigRockPrefab = bigRock;
		hud.wormPrefab = worm;
		// Pebbles fly at speed 6 and do 0.5 damage; arrows fly at 9 and do 1. Each drops one of
		// its own item.
		hud.pebblePrefab = projectile ("Pebble", InventoryItem.Item.Pebble, 6f, 0.5f);
		hud.arrowPrefab = projectile ("Arrow", InventoryItem.Item.Arrow, 9f, 1f);
		hud.aimAt = Common.prefab ("AimAt").transform;
		hud.woodChopPrefab = woodChips ();
		// hud.transform.parent must exist. With no parent, eatEffect reads a position from null
		// and throws.
		hud.eatObjectTransform = eatEffect (hud.transform.parent);
		// Seventeen actions, each with a fatigue value from 0 to 1. Picking berries and casting
		// the rod are the highest, at 1.
		hud.ALL_ACTIONS = new ActionItem[] {
			action (ActionItem.Action.PickUpItem, 0f), action (ActionItem.Action.ChopDownTree, 0f),
			action (ActionItem.Action.PickBerries, 1f), action (ActionItem.Action.PickFireWeed, 0.5f),
			action (ActionItem.Action.SetTrap, 0.5f), action (ActionItem.Action.SetTrapFox, 0.5f),
			action (ActionItem.Action.CheckTrap, 0.5f), action (ActionItem.Action.CookRabbit, 0.5f),
			action (ActionItem.Action.CookFox, 0.5f), action (ActionItem.Action.CookRawfish, 0.5f),
			action (ActionItem.Action.PlaceLog, 0.25f), action (ActionItem.Action.PlaceStick, 0.1f),
			action (ActionItem.Action.LightFire, 0.25f), action (ActionItem.Action.OpenCabin, 0f),
			action (ActionItem.Action.CastFishingRod, 1f), action (ActionItem.Action.FireSlingshot, 0.5f),
			action (ActionItem.Action.FireArrow, 0.5f)
		};
		// Thirteen recipes, each an output with its count followed by item and count pairs. For
		// example, Trap takes three Sticks and one Rope.
		hud.craftingController.recipes = new Recipe[] {
			recipe (InventoryItem.Item.Rope, 1, InventoryItem.Item.Fireweed, 2),
			recipe (InventoryItem.Item.Thread, 2, InventoryItem.Item.Fur, 1),
			recipe (InventoryItem.Item.Blanket, 1, InventoryItem.Item.Fur, 3, InventoryItem.Item.Thread, 1),
			recipe (InventoryItem.Item.FoxHat, 1, InventoryItem.Item.FoxPelt, 1, InventoryItem.Item.Thread, 1),
			recipe (InventoryItem.Item.Trap, 1, InventoryItem.Item.Stick, 3, InventoryItem.Item.Rope, 1),
			recipe (InventoryItem.Item.Bow, 1, InventoryItem.Item.Stick, 2, InventoryItem.Item.Rope, 1),
			recipe (InventoryItem.Item.SlingShot, 1, InventoryItem.Item.Stick, 1, InventoryItem.Item.Rope, 1),
			recipe (InventoryItem.Item.Snare, 1, InventoryItem.Item.Rope, 2),
			recipe (InventoryItem.Item.Pebble, 3, InventoryItem.Item.BigRock, 1),
			recipe (InventoryItem.Item.ArrowHead, 2, InventoryItem.Item.FlintRock, 1),
			recipe (InventoryItem.Item.Arrow, 2, InventoryItem.Item.Stick, 1, InventoryItem.Item.Feather, 1, InventoryItem.Item.ArrowHead, 1),
			recipe (InventoryItem.Item.FishingLure, 1, InventoryItem.Item.Feather, 1, InventoryItem.Item.ArrowHead, 1),
			recipe (InventoryItem.Item.FishingPole, 1, InventoryItem.Item.Stick, 1, InventoryItem.Item.Rope, 1, InventoryItem.Item.FishingLure, 1)
		};
		// Index 12 is the last recipe, FishingPole. Reordering the list changes which recipe gets
		// this flag.
		hud.craftingController.recipes [12].mustHaveMapPack = true;

		// treePrefab and amountOfTrees are parallel arrays: eight each of TreeA to TreeD.
		spawner.treePrefab = new Transform[] { tree ("TreeA", 3f), tree ("TreeB", 3.5f), tree ("TreeC", 2.5f), tree ("TreeD", 4f) };
		spawner.amountOfTrees = new float[] { 8, 8, 8, 8 };
		spawner.berryBushPrefab = berryBush ();
		spawner.amountOfBerryBush = 4;
		spawner.bunnyHolePrefab = bunnyHole ();
		spawner.amountOfBunnyHole = 2;
		spawner.grassClumpPrefab = grassClump ();
		spawner.amountOfGrassClump = 10;
		// The fallen tree has a solid 2.4 by 0.5 box and a shadow. Its second season sprite is
		// SnowFallenTree.
		spawner.fallenTreePrefab = seasonal ("FallenTree", "FallenTree", "SnowFallenTree", "Objects", 2.4f, 0.5f, false, true);
		spawner.amountOfFallenTree = 2;
		spawner.butterflyPrefab = butterfly ();
		spawner.amountOfButterfly = 3;
		spawner.bigRockPrefab = bigRock;
		spawner.amountOfRock = 4;
		// The fox uses the common animal setup plus FoxController, and drops RawFox and FoxPelt.
		spawner.foxPrefab = animal ("Fox", 1f, 0.6f, 1f, InventoryItem.Item.RawFox, InventoryItem.Item.FoxPelt).transform;
		spawner.foxPrefab.gameObject.AddComponent<FoxController> ();
		spawner.amountOfFox = 0.5f;
		spawner.squirrelPrefab = squirrel ();
		spawner.amountOfSquirrel = 1;
		spawner.fireWeedPrefab = fireweed ();
		spawner.amountOfFireWeed = 5;
		spawner.trapPrefab = trap;
		spawner.snarePrefab = snare;
		spawner.flintRockPrefab = pickup<PlaceablePickup> ("FlintRock", InventoryItem.Item.FlintRock, "GroundObjects", 0.4f, 0.3f, true).transform;
		spawner.amountOfFlintRock = 0.2f;
		spawner.flowers = new Transform[6];
		for (int i = 0; i < 6; i++) {
			// Flowers have no second season sprite, so slot 1 of their season array is null.
			spawner.flowers [i] = seasonal ("Flower" + (i + 1), "Flower" + (i + 1), null, "GroundObjects", 0.3f, 0.3f, true, false);
			spawner.flowers [i].tag = "Flower";
		}
		spawner.rocks = new Transform[3];
		for (int i = 0; i < 3; i++) {
			// A width of 0 skips the box, so these rocks have no collider. Their snow sprites are
			// named like Rock2Snow.
			spawner.rocks [i] = seasonal ("Rock" + (i + 1), "Rock" + (i + 1), "Rock" + (i + 1) + "Snow", "GroundObjects", 0f, 0f, true, false);
		}
		spawner.totalPatchs = 12;
		spawner.patchFlowerRange = new Vector2 (3, 6);
		spawner.seasonColors = new Color[] { new Color (0.42f, 0.6f, 0.3f), new Color (0.93f, 0.95f, 0.98f) };
	}

	static ActionItem action(ActionItem.Action kind, float fatigue){
		ActionItem item = new ActionItem (kind);
		item.fatigue = fatigue;
		return item;
	}

	// Recipe has only a copy constructor: Unity's serializer made these, so they are made the same way here.
	static Recipe recipe(InventoryItem.Item output, int total, params object[] ingredients){
		// GetUninitializedObject runs no constructor and no field initializer. So every field not
		// set below, such as mustHaveMapPack, starts at its type's default.
		Recipe recipe = (Recipe)RuntimeHelpers.GetUninitializedObject (typeof(Recipe));
		recipe.output = new InventoryItem (output, total);
		// Ingredients alternate item and count. For Blanket, (Fur, 3, Thread, 1) has length 4 and
		// gives two entries: Fur x3 and Thread x1. Integer halving drops an odd trailing value,
		// and a value of the wrong type throws on the casts.
		recipe.items = new InventoryItem[ingredients.Length / 2];
		recipe.takeItem = new bool[recipe.items.Length];
		for (int i = 0; i < recipe.items.Length; i++) {
			recipe.items [i] = new InventoryItem ((InventoryItem.Item)ingredients [i * 2], (int)ingredients [i * 2 + 1]);
			// Every ingredient is marked to be taken.
			recipe.takeItem [i] = true;
		}
		return recipe;
	}

	// A prefab with its sprite and, when width > 0, a box standing on its foot.
	static GameObject thing(string name, string spriteName, string layer, float width, float height, bool trigger){
		GameObject go = Common.prefab (name);
		Common.spriteRenderer (go, spriteName, layer);
		// A width of 0 or less skips the collider; the small rocks use this.
		if (width > 0) {
			// Shifting the box up by half its height puts its bottom edge at the origin. A tree 3
			// tall gets an offset of 1.5 and spans y 0 to 3.
			Common.box (go, width, height, trigger).offset = new Vector2 (0, height / 2);
		}
		return go;
	}

	static Transform seasonal(string name, string summer, string winter, string layer, float width, float height, bool trigger, bool shadow){
		GameObject go = thing (name, summer, layer, width, height, trigger);
		if (shadow) {
			go.AddComponent<ShadowCreator> ();
		}
		BasicSeasonObject season = go.AddComponent<BasicSeasonObject> ();
		// Slot 0 holds the summer sprite and slot 1 the winter one, or null. Only the root
		// renderer is affected.
		season.sprites = new Sprite[] { Common.sprite (summer), winter == null ? null : Common.sprite (winter) };
		season.affectedSprites = new SpriteRenderer[] { go.GetComponent<SpriteRenderer> () };
		return go.transform;
	}

	static Transform tree(string name, float height){
		// Tree boxes are triggers, 1 wide and as tall as the tree.
		GameObject go = thing (name, name, "Objects", 1f, height, true);
		go.tag = "Tree";
		go.AddComponent<ShadowCreator> ();
		TreeController tree = go.AddComponent<TreeController> ();
		// Two sprites: the tree's own and its Snow variant.
		tree.treeSprite = Common.sprites (name, name + "Snow");
		tree.stumpSprite = Common.sprite ("TreeStump");
		tree.logsOnCutDown = new Vector2 (1, 3);
		tree.sticksOnCutDown = new Vector2 (1, 3);
		tree.percentFeatherDrop = 0.25f;
		LimbController limbs = go.AddComponent<LimbController> ();
		// The base sits at 0.1, the limb bases at 0.5 and 0.7 of the height, and the limb ends at
		// 0.6 and 0.8 of it, 0.8 to the left and right. For TreeD, height 4, that puts the bases
		// at 2 and 2.8 and the ends at 2.4 and 3.2. make takes world positions, and these equal
		// offsets only while the prefab sits at the origin.
		limbs.baseOfTree = Common.make ("Base", 0, 0.1f, 0, go.transform).transform;
		limbs.limbBase = new Transform[] {
			Common.make ("LimbBase", 0, height * 0.5f, 0, go.transform).transform,
			Common.make ("LimbBase", 0, height * 0.7f, 0, go.transform).transform
		};
		limbs.limbEnd = new Transform[] {
			Common.make ("LimbEnd", -0.8f, height * 0.6f, 0, go.transform).transform,
			Common.make ("LimbEnd", 0.8f, height * 0.8f, 0, go.transform).transform
		};
		return go.transform;
	}

	static Transform berryBush(){
		GameObject go = thing ("BerryBush", "BerryBush", "Objects", 1.2f, 0.8f, true);
		go.tag = "BerryBush";
		go.AddComponent<ShadowCreator> ();
		BerryController berries = go.AddComponent<BerryController> ();
		// BerryBush serves as both the starting sprite and berryBush; Bush and BerryBushSnow are
		// the other two sprites.
		berries.bush = Common.sprite ("Bush");
		berries.berryBush = Common.sprite ("BerryBush");
		berries.snowBush = Common.sprite ("BerryBushSnow");
		berries.pickTime = new Vector2 (0.5f, 1.5f);
		berries.berryAmount = new Vector2 (2, 5);
		return go.transform;
	}

	static Transform fireweed(){
		GameObject go = thing ("Fireweed", "Fireweed1", "Objects", 0.5f, 1f, true);
		go.tag = "Fireweed";
		FireweedController weed = go.AddComponent<FireweedController> ();
		weed.fireweedSprites = Common.sprites ("Fireweed1", "Fireweed2", "Fireweed3");
		weed.pickedSprite = Common.sprite ("FireweedPicked");
		weed.renderer = go.GetComponent<SpriteRenderer> ();
		weed.shadow = go.AddComponent<ShadowCreator> ();
		return go.transform;
	}

	static Transform grassClump(){
		GameObject go = Common.prefab ("GrassClump");
		BasicSeasonObject season = go.AddComponent<BasicSeasonObject> ();
		season.sprites = Common.sprites ("Grass", "GrassSnow");
		season.affectedSprites = new SpriteRenderer[4];
		for (int i = 0; i < 4; i++) {
			// Four blades in a 2 by 2 grid. i % 2 gives x of -0.15 or 0.15, and i / 2 gives y of 0
			// or 0.2. All four are handed to the season object.
			season.affectedSprites [i] = Common.spriteRenderer (Common.make ("Grass", (i % 2) * 0.3f - 0.15f, (i / 2) * 0.2f, 0, go.transform), "Grass", "GroundObjects");
		}
		return go.transform;
	}

	static Transform bunnyHole(){
		GameObject go = Common.prefab ("BunnyHole");
		Common.spriteRenderer (go, "BunnyHole", "GroundObjects");
		BunnyHoleController hole = go.AddComponent<BunnyHoleController> ();
		hole.maxBunnies = 3;
		// Each sprite array holds a normal version and a snow version.
		hole.usedSprite = Common.sprites ("BunnyHole", "BunnyHoleSnow");
		hole.unusedSprite = Common.sprites ("BunnyHoleEmpty", "BunnyHoleEmptySnow");
		// The bunny prefab is kept by the hole, not by the spawner.
		GameObject bunny = animal ("Bunny", 0.5f, 0.4f, 0.5f, InventoryItem.Item.RawRabbit, InventoryItem.Item.Fur);
		bunny.AddComponent<BunnyController> ();
		hole.bunnyPrefab = bunny.transform;
		return go.transform;
	}

	static Transform squirrel(){
		GameObject go = thing ("Squirrel", "SquirrelForward", "Objects", 0.4f, 0.3f, true);
		go.AddComponent<Rigidbody2D> ();
		// The squirrel drops RawRabbit. It is built like animal, but with SquirrelController,
		// which walk takes as an AnimationController.
		health (go, 0.5f, InventoryItem.Item.RawRabbit);
		SquirrelController squirrel = go.AddComponent<SquirrelController> ();
		walk (squirrel, "Squirrel", go.AddComponent<ShadowCreator> ());
		squirrel.upTreeAnimations = Common.sprites ("SquirrelClimbUp1", "SquirrelClimbUp2");
		squirrel.downTreeAnimations = Common.sprites ("SquirrelClimbDown1", "SquirrelClimbDown2");
		return go.transform;
	}

	// A walking animal (bunny, fox): body, shadow, walk frames, health and what it drops.
	static GameObject animal(string name, float width, float height, float life, params InventoryItem.Item[] drops){
		// The body sprite is the name plus Forward, the same sprite walk sets as forwardSprite.
		GameObject go = thing (name, name + "Forward", "Objects", width, height, true);
		go.AddComponent<Rigidbody2D> ();
		health (go, life, drops);
		walk (go.AddComponent<AnimationController> (), name, go.AddComponent<ShadowCreator> ());
		return go;
	}

	static void health(GameObject go, float life, params InventoryItem.Item[] drops){
		HealthController health = go.AddComponent<HealthController> ();
		health.health = life;
		health.items = new InventoryItem[drops.Length];
		for (int i = 0; i < drops.Length; i++) {
			// One of each drop. An empty drop list leaves an empty items array.
			health.items [i] = new InventoryItem (drops [i], 1);
		}
	}

	static void walk(AnimationController animation, string name, ShadowCreator shadow){
		// Reads the SpriteRenderer that thing already put on the object. Sprite names are built
		// from the prefix, so Fox gives FoxForward through FoxWalkSideways2.
		animation.objectRenderer = animation.GetComponent<SpriteRenderer> ();
		animation.shadowCreator = shadow;
		animation.forwardSprite = Common.sprite (name + "Forward");
		animation.backwardSprite = Common.sprite (name + "Backward");
		animation.sidewaysSprite = Common.sprite (name + "Sideways");
		animation.walkForwardSequence = Common.sprites (name + "WalkForward1", name + "WalkForward2");
		animation.walkBackwardSequence = Common.sprites (name + "WalkBackward1", name + "WalkBackward2");
		animation.walkSidewaysSequence = Common.sprites (name + "WalkSideways1", name + "WalkSideways2");
	}

	static Transform butterfly(){
		GameObject go = Common.prefab ("Butterfly");
		ButterflyController fly = go.AddComponent<ButterflyController> ();
		fly.shadowCreator = go.AddComponent<ShadowCreator> ();
		fly.butterflyObject = Common.make ("ButterflyWings", 0, 0, 0, go.transform).transform;
		// The wings are a child renderer that starts on the first open frame. The open and closed
		// sets have three frames each.
		Common.spriteRenderer (fly.butterflyObject.gameObject, "ButterflyOpen1", "Objects");
		fly.openSprite = Common.sprites ("ButterflyOpen1", "ButterflyOpen2", "ButterflyOpen3");
		fly.closeSprite = Common.sprites ("ButterflyClosed1", "ButterflyClosed2", "ButterflyClosed3");
		return go.transform;
	}

	// What lies on the ground and is lifted by a press (PlaceablePickup): rocks, flint, traps, snares.
	static T pickup<T>(string name, InventoryItem.Item item, string layer, float width, float height, bool trigger) where T : PlaceablePickup {
		// T must derive from PlaceablePickup. Every pickup holds one of its item and casts a
		// shadow.
		GameObject go = thing (name, name, layer, width, height, trigger);
		go.AddComponent<ShadowCreator> ();
		T pickup = go.AddComponent<T> ();
		pickup.item = new InventoryItem (item, 1);
		return pickup;
	}

	static Transform wormPrefab(){
		// Also a pickup, with a trigger box. Its WormController gets speed 0.3 and lifeTime (4,
		// 8).
		WormController worm = pickup<WormController> ("EarthWorm", InventoryItem.Item.EarthWorm, "Objects", 0.3f, 0.15f, true);
		worm.speed = 0.3f;
		worm.lifeTime = new Vector2 (4, 8);
		worm.gameObject.AddComponent<Rigidbody2D> ();
		worm.gameObject.AddComponent<SortOrderController> ();
		SpriteAnimationController crawl = worm.gameObject.AddComponent<SpriteAnimationController> ();
		crawl.sequence = Common.sprites ("EarthWorm", "EarthWorm2");
		crawl.stationary = Common.sprite ("EarthWorm");
		return worm.transform;
	}

	static Transform projectile(string name, InventoryItem.Item item, float speed, float damage){
		GameObject go = Common.prefab (name);
		// A trigger circle of radius 0.1.
		Common.circle (go, 0.1f, true);
		go.AddComponent<Rigidbody2D> ();
		ProjectileController shot = go.AddComponent<ProjectileController> ();
		shot.objectRenderer = Common.spriteRenderer (go, name, "Objects");
		shot.speed = speed;
		shot.damage = damage;
		shot.droppedItem = new InventoryItem (item, 1);
		return go.transform;
	}

	static Transform woodChips(){
		GameObject go = Common.prefab ("WoodChips");
		go.AddComponent<ParticleSystem> ();
		ParticleSortLayer sorting = go.AddComponent<ParticleSortLayer> ();
		sorting.sortingName = "Objects";
		sorting.sortingLayer = 1000;
		// DestoryInTime is given a lifetime of 0.5.
		go.AddComponent<DestoryInTime> ().lifetime = 0.5f;
		return go.transform;
	}

	// The food shown at the player's mouth while eating, with its crumbs.
	static Transform eatEffect(Transform player){
		// Placed 0.2 to the right of and 0.3 above the given transform, at its z, then parented to
		// it.
		GameObject go = Common.make ("EatObject", player.position.x + 0.2f, player.position.y + 0.3f, player.position.z, player);
		Common.spriteRenderer (go, null, "Objects", 1000);
		for (int i = 0; i < 2; i++) {
			// Two crumb particle systems sit under the food.
			Common.make ("EatCrumbs", 0, 0, 0, go.transform).AddComponent<ParticleSystem> ();
		}
		// Starts inactive.
		go.SetActive (false);
		return go.transform;
	}
}
