/*
 * A butterfly flies in short hops while simulating a height above the ground. The shadow and draw
 * order are computed from the ground point below it. After a random flight time, it looks for a
 * flower or bush to land on, rests, then flies again. The flap coroutine reads the flying flag
 * that fly sets, and the butterfly is shown only in summer.
 */
using UnityEngine;
using System.Collections;

public class ButterflyController : SeasonObject {
	public Transform testHeight;
	public ShadowCreator shadowCreator;
	public Sprite[] openSprite;
	public Sprite[] closeSprite;
	public Transform butterflyObject;

	public float height = 1f;
	public Vector2 heightRange = new Vector2(0.3f, 1.4f);
	public Vector2 speedRange = new Vector2(0.5f, 1.3f);
	public bool flying = true;
	public int type = -1;
	public float flyingFlapSpeed = 0.1f;
	public Vector2 stationaryFlapSpeed = new Vector2(0.5f, 3f);
	public Vector2 flightTime = new Vector2(10, 40);
	public Vector2 restTime = new Vector2(5, 20);
	// Use this for initialization
	void Start () {
		if (type == -1) {
			type = Random.Range (0, openSprite.Length);
		}
		StartCoroutine (fly ());
		StartCoroutine (flap ());
	}

	void Update () {
		shadowCreator.setShadowPosition (transform.position - new Vector3(0, height));
		butterflyObject.transform.GetComponent<Renderer>().sortingLayerName = "Objects";
		// Lower ground points draw in front, e.g. y 2 with height 0.5 gives order -15.
		butterflyObject.transform.GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt((transform.position.y - height) * -10);
	}

	IEnumerator fly () {
		float landAt = Time.time + Random.Range (flightTime.x, flightTime.y);
		bool landing = false;
		while (true) {
			float oldHeight = height;
			float newHeight = height;
			Vector3 startPosition = transform.position;
			Vector3 endPosition = startPosition;

			// Once landAt passes, every hop searches again until a target is found; until then
			// hops stay random.
			if (Time.time > landAt) {
				//find spot to land on;
				Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, 2);
				for (int i = 0; i < hits.Length; i ++) {
					if(hits[i].transform.tag == "Flower" || hits[i].transform.tag == "BerryBush" || hits[i].transform.tag == "Bush") {
						landing = true;
						endPosition = hits[i].transform.position;
						endPosition.z = transform.position.z;
						// Lands at a random x within the target collider's half-width, at a random
						// height up to its half-height.
						endPosition.x += (Random.value * 2 - 1) * hits[i].GetComponent<Collider2D>().bounds.extents.x;
						newHeight = Random.value * hits[i].GetComponent<Collider2D>().bounds.extents.y;
						break;
					}
				}
			}
			if (!landing) {
				//pick new spot
				endPosition = transform.position + Random.onUnitSphere;
				newHeight = Random.Range (heightRange.x, heightRange.y);
				endPosition.z = transform.position.z;
			}
			// Despite the name, this is the hop's duration in seconds, since t runs from 0 to 1
			// over it.
			float speed = Random.Range(speedRange.x, speedRange.y);
			float started = Time.time;
			while (started + speed > Time.time) {
				float t = (Time.time - started)/speed;
				transform.position = Vector3.Lerp(startPosition, endPosition, t);
				height = Mathf.Lerp(oldHeight, newHeight, t);
				// Atan2(dx, dy) measures the heading from the +y axis, which turns the sprite
				// toward its travel direction.
				butterflyObject.transform.eulerAngles = new Vector3(50, 0, Mathf.Atan2(endPosition.x - startPosition.x, endPosition.y - startPosition.y) * Mathf.Rad2Deg);
				yield return null;
			}
			if (landing) {
				landing = false;
				flying = false;
				yield return new WaitForSeconds(Random.Range(restTime.x, restTime.y));
				landAt = Time.time + Random.Range (flightTime.x, flightTime.y);
				flying = true;
			}
		}
	}

	IEnumerator flap () {
		bool wingsOpen = true;
		while (true) {
			// The wait comes before the sprite is set, so the old state is held during it. At
			// rest, wings turn open after a brief 0.1 s and then stay open for 0.5 to 3 s before
			// closing.
			if (!flying) {
				wingsOpen = !wingsOpen;
				if (wingsOpen) {
					yield return new WaitForSeconds(flyingFlapSpeed);
				} else {
					yield return new WaitForSeconds(Random.Range(stationaryFlapSpeed.x, stationaryFlapSpeed.y));
				}
			} else {
				wingsOpen = !wingsOpen;
				yield return new WaitForSeconds(flyingFlapSpeed);
			}
			setWingsOpen (wingsOpen);
		}
	}

	public void setWingsOpen (bool open) {
		// type is picked from openSprite's length, so closeSprite must have at least as many
		// entries.
		butterflyObject.transform.GetComponent<SpriteRenderer> ().sprite = open ? openSprite [type] : closeSprite [type];
		shadowCreator.setShadowSprite(open ? openSprite [type] : closeSprite [type]);
	}

	public override void setSeasonSprite (Season season) {
		butterflyObject.transform.GetComponent<SpriteRenderer> ().enabled = season == Season.Summer;
		shadowCreator.setActive (season == Season.Summer);
	}
}
