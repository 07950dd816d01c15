/*
 * Plays the Woodland camp through the Play base class to check crafting, gathering, the fire,
 * eating, traps, hunting and how animals react. Each test starts with begin(), puts items straight
 * into HUDController slots, then drives the game with run commands and drags between named
 * objects, slot positions or world points. It checks tags, sprite names, the log and item counts.
 * Each "key AlphaN" command is paired with the item seeded in slot N-1, so Alpha5 goes with slot
 * 4. Items are counted both in the bag and lying in the world, so a result is found wherever it
 * ends up.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Item = InventoryItem.Item;

// Crafting and the player's actions in the Woodland camp.
public class ActionTests : Play {

	/// <summary>
	/// Read on every use, so it follows whichever instance the most recently begun scene has.
	/// </summary>
	HUDController hud { get { return HUDController.instance; } }
	/// <summary>
	/// Looked up with FindObjectOfType on each use; the tests only read prefabs from it.
	/// </summary>
	ObjectSpawner spawner { get { return Object.FindObjectOfType<ObjectSpawner> (); } }

	/// <summary>
	/// Hands the position of inventory slot i to at; run and drag take what at returns as the place
	/// to act on.
	/// </summary>
	string slot(int i){
		return at (hud.inventorySlots [i].position);
	}

	/// <summary>
	/// Clones the prefab at (x, y, 0) without rotation; tests then reach it by its "(Clone)" name.
	/// </summary>
	static Transform place(Transform prefab, float x, float y){
		return Object.Instantiate (prefab, new Vector3 (x, y, 0), Quaternion.identity) as Transform;
	}

	/// <summary>
	/// Sums over every slot, so a stack split across slots adds up: 2 pebbles in slot 5 and 1 in
	/// slot 9 give 3.
	/// </summary>
	int held(Item item){
		return hud.items.Where (i => i.item == item).Sum (i => i.total);
	}

	/// <summary>
	/// Sums totals only over item objects whose startIndex is -1, the ones these tests treat as
	/// dropped in the world.
	/// </summary>
	static int onGround(Item item){
		return Object.FindObjectsOfType<InventoryItemIndex> ().Where (i => i.startIndex == -1 && i.item.item == item).Sum (i => i.item.total);
	}

	/// <summary>
	/// Throws if the object has no SpriteRenderer or no sprite set.
	/// </summary>
	static string sprite(Transform t){
		return t.GetComponent<SpriteRenderer> ().sprite.name;
	}

	[Fact]
	public void craftingRopeFromFireweed(){
		begin ();
		// Fireweed goes in slot 4 and a spare rope in slot 6; slot 23 is where the tests put what
		// is to be crafted.
		hud.items [4] = new InventoryItem (Item.Fireweed, 2);
		hud.items [6] = new InventoryItem (Item.Rope, 1);
		run ("key E", "click CraftingMenuButton");
		drag (slot (4), slot (23));
		// The crafting controller's sprite names what the inputs would make.
		Assert.Equal ("Rope", sprite (hud.craftingController.transform));
		drag ("CraftingOutput", slot (5));
		Assert.Equal (Item.Rope, hud.items [5].item);
		// Taking the output uses up both fireweed.
		Assert.Equal (0, held (Item.Fireweed));
		// The rope from slot 6 joins the new rope in slot 5 before the stack goes to slot 23,
		// where the preview changes to a snare.
		drag (slot (6), slot (5));
		drag (slot (5), slot (23));
		Assert.Equal ("Snare", sprite (hud.craftingController.transform));
		// Away from the camp with the bag full, what lies in the crafting slots is dropped when the bag shuts.
		run ("key E", "hold LeftArrow", "wait 1", "release LeftArrow", "key E", "click CraftingMenuButton");
		for (int i = 4; i < 9; i++) {
			// i - 4 indexes the array, so slots 4 to 8 get one Log, Stick, Pebble, Feather and
			// Fur.
			hud.items [i] = new InventoryItem (new[] { Item.Log, Item.Stick, Item.Pebble, Item.Feather, Item.Fur } [i - 4], 1);
		}
		// The fireweed in slot 23 is what should be dropped.
		hud.items [23] = new InventoryItem (Item.Fireweed, 1);
		// Two frames give the drop time to happen after the bag shuts.
		run ("key E", "frames 2");
		Assert.Equal (1, onGround (Item.Fireweed));
	}

	[Fact]
	public void mapPackRecipeAsksTheStore(){
		begin ();
		hud.items [4] = new InventoryItem (Item.Stick, 1);
		hud.items [5] = new InventoryItem (Item.Rope, 1);
		hud.items [6] = new InventoryItem (Item.FishingLure, 1);
		run ("key E", "click CraftingMenuButton");
		drag (slot (4), slot (23));
		drag (slot (5), slot (24));
		drag (slot (6), slot (25));
		Assert.Equal ("FishingPole", sprite (hud.craftingController.transform));
		// The click opens the store prompt; the logged "result: False" means no purchase, so no
		// fishing pole is made and the lure stays in slot 25.
		run ("click CraftingOutput", "frames 2");
		Assert.Contains ("Prompt Map Pack", log.ToString ());
		Assert.Contains ("result: False", log.ToString ());
		Assert.Equal (0, held (Item.FishingPole) + onGround (Item.FishingPole));
		Assert.Equal (Item.FishingLure, hud.items [25].item);
	}

	[Fact]
	public void choppingATreeLeavesAStumpAndWood(){
		begin ();
		Transform tree = place (spawner.treePrefab [0], -3f, 1f);
		float energy = DayController.instance.fatigue.value;
		run ("click TreeA(Clone)");
		bool chips = false;
		// Steps one frame at a time, at most 300, until the tag changes; chips are checked each
		// frame since the wood chip object may be gone by the end.
		for (int i = 0; i < 300 && tree.tag == "Tree"; i++) {
			run ("frames 1");
			chips |= Host.FindNamed ("WoodChips(Clone)") != null;
		}
		run ("wait 2");
		Assert.True (chips);
		Assert.Equal ("TreeStump", tree.tag);
		Assert.Equal ("TreeStump", sprite (tree));
		Assert.True (onGround (Item.Log) >= 1 && onGround (Item.Stick) >= 1);
		// The chop must cost at least 4 energy.
		Assert.True (DayController.instance.fatigue.value <= energy - 4f);
	}

	[Fact]
	public void notEnoughEnergyRefusesTheChop(){
		begin ();
		Transform tree = place (spawner.treePrefab [1], -3f, 1f);
		// With 2 energy the chop is refused and the tree keeps its tag.
		DayController.instance.fatigue.value = 2f;
		run ("click TreeB(Clone)", "wait 3");
		Assert.Equal ("Tree", tree.tag);
		Assert.Contains ("Not enough energy", log.ToString ());
	}

	[Fact]
	public void pickingBerriesAndFireweed(){
		begin ();
		Transform bush = place (spawner.berryBushPrefab, -3f, 1f);
		// Ten seconds covers the picking; the bush then shows its picked sprite and keeps the tag
		// "Bush".
		run ("click BerryBush(Clone)", "wait 10");
		Assert.Equal ("Bush", bush.tag);
		Assert.Equal ("Bush", sprite (bush));
		Assert.True (held (Item.Berry) >= 2);
		Transform weed = place (spawner.fireWeedPrefab, -3f, -2f);
		run ("click Fireweed(Clone)", "wait 4");
		Assert.Equal (1, held (Item.Fireweed));
		Assert.Equal ("FireweedPicked", sprite (weed));
	}

	[Fact]
	public void theFireTakesLogsIsLitBurnsDownAndCooks(){
		begin ();
		FireController fire = GameObject.Find ("FirePit").GetComponent<FireController> ();
		hud.items [4] = new InventoryItem (Item.Log, 4);
		hud.items [5] = new InventoryItem (Item.RawRabbit, 1);
		hud.items [6] = new InventoryItem (Item.Stick, 1);
		// Alpha5 selects the four logs; two clicks on the pit add logs, then the bag opens so the
		// stick in slot 6 can be dragged on.
		run ("key Alpha5", "click FirePit", "wait 2", "click FirePit", "wait 2", "key E");
		drag (slot (6), "FirePit");
		run ("wait 2");
		// Two logs and the stick are expected to total 2.2, compared to three decimals.
		Assert.Equal (2.2f, fire.totalLogs, 3);
		// Alpha2 selects slot 1; lighting leaves 2 matches held.
		run ("key Alpha2", "click FirePit", "wait 2");
		Assert.True (fire.onFire);
		Assert.Equal (2, held (Item.Match));
		// Alpha6 selects the raw rabbit in slot 5; the cooked rabbit ends up on the ground, not in
		// the bag.
		run ("key Alpha6", "click FirePit", "wait 2");
		Assert.Equal (1, onGround (Item.CookedRabbit));
		// Sending onDayProgress directly burns the fire down to embers without waiting; a log then
		// relights it.
		run ("send FirePit onDayProgress 0.8", "frames 2");
		Assert.False (fire.onFire);
		Assert.Equal ("FirePitEmbers", sprite (fire.transform));
		run ("key Alpha5", "click FirePit", "wait 2");
		Assert.True (fire.onFire);
		// Burnt further down, the embers die: a log no longer lights it.
		run ("send FirePit onDayProgress 1.1", "frames 2");
		Assert.Equal ("FirePit", sprite (fire.transform));
		run ("click FirePit", "wait 2");
		Assert.False (fire.onFire);
	}

	[Fact]
	public void eatingFoodDroppedOnThePlayer(){
		begin ();
		DayController day = DayController.instance;
		day.hunger.value = 50f;
		run ("key E");
		drag (slot (3), "Player");
		// The eating object is shown while the food is eaten and hidden once 3.5 seconds have
		// passed.
		Assert.True (hud.eatObjectTransform.gameObject.activeSelf);
		run ("wait 3.5");
		Assert.False (hud.eatObjectTransform.gameObject.activeSelf);
		// Energy reaches 110 and hunger gains at least 10; of the energy bars from slot 3, one is
		// left.
		Assert.Equal (110f, day.fatigue.value, 2);
		Assert.True (day.hunger.value >= 60f);
		Assert.Equal (1, held (Item.EnergyBar) + onGround (Item.EnergyBar));
		// Berries split off onto the player one by one: the first is eaten, the rest, dropped while it is eaten, are kept.
		hud.items [4] = new InventoryItem (Item.Berry, 3);
		// The pointer is pressed on slot 4 and taken to the player; each right press and release
		// splits one berry off before the final release.
		run ("key E", "down " + slot (4), "mouse Player", "rdown", "rup", "rdown", "rup", "up", "frames 2");
		Assert.True (hud.eatObjectTransform.gameObject.activeSelf);
		// Three berries less the one eaten leave 2.
		Assert.Equal (2, held (Item.Berry) + onGround (Item.Berry));
	}

	[Fact]
	public void notHungryEnoughRefusesFood(){
		begin ();
		// At 90 hunger the food is refused and stays in the bag.
		DayController.instance.hunger.value = 90f;
		hud.items [4] = new InventoryItem (Item.CookedRabbit, 1);
		run ("key E");
		drag (slot (4), "Player");
		run ("wait 1");
		Assert.Equal ("I'm Not Hungry Enough", ThoughtController.instance.thoughtText.text);
		Assert.Equal (1, held (Item.CookedRabbit));
		Assert.True (DayController.instance.hunger.value <= 90f);
	}

	[Fact]
	public void aTrapIsPlacedBaitedTriggeredAndChecked(){
		begin ();
		hud.items [4] = new InventoryItem (Item.Berry, 3);
		run ("key E");
		// Dragging from slot 2 to world point (-3, 2) puts down a trap, unset at first.
		drag (slot (2), "-3 2");
		Transform trap = Host.FindNamed ("Trap(Clone)").transform;
		Assert.Equal ("UnsetTrap", trap.tag);
		// Alpha5 selects the berries; baiting uses one of the three.
		run ("key Alpha5", "click Trap(Clone)", "wait 2");
		Assert.Equal ("SetTrap", trap.tag);
		Assert.Equal ("TrapBerry", sprite (trap));
		Assert.Equal (2, held (Item.Berry));
		run ("hold RightArrow", "wait 1.5", "release RightArrow");
		// A catchPercent of 1 makes the catch certain.
		trap.GetComponent<TrapController> ().catchPercent = 1f;
		BunnyHoleController hole = place (spawner.bunnyHolePrefab, -12f, 2f).GetComponent<BunnyHoleController> ();
		// The bunny starts 0.4 left of the trap and belongs to a hole placed far off at x -12.
		BunnyController bunny = place (hole.bunnyPrefab, trap.position.x - 0.4f, trap.position.y).GetComponent<BunnyController> ();
		bunny.myBunnyHole = hole.transform;
		run ("wait 1.5");
		Assert.Equal ("TriggeredTrap", trap.tag);
		// A destroyed Unity object compares equal to null, so this checks the bunny was removed.
		Assert.True (bunny == null);
		run ("click Trap(Clone)", "wait 3");
		// Checking the trap resets it and drops one raw rabbit and one fur.
		Assert.Equal ("UnsetTrap", trap.tag);
		Assert.Equal (1, onGround (Item.RawRabbit));
		Assert.Equal (1, onGround (Item.Fur));
	}

	[Fact]
	public void rawRabbitBaitsATrapForFoxes(){
		begin ();
		hud.items [4] = new InventoryItem (Item.RawRabbit, 1);
		Transform trap = place (spawner.trapPrefab, -3f, 2f);
		run ("key E");
		// The meat is dragged straight onto the placed trap, baiting it for foxes.
		drag (slot (4), "Trap(Clone)");
		run ("wait 2");
		Assert.Equal ("SetTrapFox", trap.tag);
		Assert.Equal ("TrapMeat", sprite (trap));
		run ("hold RightArrow", "wait 4", "release RightArrow");
		// Even with catchPercent 0, the fox, placed 1.5 left of the trap, sets it off.
		trap.GetComponent<TrapController> ().catchPercent = 0f;
		place (spawner.foxPrefab, -4.5f, 2f);
		run ("wait 2");
		Assert.Equal ("TriggeredTrap", trap.tag);
	}

	[Fact]
	public void aSetTrapIsPickedUpAgain(){
		begin ();
		hud.items [4] = new InventoryItem (Item.Berry, 1);
		Transform trap = place (spawner.trapPrefab, -0.3f, 0f);
		// The click at (-0.5, 0) lands 0.2 from the trap, with the berries from slot 4 selected.
		run ("key Alpha5", "click -0.5 0", "wait 2");
		// Baited where it lies, within reach: the press does not lift it as well.
		Assert.Equal ("SetTrap", trap.tag);
		Assert.Equal ("TrapBerry", sprite ("Trap(Clone)"));
		// Dragging the set trap into slot 6 takes it into the bag and removes it from the world.
		drag ("Trap(Clone)", slot (6));
		Assert.True (trap == null);
		Assert.Equal (Item.Trap, hud.items [6].item);
	}

	[Fact]
	public void slingshotAndBowHitAFoxThatDropsMeatAndPelt(){
		begin ();
		hud.items [4] = new InventoryItem (Item.SlingShot, 1);
		hud.items [5] = new InventoryItem (Item.Pebble, 2);
		hud.items [6] = new InventoryItem (Item.Bow, 1);
		hud.items [7] = new InventoryItem (Item.Arrow, 2);
		// More in the hands: a shot still takes one.
		hud.items [9] = new InventoryItem (Item.Pebble, 1);
		hud.items [10] = new InventoryItem (Item.Arrow, 1);
		HealthController fox = place (spawner.foxPrefab, -5f, 0f).GetComponent<HealthController> ();
		// Two frames let the fox start before Alpha5 selects the slingshot.
		run ("frames 2", "key Alpha5", "click Fox(Clone)", "wait 1.5");
		// One pebble halves the fox's health, and three pebbles become 2.
		Assert.Equal (0.5f, fox.health);
		Assert.Equal (2, held (Item.Pebble));
		// Alpha7 selects the bow; the arrow kills the fox, which drops meat and pelt, and 2 of the
		// 3 arrows remain.
		run ("key Alpha7", "click Fox(Clone)", "wait 1.5");
		Assert.True (fox == null);
		Assert.Equal (1, onGround (Item.RawFox));
		Assert.Equal (1, onGround (Item.FoxPelt));
		Assert.Equal (2, held (Item.Arrow));
	}

	[Fact]
	public void animalsFleeIntoHolesAndUpTrees(){
		begin ();
		BunnyHoleController hole = place (spawner.bunnyHolePrefab, -5f, 0f).GetComponent<BunnyHoleController> ();
		// Clearing newHole and the count makes the hole's tally exactly 1 once the bunny goes in.
		hole.newHole = false;
		hole.totalBunniesInHole = 0;
		BunnyController bunny = place (hole.bunnyPrefab, -1.5f, 0f).GetComponent<BunnyController> ();
		bunny.myBunnyHole = hole.transform;
		place (spawner.treePrefab [2], 4f, 0.5f);
		SquirrelController squirrel = place (spawner.squirrelPrefab, 1.5f, 0.5f).GetComponent<SquirrelController> ();
		run ("wait 3");
		Assert.True (bunny == null);
		Assert.Equal (1, hole.totalBunniesInHole);
		Assert.NotNull (squirrel.inTree);
		// The squirrel must be more than half a unit above the base of the tree it fled to.
		Assert.True (squirrel.transform.position.y > squirrel.inTree.baseOfTree.position.y + 0.5f);
	}

	[Fact]
	public void aSquirrelScaredOnItsWayToASetTrapLeavesIt(){
		begin ();
		Transform trap = place (spawner.trapPrefab, 4f, -1.5f);
		// setState 1 sets the trap, as the tag checked below shows.
		run ("send Trap(Clone) setState 1");
		trap.GetComponent<TrapController> ().catchPercent = 1f;
		SquirrelController squirrel = place (spawner.squirrelPrefab, -4f, -1.5f).GetComponent<SquirrelController> ();
		// Trap and squirrel are 8 apart, inside a curious distance of 9, and catchPercent 1 would
		// catch it at the trap, so an intact trap and squirrel show it turned back.
		squirrel.trapCuriousDistance = 9f;
		run ("wait 3");
		Assert.Equal ("SetTrap", trap.tag);
		Assert.True (squirrel != null);
	}

	[Fact]
	public void liftingARockLetsOutAWormThatCrawlsOff(){
		begin ();
		Transform rock = place (spawner.bigRockPrefab, -2f, 1f);
		// A spawnWormChance of 1 makes a worm certain when the rock is lifted.
		rock.GetComponent<RockPlaceablePickup> ().spawnWormChance = 1f;
		run ("down BigRock(Clone)", "up", "frames 2");
		Transform worm = Host.FindNamed ("EarthWorm(Clone)").transform;
		Vector3 from = worm.position;
		run ("wait 1");
		// The worm must move more than 0.2 in x within a second and be gone 8 seconds later.
		Assert.True (Mathf.Abs (worm.position.x - from.x) > 0.2f);
		run ("wait 8");
		Assert.True (worm == null);
	}
}
