using UnityEngine;

//This class controls the fire system
public class FireController : MonoBehaviour, ProgressListener {
	
	public bool onFire = false; //is the fire on
	public bool onEmbers = false; //is there only embers
	public ParticleSystem[] emitters; //reference to the fire emitters
	public SpriteRenderer[] logs; //reference to the logs
	public Sprite noEmbersSprite; //the sprite for no embers
	public Sprite embersSprite; //the sprite for with embers
	
	public int maxLogs = 3; //maximum amount of logs the fire can have
	public float totalLogs; //the current amount of logs on the fire
	public float logsPerDay = 3; //how many logs are used per day
	
	/// <summary>
	/// totalLogs may drop below zero down to this value; the range between zero and it is the time
	/// embers keep glowing.
	/// </summary>
	public float emberValue = -2; //how long the embers last in the fire
	
	//Initialise the object
	void Start () {
		modifyFire (onFire);
		for (int loop = 0; loop < emitters.Length; loop++) { //loop though all the emitters
			emitters [loop].gameObject.SetActive (onFire); //set their onFire state
		}
		DayController.instance.addProgressListener (this); //add this to the day controller events
	}
	
	//Called eveyr frame
	void Update () {
		for (int loop = 0; loop < logs.Length; loop++) { // loop through all the logs
			// Any fraction lights the next log, so 1.5 logs shows two sprites.
			logs [loop].enabled = totalLogs > loop; //decide if we should be showing the log or not
		}
		for (int loop = 0; loop < emitters.Length; loop++) { //loop through all the emitters
			emitters [loop].gameObject.SetActive (onFire); //decide if we should be setting their fire
		}
		GetComponent<SpriteRenderer> ().sprite = onEmbers ? embersSprite : noEmbersSprite; //set the sprite to indicate embers
	}
	
	//method to set the fire
	public bool startFire() {
		if (canStartFire()) {
			modifyFire (true);
			return true;
		}
		return false;
	}
	
	//Determines if the fire can be set: it is not on, there are no embers and there are enough logs
	public bool canStartFire() {
		return !onFire && !onEmbers && totalLogs > 0;
	}
	
	//method to add a log
	public bool addLog(float logs) {
		// Negative values only measure ember time, so new logs count from zero.
		if (totalLogs < 0) {
			totalLogs = 0;
		}
		if (totalLogs + logs <= maxLogs) { //if there is enough room
			totalLogs += logs; //add a log
			if (onEmbers) { //if there are embers there
				onFire = true; //turn the fire on
			}
			return true;
		}
		return false; //otherwise return false
	}
	
	//method to process the day progress
	public void onDayProgress(float amount) {
		if(totalLogs > emberValue) {
			// With logs left but no fire nothing drains; at zero or below the embers keep draining
			// even unlit.
			if (totalLogs <= 0 || onFire) { //if there are no logs OR the fire is on
				totalLogs -= (amount * logsPerDay); //drain the amount needed to be drained
			}
			// With logsPerDay 3 over a full night (amount 1), one log becomes -2, then fire and
			// embers both go out.
			if (totalLogs < emberValue) {
				totalLogs = emberValue;
			}
			if (onFire) { //if the fire is on
				onFire = totalLogs > 0; //see if we need to turn the fire off
			}
			if (onEmbers) { //if there are still embers
				onEmbers = totalLogs > emberValue;
			}
		}
		modifyFire (onFire); //update the fire
	}
	
	//method to update the fire sounds
	public void modifyFire(bool onFire) {
		this.onFire = onFire; //update the fire
		if (onFire) {
			// Lighting always leaves embers, so canStartFire stays false until they drain, while
			// addLog relights.
			onEmbers = true;
		}
		transform.GetComponent<AudioSource> ().mute = !onFire; //mute the fire sound
		//Set the sorting order of the object so it looks better on the screen
		int sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
		this.GetComponent<Renderer>().sortingLayerName = "GroundObjects";
		this.GetComponent<Renderer>().sortingOrder = sortingOrder;
		for(int loop = 0; loop < emitters.Length; loop++) {
			emitters[loop].GetComponent<Renderer>().sortingLayerName = "GroundObjects";
			emitters[loop].GetComponent<Renderer>().sortingOrder = sortingOrder + 2;
		}
		for (int lLoop = 0; lLoop < logs.Length; lLoop++) {
			logs[lLoop].sortingLayerName = "GroundObjects";
			logs[lLoop].sortingOrder = sortingOrder + lLoop + 1;
		}
	}
	
	//Determines if the fire has room for the logs passed in
	public bool hasRoomForLogs(float totalLogs) {
		return maxLogs - this.totalLogs >= totalLogs;
	}
}
