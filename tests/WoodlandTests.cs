/*
 * Plays the Woodland scene through runner commands and checks the opening text, walking and its
 * footprints, the world the spawner builds around the player, and the HUD's bag: opening it,
 * dragging, stacking, splitting, dropping, the camp store slot, the hand slots and the equipped
 * slot. Most tests call begin first so the day has started before any input. The helpers read
 * hud.items by slot, find the item drawn over a slot by its position, and list items lying on the
 * ground. Tests that need different items write them straight into hud.items before sending input.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The day's start, walking, the world around the player, the inventory and equipping.
public class WoodlandTests : Play {

	/// <summary>
	/// Both are looked up again on each use, so they always give the current scene's objects.
	/// </summary>
	static HUDController hud { get { return HUDController.instance; } }
	static PlayerController player { get { return Object.FindObjectOfType<PlayerController> (); } }
	static InventoryItem.Item item(int slot){ return hud.items [slot].item; }

	/// <summary>
	/// A startIndex of -1 marks an item lying on the ground rather than one drawn in a bag slot.
	/// </summary>
	InventoryItemIndex[] onGround(InventoryItem.Item kind){
		return Object.FindObjectsOfType<InventoryItemIndex> ().Where (i => i.startIndex == -1 && i.item.item == kind).ToArray ();
	}

	[Fact]
	public void dayStartsWithTextLoadingAndAClick(){
		run ("scene Woodland", "frames 2");
		Assert.Equal ("You have found a cabin in the woods", text ("QuoteText"));
		Assert.StartsWith ("Loading.", text ("EndDayClickText"));
		// The first click, three seconds in, ends loading and shows the night; the second click
		// starts the day and clears the opening screen.
		run ("click QuoteText", "wait 3");
		Assert.True (DayController.instance.night);
		Assert.Equal ("Click To Continue", text ("EndDayClickText"));
		run ("click QuoteText");
		Assert.False (DayController.instance.night);
		Assert.Null (Host.FindNamed ("QuoteText"));
		Assert.Null (Host.FindNamed ("ViewControls"));
		Assert.Equal (0f, renderer ("BlackFade").color.a);
	}

	[Fact]
	public void viewControlsOpensTheControlsScreens(){
		run ("scene Woodland", "wait 3", "click ViewControls");
		Assert.True (MainMenuController.instance.controlsOpen);
		Assert.Equal ("ControlsMouse1", sprite ("ControlsScreen"));
	}

	[Fact]
	public void walkingAtMaxSpeedOverWeightWithFramesTurningAndCamera(){
		begin ();
		// maxSpeed divided by the carried weight gives units per second, so after one second the
		// player should stand near x = speed, within 0.1.
		float speed = player.maxSpeed / hud.getWeight ();
		Assert.Equal (1.47f, hud.getWeight (), 3);
		run ("hold RightArrow", "wait 1");
		Assert.Equal (speed, player.transform.position.x, 0.1f);
		Assert.Matches ("^PlayerWalkSideways[0-3]$", player.playerRenderer.sprite.name);
		// The camera follows the player's x exactly.
		Assert.Equal (player.transform.position.x, Camera.main.transform.position.x);
		Assert.True (player.totalDailyDistance > speed - 0.1f);
		run ("release RightArrow", "wait 0.2");
		Assert.Equal ("PlayerWalkSideways", player.playerRenderer.sprite.name);
		// Facing is the renderer's y rotation: 0 when walking right, 180 after A.
		Assert.Equal (0f, player.playerRenderer.transform.eulerAngles.y);
		run ("hold A", "wait 0.3");
		Assert.Equal (180f, player.playerRenderer.transform.eulerAngles.y);
		run ("release A", "hold S", "wait 0.3", "release S", "wait 0.2");
		Assert.Equal ("PlayerWalkForward", player.playerRenderer.sprite.name);
	}

	[Fact]
	public void footprintsOnlyInWinterFadeAndAreReused(){
		begin ();
		run ("hold RightArrow", "wait 0.5", "release RightArrow");
		// Outside winter, walking leaves no footprints.
		Assert.Empty (Object.FindObjectsOfType<TrackController> ());
		run ("send ObjectSpawner flipSeason", "hold RightArrow", "wait 1", "release RightArrow");
		TrackController[] tracks = Object.FindObjectsOfType<TrackController> ();
		// One second of winter walking leaves three to six tracks, none of them ahead of the
		// player.
		Assert.InRange (tracks.Length, 3, 6);
		Assert.All (tracks, t => Assert.True (t.renderer.enabled && t.renderer.sprite.name == "Footprints"));
		Assert.All (tracks, t => Assert.True (t.transform.position.x <= player.transform.position.x));
		run ("wait 2.5");
		// After 2.5 seconds every track has faded, with its renderer off, but none is destroyed.
		Assert.All (tracks, t => Assert.False (t.renderer.enabled));
		run ("hold LeftArrow", "wait 0.5", "release LeftArrow");
		// Walking back reuses the same objects, so the count stays the same and some show again.
		Assert.Equal (tracks.Length, Object.FindObjectsOfType<TrackController> ().Length);
		Assert.Contains (tracks, t => t.renderer.enabled);
	}

	[Fact]
	public void theWorldSpawnsAroundThePlayerOutsideTheCamp(){
		run ("scene Woodland", "frames 2");
		ObjectSpawner spawner = Object.FindObjectOfType<ObjectSpawner> ();
		// The spawner is still loading two frames in, and finished three seconds later.
		Assert.True (spawner.loading);
		run ("wait 3");
		Assert.False (spawner.loading);
		// Nine grid cells to start; moving the player to x 41 adds three, twelve in all, among
		// them cell (2, 1).
		Assert.Equal (9, spawner.grid.Count);
		string[] kinds = Enumerable.Range (0, spawner.transform.childCount)
			.Select (i => spawner.transform.GetChild (i).name.Replace ("(Clone)", "")).Distinct ().ToArray ();
		foreach (string kind in new[] { "BerryBush", "BunnyHole", "GrassClump", "FallenTree", "Butterfly", "BigRock", "Squirrel", "Fox", "Fireweed" }) {
			Assert.Contains (kind, kinds);
		}
		Assert.Contains (kinds, k => k.StartsWith ("Tree"));
		Assert.Contains (kinds, k => k.StartsWith ("Flower"));
		Assert.Contains (kinds, k => k.StartsWith ("Rock"));
		NoSpawnController camp = Object.FindObjectOfType<NoSpawnController> ();
		for (int i = 0; i < spawner.transform.childCount; i++) {
			Transform spawned = spawner.transform.GetChild (i);
			// Objects with a Rigidbody2D, and names starting with Flower, Rock or Flint, are left
			// out; everything else must lie outside the camp's no-spawn area.
			if (spawned.GetComponent<Rigidbody2D> () == null && !spawned.name.StartsWith ("Flower") && !spawned.name.StartsWith ("Rock") && !spawned.name.StartsWith ("Flint")) {
				Assert.False (camp.isInNoSpawn (spawned.position, new RaycastHit2D[0]), spawned.name + " in the camp");
			}
		}
		Assert.Equal (spawner.seasonColors [0], Camera.main.backgroundColor);
		// The exact type match picks a plain BasicSeasonObject, not a subclass.
		BasicSeasonObject seasonal = Object.FindObjectsOfType<BasicSeasonObject> ().First (o => o.GetType () == typeof (BasicSeasonObject));
		Assert.Equal (seasonal.sprites [0], seasonal.affectedSprites [0].sprite);

		player.transform.position = new Vector3 (41f, 0f, 0f);
		run ("wait 2");
		Assert.Equal (12, spawner.grid.Count);
		Assert.Contains (new Vector2 (2f, 1f), spawner.grid);
	}

	[Fact]
	public void inventoryOpensByKeyOrPressOnThePlayer(){
		begin ();
		run ("key E");
		Assert.True (hud.open);
		Assert.True (renderer ("BagBackground").enabled);
		Assert.Equal ("Axe", shown (0).GetComponent<SpriteRenderer> ().sprite.name);
		run ("key E");
		Assert.False (hud.open);
		// Closing the bag removes the drawn items.
		Assert.Null (Host.FindNamed ("Item(Clone)"));
		run ("click Player");
		Assert.True (hud.open);
		run ("wait 0.3", "click Player");
		Assert.False (hud.open);
		// A press on empty ground in the camp shuts it too.
		run ("key E", "click 1 -3");
		Assert.False (hud.open);
	}

	/// <summary>
	/// Finds the item drawn at slot SLOT by position, within 0.01; First throws when nothing is
	/// drawn there.
	/// </summary>
	static InventoryItemIndex shown(int slot){
		Vector3 at = hud.inventorySlots [slot].position;
		return Object.FindObjectsOfType<InventoryItemIndex> ().First (i => Vector2.Distance (i.transform.position, at) < 0.01f);
	}

	[Fact]
	public void itemsDragStackSwapAndSplit(){
		begin ();
		run ("key E");
		drag ("Slot0", "Slot4");
		Assert.Equal (InventoryItem.Item.Nothing, item (0));
		Assert.Equal (InventoryItem.Item.Axe, item (4));
		Assert.Equal ("Axe", shown (4).GetComponent<SpriteRenderer> ().sprite.name);
		// Dropping onto a slot holding another kind swaps the two.
		drag ("Slot1", "Slot4");
		Assert.Equal (InventoryItem.Item.Match, item (4));
		Assert.Equal (InventoryItem.Item.Axe, item (1));
		// A right-drag splits off one: the three matches become 2 in slot 4 and 1 in slot 5.
		run ("mouse Slot4", "rdown", "mouse Slot5", "rup", "frames 2");
		Assert.Equal (2, hud.items [4].total);
		Assert.Equal (InventoryItem.Item.Match, item (5));
		Assert.Equal (1, hud.items [5].total);
		Assert.Equal ("2", shown (4).amountTransform.GetComponent<TextMesh> ().text);
		// Dragging the single match back onto its kind stacks to 3 and empties slot 5.
		drag ("Slot5", "Slot4");
		Assert.Equal (3, hud.items [4].total);
		Assert.Equal (InventoryItem.Item.Nothing, item (5));
	}

	[Fact]
	public void droppedItemsLieOnTheGroundAndANearPressPicksThemUp(){
		begin ();
		run ("key E");
		// Dropping on the ground closes the bag, and the axe lies at the exact drop point with its
		// shadow on.
		drag ("Slot0", "1 -3");
		Assert.False (hud.open);
		Assert.False (hud.hasItem (InventoryItem.Item.Axe));
		InventoryItemIndex axe = onGround (InventoryItem.Item.Axe).Single ();
		Assert.Equal (new Vector2 (1f, -3f), (Vector2)axe.transform.position);
		Assert.True (axe.shadow.gameObject.activeSelf);
		run ("key E");
		drag ("1 -3", "Slot6");
		Assert.Equal (InventoryItem.Item.Axe, item (6));
		Assert.Empty (onGround (InventoryItem.Item.Axe));
	}

	[Fact]
	public void farDroppedItemsStayWhileAPressWithTheBagShutWalksToThem(){
		begin ();
		run ("key E");
		drag ("Slot3", "-5 -4");
		Assert.Equal (2, onGround (InventoryItem.Item.EnergyBar).Single ().item.total);
		run ("key E");
		// The bars at -5 -4 are too far away, so dragging them to a bag slot leaves them on the
		// ground.
		drag ("-5 -4", "Slot6");
		Assert.Equal (InventoryItem.Item.Nothing, item (6));
		// With the bag shut, a click on the bars walks the player there and picks up both within
		// four seconds.
		run ("key E", "wait 0.3", "click -5 -4", "wait 4");
		Assert.Empty (onGround (InventoryItem.Item.EnergyBar));
		Assert.Equal (2, hud.items.First (i => i.item == InventoryItem.Item.EnergyBar).total);
		Assert.True (Vector2.Distance (player.transform.position, new Vector2 (-5f, -4f)) < 0.5f);
	}

	[Fact]
	public void theCampStoreOpensOnlyNearTheCabin(){
		begin ();
		run ("key E");
		Assert.True (renderer ("CampBackground").enabled);
		// Across the hands and the player, the bag stays open all the way to the store.
		run ("mouse Slot1", "down Slot1", "mouse 1 0", "mouse 0 0", "mouse -1 0", "mouse -2.5 0", "mouse Slot11", "up", "frames 2");
		Assert.Equal (InventoryItem.Item.Match, item (11));
		// Two seconds of walking right takes the player away from the cabin, where the store slot
		// is hidden, its collider is off and findClosestSlot finds no slot, returning -1.
		run ("key E", "hold RightArrow", "wait 2", "release RightArrow", "key E");
		Assert.True (hud.open);
		Assert.False (renderer ("CampBackground").enabled);
		Assert.False (hud.inventorySlots [11].GetComponent<Collider2D> ().enabled);
		Assert.Equal (-1, hud.findClosestSlot (hud.inventorySlots [11].position, null));
		Assert.DoesNotContain (Object.FindObjectsOfType<InventoryItemIndex> (), i => i.item.item == InventoryItem.Item.Match);
	}

	[Fact]
	public void handSlotsTakeOnlyPebblesArrowsTheHatAndWorms(){
		begin ();
		hud.items [4] = new InventoryItem (InventoryItem.Item.Pebble, 5);
		// Slot 9 is a hand slot: hovering the axe over it shows the invalid marker, and on release
		// the axe is refused and falls to the ground.
		run ("key E", "mouse Slot0", "down Slot0", "mouse Slot9");
		Assert.True (hud.leftEquipInvalidRenderer.enabled);
		run ("up", "frames 2");
		Assert.Equal (InventoryItem.Item.Nothing, item (9));
		Assert.Single (onGround (InventoryItem.Item.Axe));
		drag ("Slot4", "Slot10");
		Assert.Equal (InventoryItem.Item.Pebble, item (10));
		Assert.False (hud.rightEquipInvalidRenderer.enabled);
		// canGoInSlot gives the same answers without any dragging.
		Assert.True (new InventoryItem (InventoryItem.Item.FoxHat, 1).canGoInSlot (9));
		Assert.False (new InventoryItem (InventoryItem.Item.Stick, 1).canGoInSlot (10));
	}

	[Fact]
	public void keysAndTheEquipButtonChooseTheEquippedSlot(){
		begin ();
		// The axe is equipped at the start, and its amount is not shown.
		Assert.Equal ("Axe", sprite ("EquipedIcon"));
		Assert.False (Host.FindNamed ("EquipedAmount").GetComponent<Renderer> ().enabled);
		run ("key Alpha2", "frames 1");
		Assert.Equal (1, HUDController.equipedIndex);
		Assert.Equal ("Match", sprite ("EquipedIcon"));
		Assert.Equal ("3", text ("EquipedAmount"));
		// Alpha9 picks an empty slot, so the icon is hidden.
		run ("key Alpha9", "frames 1");
		Assert.False (renderer ("EquipedIcon").enabled);
		run ("down EquipButton");
		Assert.Equal ("EquipButtonHeld", sprite ("EquipButton"));
		// The release, not the press, changes the slot, here from the empty index 8 to index 0.
		run ("up", "frames 1");
		Assert.Equal ("EquipButton", sprite ("EquipButton"));
		Assert.Equal (0, HUDController.equipedIndex);
		// A click from index 3 also ends on index 0, showing the axe.
		run ("key Alpha4", "wait 0.3", "click EquipButton", "frames 1");
		Assert.Equal (0, HUDController.equipedIndex);
		Assert.Equal ("Axe", sprite ("EquipedIcon"));
	}
}
