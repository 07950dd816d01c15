/*
 * Drives the WoodlandLake scene through the runner's typed commands and checks what the lake shows
 * and how fishing changes the inventory. Most tests call begin first, which grants the map pack
 * from the main menu's store before the lake loads; the refusal test skips it and expects to land
 * back on the menu. The helpers only read state: held sums one kind of item over the HUD slots,
 * and rippleNear looks for a spawned ripple near a point. castAndWaitForBite and
 * reelWatchingTheTension play the two halves of a catch, in that order.
 */
using UnityEngine;
using Xunit;

// The map pack's lake, and fishing in it.
public class LakeTests : Play {

	// The lake is the map pack's: owned by the test's own call, from the menu's store.
	void begin(){
		// The menu comes first because grantMapPack reads the IAPController instance this scene
		// provides, and the grant must happen before the lake is loaded.
		run ("scene MainMenu");
		grantMapPack ();
		run ("scene WoodlandLake", "wait 2", "click 0 2", "wait 0.5");
	}

	[Fact]
	public void withoutTheMapPackTheLakeIsRefusedForTheMenu(){
		// Nothing was granted in this test and the constructor resets the store, so the load is
		// turned away within a frame and the menu is loaded instead.
		run ("scene WoodlandLake", "frames 1");
		Assert.Contains ("WoodlandLake needs the map pack, which is not owned", log.ToString ());
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.NotNull (Host.FindNamed ("New Game"));
	}

	/// <summary>
	/// Adds up the totals of every slot from index 0 to 10 holding ITEM, so a kind split over
	/// stacks counts as one sum; for example, 2 worms in slot 5 and 1 in slot 6 give 3.
	/// </summary>
	static int held(InventoryItem.Item item){
		int total = 0;
		for (int i = 0; i < 11; i++) {
			if (HUDController.instance.items [i].item == item) {
				total += HUDController.instance.items [i].total;
			}
		}
		return total;
	}

	/// <summary>
	/// Only objects named as ripple clones count, and the distance is taken in x and y alone
	/// because both points are turned into Vector2.
	/// </summary>
	static bool rippleNear(Vector3 point, float distance){
		foreach (RippleController ripple in Object.FindObjectsOfType<RippleController> ()) {
			if (ripple.name == "Ripple(Clone)" && Vector2.Distance (ripple.transform.position, point) < distance) {
				return true;
			}
		}
		return false;
	}

	// Casts at the lake and waits for the bobber to go under; true when a fish took the bait.
	bool castAndWaitForBite(string at){
		// A fixed seed right before the cast makes the random draws that follow repeat from run to
		// run.
		Random.InitState (3);
		// Alpha5 selects equip index 4 (Alpha2 gives index 1 in WoodlandTests), and the click at
		// AT makes the cast.
		run ("key Alpha5", "click " + at, "wait 1.5");
		// One frame per pass for at most 600 frames, stopping as soon as the bobber shows its
		// underwater sprite.
		for (int i = 0; i < 600 && sprite ("BobberSprite") != "BobberUnderWater"; i++) {
			run ("frames 1");
		}
		// Checked again rather than read from the loop, so a bite on the last allowed frame still
		// counts.
		return sprite ("BobberSprite") == "BobberUnderWater";
	}

	// Holds while the rod bends little, lets the line slack when it bends most, until the bobber is home.
	void reelWatchingTheTension(){
		// Remembers whether a press is held, so up only follows a down and down only follows a
		// release.
		bool down = false;
		// Ends when the bobber object is gone, with a cap of 3000 passes so a line that never
		// comes home cannot hang the test.
		for (int i = 0; i < 3000 && Host.FindNamed ("BobberSprite") != null; i++) {
			string pose = sprite ("PlayerSprite");
			if (down && pose.EndsWith ("Stress2")) {
				run ("up");
				down = false;
			} else if (!down && pose.EndsWith ("Stress0")) {
				// The press is at 5 -1, the point castHookReelAndCatchAFish casts to.
				run ("down 5 -1");
				down = true;
			} else {
				// Every other pose, including Stress0 while already pressed or Stress2 while
				// released, just lets one frame pass and keeps the current press.
				run ("frames 1");
			}
		}
		// The last up releases any press the loop left held when it ended, and two frames pass
		// before the asserts read the inventory.
		run ("up", "frames 2");
	}

	[Fact]
	public void fishSwimAndTurnInsideTheLakeAndCattailsTwitchWithRipples(){
		begin ();
		// The lake's collider, found by tag, is the area every fish must still be inside at the
		// end.
		Collider2D lake = GameObject.FindGameObjectWithTag ("Lake").GetComponent<Collider2D> ();
		FishController[] fish = Object.FindObjectsOfType<FishController> ();
		Assert.Equal (12, fish.Length);
		Vector3 start = fish [0].transform.position;
		// Both flags are accumulated with |=, so one twitch or one turn on any of the 300 frames
		// is enough.
		bool twitched = false, turned = false;
		for (int i = 0; i < 300; i++) {
			run ("frames 1");
			foreach (CattailController cattail in Object.FindObjectsOfType<CattailController> ()) {
				twitched |= cattail.transform.localEulerAngles != Vector3.zero;
			}
			turned |= fish [0].transform.rotation != Quaternion.identity;
		}
		Assert.True (twitched);
		Assert.True (turned);
		// Movement and turning are checked on the first fish found only; the inside-the-lake and
		// visibility checks cover all twelve.
		Assert.NotEqual (start, fish [0].transform.position);
		foreach (FishController one in fish) {
			Assert.True (lake.OverlapPoint (one.transform.position));
			Assert.True (one.GetComponent<SpriteRenderer> ().enabled);
		}
	}

	[Fact]
	public void ripplesGrowAndFade(){
		begin ();
		LakeController.instance.makeRipple (new Vector3 (5.5f, -1f, 0f));
		run ("frames 1");
		GameObject ripple = Host.FindNamed ("Ripple(Clone)");
		// The starting scale is kept so growth is judged against it rather than a fixed size.
		float scale = ripple.transform.localScale.x;
		run ("wait 0.7");
		Assert.True (ripple.transform.localScale.x > scale);
		Assert.True (ripple.GetComponent<SpriteRenderer> ().color.a < 0.6f);
		run ("wait 1");
		// Unity's bool conversion of an object is false once it is destroyed, so this checks that
		// the ripple removed itself within about 1.7 seconds of appearing.
		Assert.False (ripple);
	}

	[Fact]
	public void walkingNearTheWaterLeavesRipples(){
		begin ();
		// The transform is kept rather than its position, so each rippleNear call reads where the
		// feet are at that moment.
		Transform feet = GameObject.Find ("TrackPlacement").transform;
		run ("hold RightArrow", "wait 1.2");
		// No ripple after 1.2 seconds of walking, one after 2.7 seconds in all: ripples start only
		// once the walk reaches the water's edge.
		Assert.False (rippleNear (feet.position, 1f));
		run ("wait 1.5", "release RightArrow");
		Assert.True (rippleNear (feet.position, 1f));
	}

	[Fact]
	public void inWinterFishHideTheIceBearsAndNoRipplesForm(){
		begin ();
		// In winter the lake collider becomes a trigger, so it no longer blocks the player, and
		// footprints appear where ripples would have been.
		run ("send ObjectSpawner flipSeason", "wait 2");
		Assert.Equal ("LakeWinter", sprite ("Lake"));
		Assert.True (GameObject.Find ("Lake").GetComponent<Collider2D> ().isTrigger);
		Assert.DoesNotContain ("Fish(Clone)", Host.Screen ());
		Assert.DoesNotContain ("Ripple(Clone)", Host.Screen ());
		run ("hold RightArrow", "wait 2.5", "release RightArrow");
		Assert.DoesNotContain ("Ripple(Clone)", Host.Screen ());
		Assert.Contains ("Track(Clone)", Host.Screen ());
		// Flipping back restores the blocking collider and the fish with no wait needed.
		run ("send ObjectSpawner flipSeason");
		Assert.False (GameObject.Find ("Lake").GetComponent<Collider2D> ().isTrigger);
		Assert.Contains ("Fish(Clone)", Host.Screen ());
	}

	[Fact]
	public void castHookReelAndCatchAFish(){
		begin ();
		Assert.Equal (1, held (InventoryItem.Item.FishingPole));
		Assert.True (castAndWaitForBite ("5 -1"));
		// The bag starts with three worms, so 2 means one went on the hook.
		Assert.Equal (2, held (InventoryItem.Item.EarthWorm));
		Assert.Equal ("Press Down To Reel In or Hook Fish", text ("Thought"));
		// A ripple within 0.3 of the bobber marks the bite.
		Assert.True (rippleNear (Host.FindNamed ("BobberSprite").transform.position, 0.3f));
		Assert.True (GameObject.Find ("FishingLine").GetComponent<LineRenderer> ().enabled);
		reelWatchingTheTension ();
		Assert.DoesNotContain ("Lost The Fish!", log.ToString ());
		Assert.Contains ("Done Fishing", log.ToString ());
		Assert.Equal (1, held (InventoryItem.Item.RawFish));
		// Still 2 after the catch: the baited worm is spent, unlike a cast reeled home without a
		// fish.
		Assert.Equal (2, held (InventoryItem.Item.EarthWorm));
		// The caught fish is removed from the lake, leaving eleven of the twelve.
		Assert.Equal (11, Object.FindObjectsOfType<FishController> ().Length);
		Assert.False (GameObject.Find ("FishingLine").GetComponent<LineRenderer> ().enabled);
	}

	[Fact]
	public void reelingWithoutSlackLosesTheFish(){
		begin ();
		Assert.True (castAndWaitForBite ("7.5 -1"));
		// Holding the reel down for 1.5 seconds with no release is what loses the fish here.
		run ("down 7.5 -1", "wait 1.5");
		Assert.Contains ("Lost The Fish!", log.ToString ());
		Assert.Equal ("Watch The Tension So You Don't Lose The Fish", text ("Thought"));
		// A lost fish stays in the lake, so all twelve remain.
		Assert.Equal (12, Object.FindObjectsOfType<FishController> ().Length);
	}

	[Fact]
	public void aCastReeledStraightHomeGivesItsWormBack(){
		begin ();
		Random.InitState (3);
		// Reeling starts half a second after the cast, and the test expects no fish on the line.
		run ("key Alpha5", "click 3.3 -0.8", "wait 0.5", "down 3.3 -0.8");
		Assert.Equal (2, held (InventoryItem.Item.EarthWorm));
		run ("wait 4", "up", "frames 2");
		Assert.Null (Host.FindNamed ("BobberSprite"));
		// Back to three: the unused worm returns to the bag.
		Assert.Equal (3, held (InventoryItem.Item.EarthWorm));
		Assert.Equal (0, held (InventoryItem.Item.RawFish));
	}

	[Fact]
	public void aCastBaitsWithOneWormFromTheFirstStackOnly(){
		begin ();
		// A second stack of one worm sits in slot 6 beside the three in slot 5.
		HUDController.instance.items [6] = new InventoryItem (InventoryItem.Item.EarthWorm, 1);
		run ("key Alpha5", "click 5 -1", "wait 0.5");
		// Only the first stack is drawn on, going from 3 to 2.
		Assert.Equal (2, HUDController.instance.items [5].total);
		Assert.Equal (1, HUDController.instance.items [6].total);
	}

	[Fact]
	public void withoutWormsTheRodIsNotCast(){
		begin ();
		// Emptying slot 5 leaves no worm anywhere in the bag.
		HUDController.instance.items [5] = new InventoryItem ();
		run ("key Alpha5", "click 5 -1");
		Assert.Equal ("You need Earth Worms", text ("Thought"));
		run ("wait 1");
		Assert.Null (Host.FindNamed ("BobberSprite"));
	}
}
