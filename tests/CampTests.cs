/*
 * Checks days, nights, seasons, death, saving, travel and the menus by writing a save, starting
 * the Woodland scene from it and playing on through the Play base class. camp builds the save,
 * write stores it with the "Load" preference, and begin(1) starts play. saved reads the file back,
 * so a test sees what the game itself wrote. Days are sped up by draining energy with
 * modifyFatigue: at zero energy the day ends, the night shows a quote, and a click on the quote
 * starts the next day. Checks are on HUD texts, sprite names, the log, the listing from
 * Host.Screen and the reloaded save.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Days, nights and seasons, death, saving, the menus, the cabin, travel, hints, the pointer and touch.
// Most tests continue a saved camp whose nine chunks round the cabin are spawned but nearly empty, so days pass quickly.
public class CampTests : Play {

	/// <summary>
	/// Read on each use, so it follows the DayController of the scene now running.
	/// </summary>
	static DayController day { get { return DayController.instance; } }

	/// <summary>
	/// Builds a save with the given energy and hunger and one Woodland camp of nine grid chunks, x
	/// and y each from -1 to 1, holding only the objects passed in; camp(100, 100) places nothing.
	/// </summary>
	static SaveContainer camp(float fatigue, float hunger, params SaveObject[] objects){
		SaveContainer save = new SaveContainer ();
		save.fatigue = fatigue;
		save.hunger = hunger;
		SaveCamp woodland = new SaveCamp ();
		woodland.name = "Woodland";
		for (int x = -1; x <= 1; x++) {
			for (int y = -1; y <= 1; y++) {
				woodland.gridItems.Add (new SaveGridItem (x, y));
			}
		}
		woodland.objects.AddRange (objects);
		save.addSaveCamp (woodland);
		return save;
	}

	/// <summary>
	/// Writes the file and sets PlayerPrefs "Load" to 1; the tests do both before their scene
	/// starts.
	/// </summary>
	static void write(SaveContainer save){
		writeSave (save);
		PlayerPrefs.SetInt ("Load", 1);
	}

	/// <summary>
	/// Reads the file anew on each call, so each check sees the latest write.
	/// </summary>
	static SaveContainer saved(){
		return ObjectSpawner.loadSaveContainer ();
	}

	/// <summary>
	/// True when the text from Host.Screen contains the given name.
	/// </summary>
	static bool shows(string what){
		return Host.Screen ().Contains (what);
	}

	[Fact]
	public void dayOverSleepsThroughTheNightSavesAndWakesRestedByFireFoodAndBlanket(){
		SaveContainer save = camp (100, 100);
		save.inventoryItems.Add (new SaveInventoryItem ((int)InventoryItem.Item.Log, 1));
		save.inventoryItems.Add (new SaveInventoryItem ((int)InventoryItem.Item.Blanket, 1));
		// The fire starts at 3 and burning; the night is expected to leave it out in the save.
		save.camps [0].fire = 3;
		save.camps [0].onFire = true;
		write (save);
		begin (1);
		// This leaves 10 energy; the click on the fire pit comes before the rest is drained to 0,
		// which ends the day.
		day.modifyFatigue (-90);
		run ("click FirePit", "wait 3");
		day.modifyFatigue (-day.fatigue.value);
		run ("wait 5");
		Assert.Equal ("PlayerSleeping", sprite ("SleepingPlayer"));
		Assert.Contains (text ("QuoteText"), day.quote);
		Assert.Equal ("Saving", text ("EndDayClickText"));
		Assert.Contains ("Unity Ads shows an ad", log.ToString ());
		// Forty more seconds let the night finish, with the save holding day 1 and the fire out.
		run ("wait 40");
		Assert.Equal ("Click To Continue", text ("EndDayClickText"));
		Assert.Equal (1, saved ().dayNumber);
		Assert.False (saved ().camps [0].onFire);
		run ("click QuoteText", "wait 5");
		// Fire, food and blanket give 70 energy on waking.
		Assert.Equal (70f, day.fatigue.value, 2);
		Assert.False (shows ("PlayerSleeping"));
		Assert.True (day.playerController.canControl);
		// The new day is measured from the energy it began with: a tenth of 70 costs a tenth of a day's food.
		float hunger = day.hunger.value;
		day.modifyFatigue (-7);
		Assert.Equal (hunger - day.hungerPerDay / 10, day.hunger.value, 2);
	}

	[Fact]
	public void aColdNightGivesLessEnergyAndTheNextNightsAdIsAnInterstitial(){
		write (camp (100, 100));
		begin (1);
		// With no fire, the night gives only 30 energy and a thought about wanting one.
		day.modifyFatigue (-100);
		run ("wait 50", "click QuoteText");
		Assert.Equal ("A Fire Would Be Nice To Stay Warm", text ("Thought"));
		run ("wait 5");
		Assert.Equal (30f, day.fatigue.value, 2);
		// Draining those 30 ends a second day, whose ad is an interstitial.
		day.modifyFatigue (-30);
		run ("wait 50");
		Assert.Contains ("AdMob shows an interstitial", log.ToString ());
	}

	[Fact]
	public void mapPackOwnersSeeNoAds(){
		// With the "mappack" preference set, no ad line appears in the log.
		PlayerPrefs.SetInt ("mappack", 1);
		write (camp (100, 100));
		begin (1);
		day.modifyFatigue (-100);
		run ("wait 50");
		Assert.DoesNotContain ("shows an", log.ToString ());
	}

	[Fact]
	public void everyFifthDayWarnsOfWinterThenBringsIt(){
		SaveContainer save = camp (100, 100, new SaveObject ((int)SaveObject.Object.TreeA, "True", new Vector3 (5f, 3f, 0f)));
		// Starting from day 2 with one TreeA, the first night brings the chilly warning while the
		// tree keeps its summer sprite; the second night brings winter.
		save.dayNumber = 2;
		write (save);
		begin (1);
		day.modifyFatigue (-100);
		run ("wait 46");
		Assert.Equal ("It's getting chilly, winter is coming soon.", text ("Thought"));
		run ("click QuoteText", "wait 5");
		Assert.Equal ("TreeA", sprite ("TreeA(Clone)"));
		day.modifyFatigue (-day.fatigue.value);
		run ("wait 50", "click QuoteText", "wait 5");
		Assert.Equal (SeasonObject.Season.Winter, day.season);
		Assert.Equal ("TreeASnow", sprite ("TreeA(Clone)"));
		// seasonColors[1] is the winter background, and the save records winter too.
		Assert.Equal (Object.FindObjectOfType<ObjectSpawner> ().seasonColors [1], Camera.main.backgroundColor);
		Assert.True (saved ().winter);
	}

	[Fact]
	public void runningOutOfEnergyHungryIsDeathAndAClickGoesToTheMenu(){
		// Hunger 5 at zero energy means death, and no "Save" line is logged.
		write (camp (100, 5));
		begin (1);
		day.modifyFatigue (-100);
		run ("wait 5");
		Assert.Equal (day.deathQuote, text ("QuoteText"));
		Assert.True (day.dead);
		Assert.DoesNotContain ("Save\n", log.ToString ());
		run ("click QuoteText", "frames 2");
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void aFailedTrekStarvesOnArrivalAndDeletesTheSave(){
		// Energy 30 and hunger 10, with an axe and 25 entries of item 0 with count 0 filling out
		// the 26 listed slots.
		SaveContainer save = camp (30, 10);
		save.inventoryItems.Add (new SaveInventoryItem ((int)InventoryItem.Item.Axe, 1));
		for (int i = 1; i < 26; i++) {
			save.inventoryItems.Add (new SaveInventoryItem (0, 0));
		}
		write (save);
		begin (1);
		grantMapPack ();
		// With the map pack granted, the trek to the lake is taken and the player arrives starved.
		run ("click CabinDoor", "wait 2", "click Open Map", "button Lake Dot", "button Go Lake", "button Yes", "wait 8");
		Assert.Equal ("WoodlandLake", Application.loadedLevelName);
		Assert.Equal ("You did not have enough supplies", text ("QuoteText"));
		Assert.Equal ("You starved along the way", text ("QuoteAuthor"));
		run ("click QuoteText", "frames 2");
		// Clicking the quote deletes the save and returns to the main menu.
		Assert.False (File.Exists (savePath));
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void aSavedCampContinuesAsItWasLeft(){
		// Loads the scene without writing a save first, then polls every 30 frames until the
		// spawner has finished and the end-of-day text offers to continue.
		run ("scene Woodland");
		ObjectSpawner spawner = Object.FindObjectOfType<ObjectSpawner> ();
		while (spawner.loading || text ("EndDayClickText") != "Click To Continue") {
			run ("frames 30");
		}
		run ("click QuoteText", "frames 2");
		TreeController tree = Object.FindObjectOfType<TreeController> ();
		// A stump, a picked bush and two dropped logs give the reload changed objects to restore.
		tree.changeToStump (false);
		Vector3 stump = tree.transform.position;
		BerryController berries = Object.FindObjectOfType<BerryController> ();
		berries.takeBerries ();
		Vector3 bush = berries.transform.position;
		HUDController.instance.createDroppedItem (new InventoryItem (InventoryItem.Item.Log, 2), new Vector3 (1f, 1f, 0f));
		run ("click CabinDoor", "wait 2", "click Save");
		// The spawner's children are counted by name right after saving through the cabin.
		Dictionary<string, int> before = census (spawner);

		run ("scene Woodland");
		spawner = Object.FindObjectOfType<ObjectSpawner> ();
		while (spawner.loading || text ("EndDayClickText") != "Click To Continue") {
			run ("frames 30");
		}
		// The reload must show the trek quote, the same counts of objects, the stump, the picked
		// bush and the logs where they were left, and 2 energy bars in slot 3.
		Assert.Equal ("After a long trek, you've found a camp to rest", text ("QuoteText"));
		Assert.Equal (before, census (spawner));
		Assert.Contains (Object.FindObjectsOfType<TreeController> (), t => t.tag == "TreeStump" && t.transform.position == stump);
		Assert.Contains (Object.FindObjectsOfType<BerryController> (), b => b.tag == "Bush" && b.transform.position == bush);
		Assert.Contains (Object.FindObjectsOfType<InventoryItemIndex> (), i => i.item.item == InventoryItem.Item.Log && i.item.total == 2);
		Assert.Equal (InventoryItem.Item.EnergyBar, HUDController.instance.items [3].item);
		Assert.Equal (2, HUDController.instance.items [3].total);
	}

	/// <summary>
	/// Counts spawner children per name, so two children named "TreeA(Clone)" give an entry of 2;
	/// only names and counts are compared, not order.
	/// </summary>
	static Dictionary<string, int> census(ObjectSpawner spawner){
		Dictionary<string, int> count = new Dictionary<string, int> ();
		for (int i = 0; i < spawner.transform.childCount; i++) {
			string name = spawner.transform.GetChild (i).name;
			count [name] = count.ContainsKey (name) ? count [name] + 1 : 1;
		}
		return count;
	}

	[Fact]
	public void eachCampKeepsItsOwnPartOfTheSave(){
		// The Woodland camp holds a TreeA, and a second camp named WoodlandLake holds a BerryBush.
		SaveContainer save = camp (100, 100, new SaveObject ((int)SaveObject.Object.TreeA, "True", new Vector3 (5f, 3f, 0f)));
		SaveCamp lake = new SaveCamp ();
		lake.name = "WoodlandLake";
		lake.objects.Add (new SaveObject ((int)SaveObject.Object.BerryBush, "True", new Vector3 (6f, 3f, 0f)));
		save.addSaveCamp (lake);
		write (save);
		begin (1);
		Assert.NotNull (Host.FindNamed ("TreeA(Clone)"));
		// Only the camp being played is spawned, so the lake's bush is absent.
		Assert.Null (Host.FindNamed ("BerryBush(Clone)"));
		run ("click CabinDoor", "wait 2", "click Save");
		// Saving leaves the lake camp as it was and keeps 2 camps; objectId 4 is the BerryBush and
		// 0 the TreeA, as cast from SaveObject.Object.
		Assert.Equal (4, saved ().getCampId ("WoodlandLake").objects [0].objectId);
		Assert.Equal (0, saved ().getCampId ("Woodland").objects [0].objectId);
		Assert.Equal (2, saved ().camps.Count);
	}

	[Fact]
	public void theInGameMenuStopsTimeAndOffersSettingsControlsAndQuit(){
		write (camp (100, 100));
		begin (1);
		// The menu button pauses with timeScale 0; Continue, or a second press of the button,
		// resumes at 1.
		run ("click MainMenuButton");
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal ("Continue", text ("Continue"));
		run ("click Continue");
		Assert.Equal (1f, Time.timeScale);
		Assert.Null (text ("Continue"));
		run ("click MainMenuButton", "click MainMenuButton", "wait 0.5");
		Assert.Equal (1f, Time.timeScale);
		Assert.Null (text ("Continue"));
		// Settings shows the volume knob; Controls pages through the control screens one click at
		// a time, then Quit asks the host to quit and leaves a save behind.
		run ("click MainMenuButton", "click Settings");
		Assert.NotNull (Host.FindNamed ("FXVolumeKnob"));
		run ("click Back", "click Controls");
		Assert.Equal ("ControlsMouse1", sprite ("ControlsScreen"));
		run ("click 0 0");
		Assert.Equal ("ControlsMouse2", sprite ("ControlsScreen"));
		run ("click 0 0", "click 0 0");
		Assert.Equal ("Quit", text ("Quit"));
		run ("click Quit");
		Assert.True (Host.QuitRequested);
		Assert.True (File.Exists (savePath));
	}

	[Fact]
	public void mainMenuSavesAndLoadsTheMainMenu(){
		write (camp (100, 100));
		begin (1);
		// The save is deleted first, so the file found afterwards can only be the one the menu
		// wrote.
		File.Delete (savePath);
		run ("click MainMenuButton", "click Main Menu", "frames 2");
		Assert.True (File.Exists (savePath));
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void theCabinDoorOpensNearAndItsMenuClosesSavesAndSleeps(){
		write (camp (100, 100));
		begin (1);
		Assert.Equal ("DoorClosed", sprite ("CabinDoor"));
		// Walking up for 1.5 seconds opens the door and its menu; walking away for 2 seconds
		// closes both.
		run ("hold UpArrow", "wait 1.5", "release UpArrow");
		Assert.Equal ("DoorOpen", sprite ("CabinDoor"));
		Assert.Equal ("Sleep", text ("Sleep"));
		run ("click Close", "hold RightArrow", "wait 2", "release RightArrow", "wait 0.5");
		Assert.Null (text ("Sleep"));
		Assert.Equal ("DoorClosed", sprite ("CabinDoor"));
		// With the save deleted, the cabin's Save button must write it, and the menu then closes.
		File.Delete (savePath);
		run ("click CabinDoor", "wait 3");
		Assert.Equal ("Open Map", text ("Open Map"));
		run ("click Save");
		Assert.True (File.Exists (savePath));
		Assert.Null (text ("Sleep"));
		// After walking down and reopening the menu, Sleep starts the night while it is still day.
		run ("hold DownArrow", "wait 1", "release DownArrow", "click CabinDoor", "wait 2", "click Close", "click CabinDoor", "wait 2");
		Assert.False (day.night);
		Assert.Equal ("Sleep", text ("Sleep"));
		run ("click Sleep", "wait 5");
		Assert.True (day.night);
		Assert.Null (text ("Sleep"));
		Assert.Equal ("PlayerSleeping", sprite ("SleepingPlayer"));
	}

	[Fact]
	public void theMapTakesTheTrekToTheLakeOnlyWithTheMapPack(){
		write (camp (100, 100));
		begin (1);
		run ("click CabinDoor", "wait 2", "click Open Map");
		Assert.Equal ("Map Compass", Host.FindNamed ("Woodland Dot").GetComponent<UnityEngine.UI.Image> ().sprite.name);
		// Without the map pack, Go Lake logs a purchase error and shows no warning; with it, a
		// warning asks first, and No keeps the map open.
		run ("button Lake Dot", "button Go Lake", "frames 2");
		Assert.Contains ("purchase error", log.ToString ());
		Assert.Null (Host.FindNamed ("Warning"));
		grantMapPack ();
		run ("button Go Lake");
		Assert.NotNull (Host.FindNamed ("Warning"));
		run ("button No", "frames 2");
		Assert.Null (Host.FindNamed ("Warning"));
		Assert.True (MapMapController.getOpen ());
		run ("button Lake Dot", "button Go Lake", "button Yes", "wait 0.5");
		// The trek costs 25 energy and 25 hunger from 100, draws a line on the map and reaches the
		// lake after 5 seconds.
		Assert.Equal (75f, day.fatigue.value);
		Assert.Equal (75f, day.hunger.value);
		Assert.Contains ("(line)", Host.Screen ());
		run ("wait 5");
		Assert.Equal ("WoodlandLake", Application.loadedLevelName);
		Assert.Equal ("After a long trek, you've found a camp to rest", text ("QuoteText"));
	}

	[Fact]
	public void aTrekShortOfEnergyEatsFood(){
		write (camp (40, 30));
		begin (1);
		grantMapPack ();
		run ("click CabinDoor", "wait 2", "click Open Map", "button Lake Dot", "button Go Lake", "button Yes");
		// From 40 energy and 30 hunger both end at 20, one of the energy bars in slot 3 is eaten,
		// and the save holds the new energy.
		Assert.Equal (20f, day.fatigue.value);
		Assert.Equal (20f, day.hunger.value);
		Assert.Equal (1, HUDController.instance.items [3].total);
		Assert.Equal (20f, saved ().fatigue);
	}

	[Fact]
	public void aHintWaitsForTheDayAndShowsOnlyOnce(){
		// With 35 energy, the inventory hint waits until the quote is clicked away, then shows
		// once, sets its NUDGE preference to 1, and does not return.
		write (camp (35, 100));
		run ("scene Woodland", "wait 2");
		Assert.Null (text ("Thought"));
		run ("click QuoteText", "wait 1.5");
		Assert.Equal ("Click \"E\" Or The Player To Open Your Inventory", text ("Thought"));
		Assert.Equal (1, PlayerPrefs.GetInt ("NUDGE_Open_Inventory"));
		run ("wait 6");
		Assert.Null (text ("Thought"));
		run ("wait 3");
		Assert.Null (text ("Thought"));
	}

	[Fact]
	public void thePointerShowsTheWayBackToTheCabinFromAfar(){
		write (camp (100, 100));
		begin (1);
		Assert.False (shows ("PointerArrow"));
		// Seven seconds walking left shows the pointer at 0.9 of the view's width, checked to one
		// decimal, with its arrow between 260 and 280 degrees; six seconds back hides it.
		run ("hold LeftArrow", "wait 7", "release LeftArrow");
		Transform pointer = Host.FindNamed ("HUDPointer").transform;
		Assert.True (shows ("PointerArrow"));
		Assert.Equal (Camera.main.ViewportToWorldPoint (new Vector2 (0.9f, 0.5f)).x, pointer.position.x, 1);
		Assert.InRange (Host.FindNamed ("HUDPointerArrow").transform.eulerAngles.z, 260f, 280f);
		run ("hold RightArrow", "wait 6", "release RightArrow");
		Assert.False (shows ("PointerArrow"));
	}

	[Fact]
	public void theTouchStickMovesThePlayerAndADoubleTapSplitsAStack(){
		write (camp (100, 100));
		run ("scene Woodland");
		// Input is switched to touch before the quote is tapped away, so the stick appears.
		Object.FindObjectOfType<InputController> ().input = InputController.InputType.Touch;
		run ("wait 1", "touch QuoteText", "touch-end", "wait 0.5");
		Assert.Equal ("DpadStick", sprite ("DpadStick"));
		Vector3 stick = Host.PointOf ("DpadStick");
		// What lies under the stick is not acted on.
		HUDController.instance.createDroppedItem (new InventoryItem (InventoryItem.Item.EnergyBar, 1), new Vector3 (stick.x, stick.y, 0f));
		// Touching the stick leaves the player at x 0 and the energy bar under it untouched;
		// dragging 1.5 right for a second moves the player past x 1.5.
		run ("touch DpadStick", "frames 2");
		Assert.Equal (0f, Host.FindNamed ("Player").transform.position.x);
		run ("touch-move " + at (stick + new Vector3 (1.5f, 0f, 0f)), "wait 1", "touch-end", "frames 2");
		Assert.True (Host.FindNamed ("Player").transform.position.x > 1.5f);
		// Tapping the player opens the bag and hides the stick.
		run ("touch Player", "touch-end", "wait 0.5");
		Assert.False (shows ("DpadStick"));
		Vector3 bar = HUDController.instance.inventorySlots [3].position;
		Vector3 free = HUDController.instance.inventorySlots [5].position;
		// A tap, then a touch-and-drag from slot 3, splits one energy bar into free slot 5,
		// leaving 1 behind.
		run ("touch " + at (bar), "touch-end", "frames 2", "touch " + at (bar), "touch-move " + at (free), "touch-end", "frames 3");
		Assert.Equal (1, HUDController.instance.items [3].total);
		Assert.Equal (InventoryItem.Item.EnergyBar, HUDController.instance.items [5].item);
		Assert.Equal (1, HUDController.instance.items [5].total);
	}

	[Fact]
	public void flipSeasonSwitchesSummerAndWinter(){
		write (camp (100, 100, new SaveObject ((int)SaveObject.Object.TreeA, "True", new Vector3 (5f, 3f, 0f))));
		begin (1);
		Color[] colors = Object.FindObjectOfType<ObjectSpawner> ().seasonColors;
		// Sending flipSeason twice turns the tree sprite and background to winter and back, with
		// seasonColors[0] the summer colour.
		run ("send ObjectSpawner flipSeason");
		Assert.Equal ("TreeASnow", sprite ("TreeA(Clone)"));
		Assert.Equal (colors [1], Camera.main.backgroundColor);
		run ("send ObjectSpawner flipSeason");
		Assert.Equal ("TreeA", sprite ("TreeA(Clone)"));
		Assert.Equal (colors [0], Camera.main.backgroundColor);
	}
}
