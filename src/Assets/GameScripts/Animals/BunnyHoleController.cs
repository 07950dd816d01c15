/*
 * Counts the bunnies that belong to one hole. totalBunniesInHole counts those currently inside it,
 * and bunnies counts those still alive, whether inside or out. spawnBunny releases one and
 * captureBunny takes one back. removeBunny is called when one dies or is caught, and at zero the
 * hole shows its unused sprite. The bunnyEscape coroutine keeps releasing bunnies at random
 * intervals.
 */
using UnityEngine;
using System.Collections;

public class BunnyHoleController : SeasonObject {
	public int maxBunnies = 2;
	public Transform bunnyPrefab;
	public Vector2 bunnyExitTime = new Vector2 (5, 60);
	public int totalBunniesInHole;
	public int bunnies;
	public Sprite[] unusedSprite;
	public Sprite[] usedSprite;
	public bool newHole = true;

	void Start () {
		if (newHole) {
			 // Random.Range with ints excludes the maximum, so this yields 1 to maxBunnies, e.g. 1
			 // or 2.
			 totalBunniesInHole = Random.Range (1, maxBunnies + 1);
			 bunnies = totalBunniesInHole;
		} else {
			bunnies = totalBunniesInHole;
		}
		StartCoroutine (bunnyEscape ());
		if (Random.value > 0.5f) {
			spawnBunny ();
		}
	}

	public void removeBunny() {
		bunnies--;
		if (bunnies == 0) {
			transform.GetComponent<SpriteRenderer>().sprite = unusedSprite[(int)DayController.instance.season];
		}
	}

	IEnumerator bunnyEscape () {
		while (true) {
			// Idles while the hole is empty; a bunny returning through captureBunny lets spawning
			// resume.
			while(totalBunniesInHole <= 0) {
				yield return null;
			}
			// The x and y of bunnyExitTime are the minimum and maximum wait in seconds.
			yield return new WaitForSeconds(Random.Range(bunnyExitTime.x, bunnyExitTime.y));
			spawnBunny();
			yield return null;
		}
	}

	public void spawnBunny () {
		if (totalBunniesInHole > 0) {
			Transform newBunny = Instantiate (bunnyPrefab, transform.position, Quaternion.identity) as Transform;
			newBunny.transform.GetComponent<BunnyController>().myBunnyHole = transform;
			newBunny.parent = transform;
			totalBunniesInHole--;
		}
	}

	public void captureBunny () {
		totalBunniesInHole++;
	}

	public override void setSeasonSprite (Season season) {
		if (bunnies == 0) {
			transform.GetComponent<SpriteRenderer>().sprite = unusedSprite[(int)season];
		} else {
			transform.GetComponent<SpriteRenderer>().sprite = usedSprite[(int)season];
		}
	}
}
