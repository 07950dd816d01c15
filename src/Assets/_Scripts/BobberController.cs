/*
 * Drives a fishing bobber and its hook through casting, landing, fish strikes and reeling. Until
 * landRipples finishes its dip animation, hookController circles the hook around the bobber. The
 * shared landed flag then switches the hook to sinking below the bobber and lets
 * hasBaitAndShouldFishAttack report true. fishOn opens a random window in which setHook must be
 * called, or loseFish resets the strike. reelingIn and letSlackOut move the bobber and raise or
 * lower stressOnBobber from the fish's weight, and translateBobber is the movement path that also
 * leaves wake ripples on water.
 */
using UnityEngine;
using System.Collections;



public class BobberController : MonoBehaviour {

	public Sprite aboveWater;
	public Sprite underWater;

	public Transform lineConnectPoint;
	public Transform bobberSprite;

	public float landBobTotal = 0.3f;
	public float bobSpeed = 1.5f;
	public float rippleDistance = 0.1f;

	/// <summary>
	/// Set only at the end of performLandRipples; gates wake ripples, the hook's switch from
	/// circling to sinking, and fish attacks.
	/// </summary>
	bool landed = false;

	/// <summary>
	/// Where the last wake ripple was made; before landing it tracks the bobber so the first wake
	/// is measured from the landing spot.
	/// </summary>
	Vector3 lastRipple;

	public Transform hook;
	public float hookDistance = 0.4f;
	public float hookSpinSpeed = 1f;
	public float hookSinkSpeed = 0.1f;
	public float dragBehindSpeed = 0.7f;
	public Material underWaterLineMaterial;

	public Sprite underwaterHook;
	public FishController attackingFish;
	bool fishOnHook = false;
	public bool hookSet = false;

	public PlayerController playerController;

	public bool hasBait = true;

	public float maxFightLength = 1f;
	public float loseWormChance = 0.5f;

	bool isReeling = false;
	public float reelInSpeed = 1f;
	public float stressOnBobber = 0f;
	public float weightToTension = 1f;
	public float reelingInGainBack = 0.7f;
	public float slackOutGainBack = 1.3f;

	void Start(){
		bobberSprite.GetComponent<SpriteRenderer>().sprite = aboveWater;
		StartCoroutine(hookController());
	}

	public void translateBobber(Vector3 dir, float amount){
		// The land test runs at the position before this move.
		translateBobber (dir, amount, onLand());

	}

	public void translateBobber(Vector3 dir, float amount, bool onLand){
		transform.Translate(dir * amount);
		// Example with rippleDistance 0.1: on water a wake ripple fires once the bobber is more
		// than 0.1 units from the previous one, pointed along the path taken since then.
		if ((landed) && (!onLand)){
			if (Vector3.Distance(lastRipple,transform.position) > rippleDistance){
				LakeController.instance.makeDirectionRipple(transform.position, transform.position - lastRipple);
				lastRipple = transform.position;
			}

		}else if (!landed){
			lastRipple = transform.position;
		}

		// The hook drifts opposite to the move while closer than hookDistance; the step uses
		// Time.deltaTime, not amount, so drift speed ignores how far the bobber moved.
		if (hook.localPosition.magnitude < hookDistance) {
			hook.localPosition -= dir * Time.deltaTime * dragBehindSpeed;
		}
	}
		
	public bool reelingIn(Vector3 towardsPoint){
		// Does nothing while time is slowed or paused, and reports not arrived.
		if (Time.timeScale < 1f){
			return false;
		}
		isReeling = true;
		translateBobber ((towardsPoint - transform.position).normalized, reelInSpeed * Time.deltaTime);
		if (!onLand ()) {
			// Stress rises every frame on water; with fishWeight 2, weightToTension 1 and
			// reelingInGainBack 0.7 it gains 1.4 per frame. The method returns true once the
			// bobber reaches land.
			stressOnBobber += getFishTension () * reelingInGainBack;
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// A zero-direction RaycastAll acts as a point query: any Lake-tagged collider under the bobber
	/// means water, and no such hit means land.
	/// </summary>
	public bool onLand(){

		RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, Vector2.zero);
		for (var i = 0; i < hits.Length; i++) {
			if (hits[i].collider.transform.tag == "Lake"){
				return false;
			}
		}

		return true;
	}

	public void letSlackOut(){
		if (Time.timeScale < 1f){
			return;
		}
		isReeling = false;
		// With the same numbers slack removes 2.6 per frame, so stress falls faster than reeling
		// builds it, and it is floored at zero.
		stressOnBobber -= getFishTension() * slackOutGainBack;

		if (stressOnBobber < 0f){
			stressOnBobber = 0f;
		}
	}

	/// <summary>
	/// Reads attackingFish directly, so callers need a fish assigned.
	/// </summary>
	public float getFishTension(){
		return attackingFish.fishWeight * weightToTension;
	}

	/// <summary>
	/// isReeling keeps the last call's value: reelingIn sets it and letSlackOut clears it.
	/// </summary>
	public bool canFishPull(){
		return !isReeling;
	}



	public void landRipples(){
		StartCoroutine(performLandRipples());
	}
		
	/// <summary>
	/// Example with landBobTotal 0.3 and bobSpeed 1.5: the sprite sinks 0.3 units over about 0.2 s,
	/// rises over the same time, then snaps to its start height to drop the last step's overshoot.
	/// </summary>
	IEnumerator performLandRipples(){
		LakeController.instance.makeRipple (transform.position);
		bobberSprite.GetComponent<SpriteRenderer>().sprite = underWater;
		float startHeight = bobberSprite.transform.localPosition.y;
		float bobAmount = 0f;
		while (bobAmount < landBobTotal){
			bobAmount += bobSpeed * Time.deltaTime;
			bobberSprite.transform.localPosition = new Vector3 (
				bobberSprite.transform.localPosition.x,
				startHeight - bobAmount,
				bobberSprite.transform.localPosition.z
			);
			yield return null;
		}
		while (bobAmount > 0f){
			bobAmount -= bobSpeed * Time.deltaTime;
			bobberSprite.transform.localPosition = new Vector3 (
				bobberSprite.transform.localPosition.x,
				startHeight - bobAmount,
				bobberSprite.transform.localPosition.z
			);
			yield return null;
		}


		bobberSprite.transform.localPosition = new Vector3 (
			bobberSprite.transform.localPosition.x,
			startHeight,
			bobberSprite.transform.localPosition.z
		);
		LakeController.instance.makeRipple (transform.position);
		bobberSprite.GetComponent<SpriteRenderer>().sprite = aboveWater;
		landed = true;
	}
		
	/// <summary>
	/// hookSpinSpeed is in radians per second around a circle of radius hookDistance.
	/// </summary>
	IEnumerator hookController(){
		float startAngle = UnityEngine.Random.Range (0f, Mathf.PI * 2f);
		while (!landed) {
			startAngle += hookSpinSpeed * Time.deltaTime;
			hook.localPosition = new Vector3 (Mathf.Cos (startAngle), Mathf.Sin(startAngle), 0f) * hookDistance;
			yield return null;
		}

		LakeController.instance.makeRipple (hook.transform.position);
		hook.transform.GetComponent<LineRenderer>().material = underWaterLineMaterial;
		hook.transform.GetComponent<SpriteRenderer>().sprite = underwaterHook;

		// Angle 1.5π gives (0, -hookDistance), straight below the bobber.
		Vector3 lowPoint = (new Vector3 (Mathf.Cos (Mathf.PI * 1.5f), Mathf.Sin(Mathf.PI * 1.5f), 0f) * hookDistance);
		Vector3 targetPoint = lowPoint;
		// Runs for the lifetime of the component.
		while (true){

			if ((attackingFish != null) && (fishOnHook)){
				hook.transform.position = attackingFish.mouth.transform.position;
			}else if (Vector3.Distance(hook.localPosition, targetPoint) > hookSinkSpeed * Time.deltaTime * 1.5f) {
				hook.localPosition += (targetPoint - hook.localPosition).normalized * hookSinkSpeed * Time.deltaTime;
			}
		
			yield return null;
		}

	}

	public bool hasFishOn(){
		return (attackingFish != null) && (fishOnHook);
	}

	/// <summary>
	/// Does not set attackingFish; hasFishOn and catchFish need both it and fishOnHook.
	/// </summary>
	public void fishOn(){
		LakeController.instance.makeRipple (transform.position);
		bobberSprite.GetComponent<SpriteRenderer>().sprite = underWater;
		fishOnHook = true;
		StartCoroutine (waitingForHookSet());
	}
		
	IEnumerator waitingForHookSet(){
		// Example with maxFightLength 1: the deadline falls anywhere from 0 to 1 s after the
		// strike; calling setHook before then ends the wait and keeps the fish on.
		float fightEndAt = Time.time + UnityEngine.Random.Range (0f, maxFightLength);
		while ((!hookSet) && (Time.time < fightEndAt)) {
			yield return null;
		}
		if (!hookSet) {
			loseFish ();
		}
	}

	public void setHook(){
		hookSet = true;
	}

	public bool catchFish(){
		if ((attackingFish != null) && (fishOnHook)) {


			GameObject.Destroy (attackingFish.gameObject);
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// True only with no current fish, bait still on and the bobber landed.
	/// </summary>
	public bool hasBaitAndShouldFishAttack(){
		return ((attackingFish == null) && (hasBait) && (landed));
	}

	public void loseFish(){
		Debug.Log ("Lost The Fish!");
		// Random.value lies in [0,1], so loseWormChance 0.5 removes the bait about half the time.
		if (UnityEngine.Random.value < loseWormChance) {
			hasBait = false;
		}
		stressOnBobber = 0f;
		attackingFish = null;
		hookSet = false;
		fishOnHook = false;
		LakeController.instance.makeRipple (transform.position);
		bobberSprite.GetComponent<SpriteRenderer>().sprite = aboveWater;
	}
}
