/*
 * Builds the lake version of the Woodland. It first checks that the map pack is owned, then runs
 * WoodlandScene.build and finds the player that build made. It gives that player fishing gear, a
 * bobber prefab and cast poses. It then adds a lake with its fish and ripple prefabs, and a
 * cattail patch beside it. The ripple prefab is made once and handed to both the lake and the
 * cattails. Each helper below assembles one prefab through Common and returns its transform.
 */
using UnityEngine;

// The map pack's camp: the Woodland plus the lake (fish, ripples, cattails), the bobber and the player's cast poses.
public static class WoodlandLakeScene {

	public static void build(){
		// However it is asked for, the lake is the map pack's: the game's own check, else the MainMenu goes on.
		IAPController iap = IAPController.instance ? IAPController.instance : Common.iapController ();
		// If the map pack isn't owned, no Woodland object is made: the MainMenu is loaded and this
		// method returns first.
		if (!iap.hasMapPack ()) {
			Debug.Log ("WoodlandLake needs the map pack, which is not owned");
			Host.LoadScene ("MainMenu");
			return;
		}
		// Must run before the lookup below, which finds the player this call creates; with the two
		// swapped, FindObjectOfType would find no player from this build.
		WoodlandScene.build ();
		PlayerController player = Object.FindObjectOfType<PlayerController> ();
		HUDController hud = player.hudController;
		// Slots 4 and 5 are bag slots (0-8); WoodlandScene fills 0-3, so these take the next two
		// and replace the empty items it put there.
		hud.items [4] = new InventoryItem (InventoryItem.Item.FishingPole, 1);
		hud.items [5] = new InventoryItem (InventoryItem.Item.EarthWorm, 3);
		hud.bobberPrefab = bobber ();
		// One group per facing, each with a single direction; Left and Right mirror each other in
		// x.
		player.castGroups = new CastGroup[] {
			castGroup (player, PlayerController.Direction.Forward, 0f, -0.7f),
			castGroup (player, PlayerController.Direction.Backwards, 0f, 0.9f),
			castGroup (player, PlayerController.Direction.Right, 0.7f, 0.4f),
			castGroup (player, PlayerController.Direction.Left, -0.7f, 0.4f)
		};

		Transform ripple = ripplePrefab ("Ripple");
		GameObject lakeObject = Common.make ("Lake", 5.5f, -1f, 0.5f);
		lakeObject.tag = "Lake";
		LakeController lake = lakeObject.AddComponent<LakeController> ();
		lake.affectedSprites = new SpriteRenderer[] { Common.spriteRenderer (lakeObject, "LakeSummer", "Ground", 1) };
		lake.summerLakeSprite = Common.sprite ("LakeSummer");
		lake.winterLakeSprite = Common.sprite ("LakeWinter");
		lake.coll = Common.circle (lakeObject, 2.5f);
		// The shore circle, radius 3 around the lake's 2.5, serves twice: as the lake's near
		// collider and as the zone where nothing spawns.
		CircleCollider2D shore = Common.circle (Common.make ("LakeShore", 5.5f, -1f, 0.5f, lakeObject.transform), 3f, true);
		lake.lakeNearColl = shore;
		lakeObject.AddComponent<NoSpawnController> ().noZone = shore;
		lake.totalFish = 12;
		lake.fishPrefab = fish ();
		lake.ripplePrefab = ripple;
		lake.rippleDirectionPrefab = ripplePrefab ("DirectionRipple");

		GameObject cattails = Common.make ("Cattails", 3.6f, -1f, 0.4f);
		CattailGroupController group = cattails.AddComponent<CattailGroupController> ();
		group.coll = Common.box (cattails, 0.8f, 2.5f, true);
		group.cattailPrefab = cattail (ripple);
	}

	static CastGroup castGroup(PlayerController player, PlayerController.Direction dir, float x, float y){
		CastGroup group = new CastGroup ();
		group.directions = new PlayerController.Direction[] { dir };
		// Left and Right share the Sideways sprites, so three sprite sets serve four directions,
		// while cast point names keep the direction, e.g. CastPointLeft2.
		string side = dir == PlayerController.Direction.Left || dir == PlayerController.Direction.Right ? "Sideways" : dir.ToString ();
		group.castInfos = new CastInfo[3];
		for (int i = 0; i < 3; i++) {
			CastInfo info = new CastInfo ();
			// Stress levels come out as 40, 80 and 120; each cast point sits 0.1 lower than the
			// last, so Forward's go y -0.7, -0.8, -0.9.
			info.stressLevel = 40f * (i + 1);
			info.sprite = Common.sprite ("PlayerCast" + side + "Stress" + i);
			info.spriteHat = Common.sprite ("PlayerCastHat" + side + "Stress" + i);
			info.castPoint = Common.make ("CastPoint" + dir + i, x, y - 0.1f * i, 0f, player.transform).transform;
			group.castInfos [i] = info;
		}
		return group;
	}

	static Transform ripplePrefab(string name){
		GameObject ripple = Common.prefab (name);
		// The name is used for both the prefab and its sprite, drawn at order 2 on Ground, under
		// the fish at 3.
		ripple.AddComponent<RippleController> ().renderer = Common.spriteRenderer (ripple, name, "Ground", 2);
		return ripple.transform;
	}

	static Transform fish(){
		GameObject fish = Common.prefab ("Fish");
		fish.tag = "Fish";
		FishController controller = fish.AddComponent<FishController> ();
		controller.affectedSprites = new SpriteRenderer[] { Common.spriteRenderer (fish, "Fish", "Ground", 3) };
		controller.fishWeightBetween = new Vector2 (2f, 6f);
		controller.averageFishWeight = 4f;
		controller.fishSpeed = 1.5f;
		controller.mouth = Common.make ("Mouth", 0.25f, 0f, 0f, fish.transform).transform;
		fish.AddComponent<Rigidbody2D> ();
		Common.circle (fish, 0.2f, true);
		return fish.transform;
	}

	static Transform cattail(Transform ripple){
		GameObject cattail = Common.prefab ("Cattail");
		CattailController controller = cattail.AddComponent<CattailController> ();
		controller.affectedSprites = new SpriteRenderer[] { Common.spriteRenderer (cattail, "CattailSummer", "Objects") };
		controller.sprites = Common.sprites ("CattailSummer", "CattailWinter");
		controller.ripplePrefab = ripple;
		Common.box (cattail, 0.3f, 0.3f, true);
		return cattail.transform;
	}

	// The bobber on the water, its line point, and the hook under it with the line between them.
	static Transform bobber(){
		GameObject bobber = Common.prefab ("Bobber");
		BobberController controller = bobber.AddComponent<BobberController> ();
		controller.aboveWater = Common.sprite ("Bobber");
		controller.underWater = Common.sprite ("BobberUnderWater");
		controller.reelInSpeed = 2f;
		controller.underwaterHook = Common.sprite ("HookUnderWater");
		GameObject sprite = Common.make ("BobberSprite", 0f, 0f, -0.1f, bobber.transform);
		Common.spriteRenderer (sprite, "Bobber", "Objects", 5);
		controller.bobberSprite = sprite.transform;
		// A child of the sprite rather than the bobber, so the line's end follows the sprite's
		// -0.1 offset.
		controller.lineConnectPoint = Common.make ("LineConnectPoint", 0f, 0.1f, 0f, sprite.transform).transform;
		GameObject hook = Common.make ("Hook", 0f, -0.4f, 0f, bobber.transform);
		hook.tag = "Hook";
		Common.spriteRenderer (hook, "Hook", "Objects", 4);
		Common.circle (hook, 0.1f, true);
		LineRenderController line = hook.AddComponent<LineRenderController> ();
		line.lr = hook.AddComponent<LineRenderer> ();
		line.from = controller.lineConnectPoint;
		line.to = hook.transform;
		// new Material copies the line's material, so the under-water look can be changed without
		// touching the LineRenderer's own material.
		controller.underWaterLineMaterial = new Material (line.lr.material);
		controller.underWaterLineMaterial.name = "UnderWaterLine";
		controller.hook = hook.transform;
		return bobber.transform;
	}
}
