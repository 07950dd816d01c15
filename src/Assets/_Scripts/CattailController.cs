/*
 * Sets a cattail's sprites by season, and makes it twitch and spawn a ripple when a fish touches
 * it in summer. Start picks a variant, setSeasonSprite applies it, and the trigger starts the
 * twitch coroutine.
 */
using UnityEngine;
using System.Collections;

public class CattailController : SeasonObject {
	public Sprite[] sprites;

	int type;

	public float moveTime = 0.5f;

	public float twitchAmount = 10f;

	public Transform ripplePrefab;

	void OnTriggerEnter2D (Collider2D coll){
		if ((coll.transform.tag == "Fish") && (DayController.instance.season == SeasonObject.Season.Summer)){
			StartCoroutine(createRipple(coll.transform));
		}
	}

	void Start(){
		// sprites holds two entries per variant; with integer division, 6 sprites give variants 0
		// to 2.
		type = Random.Range (0, Mathf.RoundToInt (sprites.Length / 2));
	}
		

	public override void setSeasonSprite (Season season){
		// Example: variant 2 with a season value of 1 reads index 5. A null sprite disables the
		// collider, so a bare season has no trigger.
		Sprite seasonSprite = sprites[(int)season + type * 2];
		for (int i = 0; i < affectedSprites.Length; i++) {
			affectedSprites[i].sprite = seasonSprite;
			if (affectedSprites[i].GetComponent<Collider2D>() != null){
				affectedSprites[i].GetComponent<Collider2D>().enabled = (seasonSprite != null);
			}
			if (affectedSprites[i].GetComponent<ShadowCreator>() != null){
				affectedSprites[i].GetComponent<ShadowCreator>().setShadowSprite(seasonSprite);
			}

		}

	}
	IEnumerator createRipple(Transform fish){
		Instantiate(ripplePrefab, transform.position, Quaternion.identity);

		Vector2 fishDirection = (v3To2(fish.transform.position) - v3To2(transform.position)).normalized;

		// A fish straight to the right gives direction (1,0), a tilt of twitchAmount degrees about
		// z; Slerp then eases the tilt to zero over moveTime.
		Vector3 newRotation = new Vector3 (fishDirection.y, 0f, fishDirection.x) * twitchAmount;


		float startTime = Time.time;
		while (Time.time < startTime + moveTime){
			float t = (Time.time - startTime) / moveTime;

			transform.localEulerAngles = Vector3.Slerp(newRotation, Vector3.zero, t);
			yield return null;
		}
		transform.localEulerAngles = Vector3.zero;

	}

	public static Vector2 v3To2(Vector3 v3){
		return new Vector2(v3.x, v3.y);
	}





}
