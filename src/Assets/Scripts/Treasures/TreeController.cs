/*
 * A tree that can be cut down into a stump. changeToStump swaps the tag, sprite and shadow,
 * optionally rolls logs, sticks and a feather, starts one createItem coroutine per item and
 * removes any LimbController. setSeasonSprite keeps the stump sprite once the tree is cut and
 * otherwise shows that season's tree sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TreeController : BasicSeasonObject {

	public Vector2 cutTimeRange = new Vector2(1, 2);	
	public Vector2 logsOnCutDown = new Vector2(0, 2);
	public Vector2 sticksOnCutDown = new Vector2(0, 2);
	public float gravityAccel = 1;
	public float startSpeed = 0.4f;
	public float offsetFall = 1.5f;
	public float fatigue = 4;
	public float percentFeatherDrop = 0.1f;

	public Sprite stumpSprite;
	public Transform blankInventoryItem;
	public Sprite logSprite;
	public Sprite stickSprite;
	public Sprite[] treeSprite;

	public float getCutTime() {
		return Random.Range(cutTimeRange.x, cutTimeRange.y);
	}

	public void changeToStump()
	{
	    changeToStump(true);
	}

	public void changeToStump(bool dropItems) {
		transform.tag = "TreeStump";			
		transform.GetComponent<SpriteRenderer>().sprite = stumpSprite;
		transform.GetComponent<ShadowCreator>().setShadowSprite(stumpSprite);

		if(dropItems) {
			// The +1 makes the upper bound inclusive: (0, 2) gives 0, 1 or 2 items.
			int numLogs = Random.Range(Mathf.RoundToInt(logsOnCutDown.x), Mathf.RoundToInt(logsOnCutDown.y) + 1);
			int numSticks = Random.Range(Mathf.RoundToInt(sticksOnCutDown.x), Mathf.RoundToInt(sticksOnCutDown.y) + 1);

			for(int i = 0; i < numLogs; i++) {
				StartCoroutine(createItem(new InventoryItem(InventoryItem.Item.Log, 1)));
			}

			for(int i = 0; i < numSticks; i++) {
				StartCoroutine(createItem(new InventoryItem(InventoryItem.Item.Stick, 1)));
			}

			float feather = Random.value;
			Debug.Log("drop feather: " + feather);
			if(feather < percentFeatherDrop)
			{
				Debug.Log("Droping");
				StartCoroutine(createItem(new InventoryItem(InventoryItem.Item.Feather, 1)));
			}
		}

		if( GetComponent<LimbController>() != null ) {
			Destroy(GetComponent<LimbController>());
		}
	}

	IEnumerator createItem(InventoryItem item) {
		Vector3 endPosition = transform.position;

		// x and y come from two separate circle samples, so the landing offset lies within a
		// square of half-width offsetFall.
		endPosition.x += Random.insideUnitCircle.x * offsetFall;
		endPosition.y += Random.insideUnitCircle.y * offsetFall;
		// The item starts between the landing y and one collider height above it.
		float startHeight = endPosition.y + Random.value * GetComponent<Collider2D>().bounds.extents.y * 2;



		Transform newLog = GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (item, new Vector3 (endPosition.x, startHeight, endPosition.z));
		newLog.transform.GetComponent<Collider2D> ().enabled = false;

		// Speed starts upward and drops by gravityAccel each second; with 0.4 and 1, the item
		// rises for 0.4 s before falling.
		float speed = startSpeed;

		while (newLog.transform.position.y > endPosition.y) {
			newLog.transform.Translate (new Vector3 (0, speed * Time.deltaTime, 0));
			speed -= gravityAccel * Time.deltaTime;
			yield return null;
		}

		// Snaps to the exact landing point because the last frame usually ends below it, then
		// re-enables the collider that was off during the fall.
		newLog.transform.position = endPosition;
		newLog.transform.GetComponent<Collider2D> ().enabled = true;
	}


	public override void setSeasonSprite(Season season) {
		Sprite newSprite;

		if (transform.tag.Equals ("TreeStump")) {
			newSprite = stumpSprite;				
		} else {
			// Indexes treeSprite by the Season enum's integer value, so the array needs one sprite
			// per season in enum order.
			newSprite = treeSprite [(int)season];
		}

		transform.GetComponent<SpriteRenderer> ().sprite = newSprite;
		transform.GetComponent<ShadowCreator> ().setShadowSprite (newSprite);
	}
}
