using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine.Advertisements;

//controls the day life cycle
public class DayController : MonoBehaviour, ProgressListener {

	public static DayController instance; //a reference to yourself for faster access by other scripts
	
	public PlayerController playerController; //reference to the player
	public HUDController hudController; //reference to the hud
	public Transform player; //player transform
	
	public float fadeLengthOut = 4; //how long it takes for the screen to fade out
	public float fadeLengthIn = 4; //how long it takes for the screen to fad ein
	public float nightScale = 5; //How fast should the game be progressing at night
	public float nightLength = 200; //how long will it be night
	
	public BarController hunger; //hunger bar
	public BarController fatigue; //fatigue bar
	
	public SpriteRenderer blackFade; //sprite renderer for the black fade
	public bool night = false; //bool to see if it is night
	
	public float fatigueStart = 0; //what value the fatigue was the last time a new day started
	public float fatigueLast = 0; //the last value of fatigue calculated
	
	public float hungerPerDay = 25; //how much hunger can be lost in a day
	
	public SpriteRenderer sleepSprite; //the sleeping sprite
	public GameObject zSystem; //refernce to the gameobject with all the particles systems
	public TextMesh textQuote; //reference to the quote text
	public TextMesh textAuthor; //reference to the quote author text
	
	public string[] quote; //quotes to display during day end
	public string[] quoteAuthor; //the quote authors
	
	public string startGameText1 = string.Empty; //The start game line 1 text
	public string startGameText2 = string.Empty; //The start game line 2 text
	
	public FireController fire; //reference to the fire controller
	
	public float hatModifierDifference = 0.05f; //the difference for someone who is wearing a hat

	public string deathJourneyText1 = "You did not have enough supplies"; //The first line of the death journey text
	public string deathJourneyText2 = "You starved along the way"; //The second line of the death journey line

	public string deathQuote; //the quote that will be shown when a character dies
	public string deathAuthor; //the author of the death quote
	public bool dead = false; //bool to remember if a character has died

	public string passedJourneyText1 = "After a long trek, you've found a camp to rest"; //first line of text to display after the character passes the journey
	public string passedJourneyText2 = string.Empty; //the second line of text

	public bool showAdvertisments = true;
	
	public enum ADTYPE {
		Video, 	//next advert to show will be a video
		Inter   //next advert show will be a interstitial
	}
	public ADTYPE adShowedLast = ADTYPE.Inter; //the type of advert that has shown last
	
	public Transform endDayClickText; //reference to the transform of the end day text
	
	private List<ProgressListener> progressListeners = new List<ProgressListener>(); //list of progress listeners
	
	//Unity Ads custom variables
	public string iOSGameId = ""; //the id of the game on iOS from unity.com
	public string androidGameId = ""; //the id of the game on android from unity.com
	public bool testMode = false; //if in test mode unity will not show any ads
	public MainMenuController mainMenuController; //reference to the main menu controller
	
	public Transform viewControls; //reference to the viewcontrols sprite
	
	public Transform objectSpawner; //reference to the transform of the object spawner

	public int dayNumber = 0; //the current day the player is on
	public SeasonObject.Season season = SeasonObject.Season.Summer;  //the current season

	public bool passedJourney = false; //bool to make sure the level completed

	private static string androidInterId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	private static string iOSInterId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

	//Setup this script for use
	void Start () {
		AdMob.init("YOUR_ADMOB_PUBLISHER_ID", "YOUR_ADMOB_PUBLISHER_ID");
		AdMob.requestInterstital(androidInterId, iOSInterId);
		instance = this; //set the instance of the game controller
		blackFade.color = new Color(1,1,1,0); //set the screen back to being clear
		fatigueStart = fatigue.value; //set the initial starting value of fatigue
		fatigueLast = getDayProgress(); //set the last progression of the day
		progressListeners.Add(this); //add this to the list of progress listeners
		sleepSprite.enabled = false;
		zSystem.SetActive (false);
		textQuote.gameObject.SetActive (false);
		textAuthor.gameObject.SetActive (false);
		endDayClickText.gameObject.SetActive (false);
		//setup the Monetization variables
		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
#if UNITY_IOS
			Advertisement.Initialize(iOSGameId, testMode);
#else
			Advertisement.Initialize(androidGameId, testMode);
#endif
		} else {
			Debug.Log ("Platform not supported");
		}
		StartCoroutine(blackScreenStart ());
	}
	
	IEnumerator blackScreenStart() {

		night = true;

		blackFade.color = new Color(1,1,1,1);

		textQuote.gameObject.SetActive (true);
		textAuthor.gameObject.SetActive (true);
		endDayClickText.gameObject.SetActive (true);

		Debug.Log ("Set Start Day Text");

		if (passedJourney) {
			textQuote.text = passedJourneyText1;
			textAuthor.text = passedJourneyText2;
		} else {
			textQuote.text = startGameText1;
			textAuthor.text = startGameText2;
		}
		string endDayText = endDayClickText.GetComponent<TextMesh> ().text;
		int dots = 1;
		while (objectSpawner.transform.GetComponent<ObjectSpawner>().loading && fatigue.value >= 0) {
			dots++;
			if(dots > 3) {
				dots = 1;
			}
			string loading = "Loading";
			for(int loop = 0; loop < dots; loop++) {
				loading += ".";
			}
			endDayClickText.GetComponent<TextMesh> ().text = loading;
			yield return new WaitForSeconds(0.75f);
		}
		if(fatigue.value < 0) {

			viewControls.gameObject.SetActive(false);
			textQuote.text = deathJourneyText1;
			textAuthor.text = deathJourneyText2;
			while(!InputController.instance.displayInput.main.onUp) {
				yield return null;
			}
			SoundController.instance.makeClickSound();
			deleteGame();
			StartCoroutine (loadLevel("MainMenu"));
			while(true) {
				yield return null;
			}
		}


		endDayClickText.GetComponent<TextMesh> ().text = endDayText;

		while(!InputController.instance.displayInput.main.onUp) {
			yield return null;
		}
		SoundController.instance.makeClickSound();
		blackFade.color = new Color(1,1,1,0);
		textQuote.gameObject.SetActive (false);
		textAuthor.gameObject.SetActive (false);
		endDayClickText.gameObject.SetActive (false);
		hudController.stopPerformingAction ();
		if (InputController.instance.getButton ("ViewControls").onUp) {
			mainMenuController.openMenu();
			mainMenuController.openTutorial(true);
		}
		viewControls.gameObject.SetActive(false);
		night = false; //we are no longer in the night
	}
	
	//Can the player afford to eat the passed in amount
	public bool canEat(float amount) {
		if (hunger.value + amount > hunger.maxValue) {
			ThoughtController.instance.showMessage ("I'm Not Hungry Enough");
			return false;
		}
		return true;
	}
	
	//Can the player do the passed in action
	public bool canDo(float amount) {
		if(fatigue.value - amount < 0) {
			return false; //they can't do it
		}
		return true;
	}
	
	//Can the player eat the passed in amount
	public void modifyHunger(float amount) {
		if (hunger.value < 0) {
			hunger.value = 0;
		}
		hunger.value += amount;
	}
	
	//Can the player do the passed in action
	public void modifyFatigue(float amount) {
		fatigue.value += amount * getFatigueModifer ();
		processFatigue ();
	}

	//returns the fatigue modifier based off if they are wearing a hat or not
	public float getFatigueModifer() {
		float fatigueModifier = 1;
		if(playerController.isWearingHat()) {
			fatigueModifier -= hatModifierDifference;
		}
		return fatigueModifier;
	}
	
	//checks to see if the day is over
	public void processFatigue() {
		//find the change
		float change = fatigueLast - getDayProgress();
		fatigueLast = getDayProgress();
		//update the fire
		setDayProgress (change);
		//check to see if the player is out of energy
		if(fatigue.value <= 0 && !night) {
			Debug.Log ("Day Over");
			//check to see if the player will be dead
			if(hunger.value < hunger.barValue) {
				//if dead, start death sequence
				Debug.Log ("You Are Dead!");
				if(!dead) {
					StartCoroutine(deathScreen());
				}
			} else {
				//the player survived, continue to night
				StartCoroutine (dayOver ());
			}
		}
	}
	
	//Method to update the day progress. This will notify all the listeners
	public void setDayProgress(float change) {
		for(int loop = 0; loop < progressListeners.Count; loop++) {
			if(progressListeners[loop] == null) {
				progressListeners.RemoveAt(loop);
				loop--;
			} else {
				progressListeners[loop].onDayProgress(change);
			}
		}
	}
	
	//Method to add a ProgressListener
	public void addProgressListener(ProgressListener listener) {
		progressListeners.Add(listener);
	}
	
	//method to get the day progress
	public float getDayProgress() {
		return fatigue.value / fatigueStart;
	}
	
	//Method called when the day is complete
	public void onDayProgress(float amount) {
		hunger.value -= amount * hungerPerDay;
	}
	
	//Player can go to bed early
	public void goToBedEarly() {
		StartCoroutine (dayOver ());
	}
	
	//starts up the night cycle
	private IEnumerator dayOver() {

		GoogleAnalytics.logScreen ("Day Over");
		night = true; //we are no longer in the day
		dayNumber++;

		//wait until the hud has stopped performing the action
		while (hudController.performingAction) {
			yield return null;
		}

		
		playerController.canControl = false; //remove the control of the player
		if (hudController.open) { //if the inventory is open
			hudController.closeInventory (); //remove it
		}
		
		playerController.GetComponent<Rigidbody2D>().velocity = Vector2.zero; //remove any velocity the player has
		
		float fadeStart = Time.time; //get the time
		while (Time.time < fadeStart + fadeLengthOut) { //while the screen hasn't fully faded
			blackFade.color = new Color(1,1,1,1 - ((fadeStart + fadeLengthOut - Time.time) / fadeLengthOut)); //update the screen
			yield return null; //go to the next frame
		}
		
		player.transform.position = new Vector3 (0, 0, 0); //put the player back in the bed
		int totalDistance = Mathf.RoundToInt (playerController.totalDailyDistance);
		playerController.totalDailyDistance = 0;

		sleepSprite.enabled = true; //enable the sleeping sprite
		zSystem.SetActive (true); //activate the particles

		textQuote.gameObject.SetActive (true);
		textAuthor.gameObject.SetActive (true);
		endDayClickText.gameObject.SetActive (true);
		string endDayText = endDayClickText.GetComponent<TextMesh>().text;
		
		endDayClickText.GetComponent<TextMesh> ().text = "Saving";
		int randomQuote = Random.Range (0, quote.Length); //get a random quote
		textQuote.text = quote [randomQuote]; //update the quote
		textAuthor.text = quoteAuthor [randomQuote]; //update the quote author

		Time.timeScale = nightScale; //fast forward time
		
		float nightOver = Time.time + nightLength; //set when the night is over

		bool adPlayed = IAPController.instance.hasMapPack ();
		if(!AdMob.isInterstitalReady()) {
			AdMob.requestInterstital(androidInterId, iOSInterId);
		}

		while (Time.time < nightOver) { //while the night has not finished
			if (!adPlayed) {
				if (adShowedLast == ADTYPE.Inter) {

					if(Advertisement.isReady("defaultVideoAndPictureZone")) {
						yield return null;
						Advertisement.Show("defaultVideoAndPictureZone", new ShowOptions
						                   {
							pause = false,
							resultCallback = result =>
							{
								Debug.Log(result.ToString());
								switch (result)
								{
								case ShowResult.Failed:
                                    Debug.Log("Failed");
									break;
									
								case ShowResult.Finished:
                                    Debug.Log("Finished");
									break;
									
								case ShowResult.Skipped:
                                    Debug.Log("Skipped");
									break;
								}
							}
						});
						Time.timeScale = nightScale; //fast forward time

						adPlayed = true;
					}
				} else if (AdMob.isInterstitalReady()) {
					AdMob.displayInterstital();
					adPlayed = true;
				}
			}
			yield return null; //go to the next frame
		}

		Time.timeScale = 1;
		
		yield return null; // go to the next frame
		if(!adPlayed && AdMob.isInterstitalReady()) {
			AdMob.displayInterstital(); //bring up the Monetization advert
			adPlayed = true;
		} else {
			AdMob.requestInterstital(androidInterId, iOSInterId);
		}
		if (adShowedLast == ADTYPE.Inter) {
			adShowedLast = ADTYPE.Video;
		} else {
			adShowedLast = ADTYPE.Inter;
		}
		fatigueStart = fatigue.value; //update the value the fatigue starts from
		float fatigueTo = fatigue.value; //update the value that the fatigue will end on
		bool hadFire = fire.onFire;

		if(hadFire) { //if the fire is on
			fatigueTo += fatigue.barValue * 3; //add 3 bar values of energy
		}
		if(hunger.value > hunger.maxValue * 0.66f) { //if the player has eaten enough
			fatigueTo += fatigue.barValue * 3; //add 3 bar values of energy
		} else if(hunger.value > hunger.maxValue * 0.33f) { //if the player slightly had eaten enough
			fatigueTo += fatigue.barValue * 2; //add 2 bar values of energy
		} else if(hunger.value > 0) { //if the player just a little bit have eaten something
			fatigueTo += fatigue.barValue * 1; //add 1 bar values of energy
		}
		if(hudController.hasItem(InventoryItem.Item.Blanket)) { //if the have a blanket
			fatigueTo += fatigue.barValue; //add 1 bar value of energy
		}
		if (fatigueTo > fatigue.maxValue) { //if the player gets more than the max value
			fatigueTo = fatigue.maxValue; //put it down to the maximum
		}
		fire.onDayProgress (1); //update the fire progress

		endDayClickText.GetComponent<TextMesh> ().text = endDayText;
		//check to see if they changed seasons (every 5 days)
		if (dayNumber % 5 == 3) {
			if(season == SeasonObject.Season.Summer) { //winter is coming
				ThoughtController.instance.showMessage("It's getting chilly, winter is coming soon.", ThoughtController.DisplayLength.Long);
			} else {
				ThoughtController.instance.showMessage("It's getting warmer, summer is coming soon.", ThoughtController.DisplayLength.Long);
			}
		}
		if (dayNumber % 5 == 4) {
			//change the season
			season = season == SeasonObject.Season.Summer ? SeasonObject.Season.Winter : SeasonObject.Season.Summer;
		}
		objectSpawner.GetComponent<ObjectSpawner>().changeSeason(season);

		//Save the game
		saveGame (fatigueTo);

		
		while(!InputController.instance.displayInput.main.onUp) {
			yield return null;
		}
		SoundController.instance.makeClickSound();
		
		sleepSprite.enabled = false; //disable the sleeping sprite
		zSystem.SetActive (false); //deactivate the particles

		textQuote.gameObject.SetActive (false);
		textAuthor.gameObject.SetActive (false);
		endDayClickText.gameObject.SetActive (false);

		fadeStart = Time.time; //get the time
		
		if(!hadFire) {
			ThoughtController.instance.showMessage("A Fire Would Be Nice To Stay Warm");
		}
		
		while (Time.time < fadeStart + fadeLengthIn) { //while the screen hasn't fully loaded
			blackFade.color = new Color(1,1,1,(fadeStart + fadeLengthIn - Time.time) / fadeLengthIn); //update the screen
			//update the fatigue
			float progress = 1 - (fadeStart + fadeLengthIn - Time.time) / fadeLengthIn;
			fatigue.value = fatigueStart + ((fatigueTo - fatigueStart) * progress);
			yield return null; //go to the next frame
		}
		fatigue.value = fatigueTo; //update the fatigue
		fatigueStart = fatigue.value; //update the value the fatigue starts from
		fatigueLast = getDayProgress (); //update the value the fatigue ends on
		
		playerController.canControl = true; //allow the player to have control back
		hudController.stopPerformingAction (); //stop the player performing any actions
		night = false; //we are no longer in the night
	}

	//This method will play the death sequence
	private IEnumerator deathScreen() {

		night = true; //we are no longer in the day
		dead = true; //the character is now dead
		
		hudController.stopPerformingAction (); //stop the player performing any actions
		playerController.canControl = false; //remove the control of the player
		if (hudController.open) { //if the inventory is open
			hudController.closeInventory (); //remove it
		}
		
		playerController.GetComponent<Rigidbody2D>().velocity = Vector2.zero; //remove any velocity the player has
		
		float fadeStart = Time.time; //get the time
		while (Time.time < fadeStart + fadeLengthOut) { //while the screen hasn't fully faded
			blackFade.color = new Color(1,1,1,1 - ((fadeStart + fadeLengthOut - Time.time) / fadeLengthOut)); //update the screen
			yield return null; //go to the next frame
		}
		
		sleepSprite.enabled = true;
		textQuote.gameObject.SetActive (true);
		textAuthor.gameObject.SetActive (true);
		
		//Give the death message
		textQuote.text = deathQuote;
		textAuthor.text = deathAuthor;
		
		while(!InputController.instance.displayInput.main.onUp) {
			yield return null;
		}
		SoundController.instance.makeClickSound();
		StartCoroutine (loadLevel("MainMenu"));
	}

	//method to delete a game save
	public void deleteGame(){
		string destination = Application.persistentDataPath + SaveContainer.CONTINUE_GAME_FILE;
		File.Delete(destination);
	}
	
	//method to save the game
	public void saveGame(float fatigue) {	
		
		Debug.Log ("Save");
		SaveContainer save = getSaveContainer (fatigue);

		PlayerPrefs.SetInt ("Load", 1);

		string destination = Application.persistentDataPath + SaveContainer.CONTINUE_GAME_FILE;
		XmlSerializer serializer = new XmlSerializer(typeof(SaveContainer));
		using (FileStream stream = new FileStream(destination, FileMode.Create)) {
			serializer.Serialize (stream, save);
		}
	}

	public SaveContainer getSaveContainer(float fatigue) {
		
		SaveContainer save = null;

		if (PlayerPrefs.GetInt ("Load") != 0) { //if we are trying to load a game
			save = ObjectSpawner.loadSaveContainer (); //load the game
		}
		if (save == null) {
			save = new SaveContainer (); //make a new save game
		}
		
		save.fatigue = fatigue;
		save.hunger = hunger.value;
		save.dayNumber = dayNumber;
		save.winter = season == SeasonObject.Season.Winter;
		save.campOn = Application.loadedLevelName.Equals ("Woodland")?0:Application.loadedLevelName.Equals ("WoodlandLake")?1:0;
		
		SaveCamp saveCamp = new SaveCamp();
		saveCamp.name = Application.loadedLevelName;
		saveCamp.fire = fire.totalLogs;
		saveCamp.onFire = fire.onFire;
		saveCamp.onEmbers = fire.onEmbers;
		
		
		save.inventoryItems.Clear();
		for (int loop = 0; loop < hudController.items.Length; loop++) {
			save.inventoryItems.Add(new SaveInventoryItem((int)hudController.items[loop].item, hudController.items[loop].total));
		}
		
		GameObject[] droppedItems = GameObject.FindGameObjectsWithTag ("DroppedItem");
		for (int loop = 0; loop < droppedItems.Length; loop++) {
			if(droppedItems[loop].transform.GetComponent<InventoryItemIndex> ().startIndex == -1) {
				saveCamp.droppedItems.Add(new SaveDroppedItem((int)droppedItems[loop].transform.GetComponent<InventoryItemIndex> ().item.item, 
				                                              droppedItems[loop].transform.GetComponent<InventoryItemIndex> ().item.total, 
				                                              droppedItems[loop].transform.position.x, droppedItems[loop].transform.position.y, droppedItems[loop].transform.position.z));
			}
		}
		
		for (int loop = 0; loop < objectSpawner.GetComponent<ObjectSpawner>().grid.Count; loop++) {
			saveCamp.gridItems.Add(new SaveGridItem(objectSpawner.GetComponent<ObjectSpawner>().grid[loop].x, objectSpawner.GetComponent<ObjectSpawner>().grid[loop].y));
		}
		
		for (int loop = 0; loop < objectSpawner.childCount; loop++) {
			string objectName = objectSpawner.GetChild(loop).name.Substring(0, objectSpawner.GetChild(loop).name.Length - 7);
			switch (objectName) {
				case "TreeA":
				case "TreeASnow":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.TreeA, (objectSpawner.GetChild(loop).tag == "Tree").ToString(), objectSpawner.GetChild(loop).transform.position));
				break;
				case "TreeB":
				case "TreeBSnow":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.TreeB, (objectSpawner.GetChild(loop).tag == "Tree").ToString(), objectSpawner.GetChild(loop).transform.position));
				break;
				case "TreeC":
				case "TreeCSnow":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.TreeC, (objectSpawner.GetChild(loop).tag == "Tree").ToString(), objectSpawner.GetChild(loop).transform.position));
				break;
				case "TreeD":
				case "TreeDSnow":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.TreeD, (objectSpawner.GetChild(loop).tag == "Tree").ToString(), objectSpawner.GetChild(loop).transform.position));
				break;
				case "BerryBush":
				case "BerryBushSnow":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.BerryBush, (objectSpawner.GetChild(loop).tag == "BerryBush").ToString(), objectSpawner.GetChild(loop).transform.position));
				break;
				case "BunnyHole":
				case "BunnyHoleSnow":
				int total = objectSpawner.GetChild(loop).transform.GetComponent<BunnyHoleController>().totalBunniesInHole + 
				objectSpawner.GetChild(loop).transform.childCount;
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.BunnyHole, string.Empty + total, 
				                                    objectSpawner.GetChild(loop).transform.position));
				break;
				case "GrassClump":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.GrassClump, string.Empty, objectSpawner.GetChild(loop).transform.position));
				break;
				case "FallenTree":
				case "SnowFallenTree":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.FallenTree, string.Empty, objectSpawner.GetChild(loop).transform.position));
				break;
				case "BigRock":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.BigRock, string.Empty, objectSpawner.GetChild(loop).transform.position));
				break;
				case "Butterfly":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Butterfly, string.Empty + objectSpawner.GetChild(loop).transform.GetComponent<ButterflyController>().type, objectSpawner.GetChild(loop).transform.position));
				break;
				case "Fox":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Fox, string.Empty, objectSpawner.GetChild(loop).transform.position));
				break;
				case "Squirrel":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Squirrel, string.Empty, objectSpawner.GetChild(loop).transform.position));
				break;
				case "Rock1":
				case "Rock1Snow":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Rock, "1", objectSpawner.GetChild(loop).transform.position));
				break;
				case "Rock2":
				case "Rock2Snow":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Rock, "2", objectSpawner.GetChild(loop).transform.position));
				break;
				case "Rock3":
				case "Rock3Snow":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Rock, "3", objectSpawner.GetChild(loop).transform.position));
				break;
				case "Flower1":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Flower, "1", objectSpawner.GetChild(loop).transform.position));
				break;
				case "Flower2":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Flower, "2", objectSpawner.GetChild(loop).transform.position));
				break;
				case "Flower3":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Flower, "3", objectSpawner.GetChild(loop).transform.position));
				break;
				case "Flower4":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Flower, "4", objectSpawner.GetChild(loop).transform.position));
				break;
				case "Flower5":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Flower, "5", objectSpawner.GetChild(loop).transform.position));
				break;
				case "Flower6":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Flower, "6", objectSpawner.GetChild(loop).transform.position));
				break;
				case "Trap":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Trap, string.Empty + objectSpawner.GetChild(loop).transform.GetComponent<TrapController>().getState(), objectSpawner.GetChild(loop).transform.position));
				break;
				case "Fireweed":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Fireweed, string.Empty + objectSpawner.GetChild(loop).transform.GetComponent<FireweedController>().getState(), objectSpawner.GetChild(loop).transform.position));
				break;
				case "Snare":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.Snare, string.Empty + objectSpawner.GetChild(loop).transform.GetComponent<SnareController>().getState(), objectSpawner.GetChild(loop).transform.position));
				break;
				case "FlintRock":
				saveCamp.objects.Add(new SaveObject((int)SaveObject.Object.FlintRock, string.Empty, objectSpawner.GetChild(loop).transform.position));
				break;
			}
		}
		save.addSaveCamp (saveCamp);
		return save;
	}
	
	//coroutine to load in the welcome scene 
	private IEnumerator loadLevel(string levelName) {
		AsyncOperation level = Application.LoadLevelAsync(levelName);
		
		yield return level;
		
		Debug.Log ("Loading complete");
	}
}
