/*
 * A bunny runs a single endless coroutine, started in Start, that cycles through optional return
 * to its hole, a wander to a point, and a pause. During every stage it checks each frame for the
 * player and for a set trap, and either one cuts the stage short. A nearby trap draws the bunny in
 * to trigger it, and a near player makes it flee. Reaching the hole or being caught destroys the
 * bunny, which also ends the coroutine.
 */
using UnityEngine;
using System.Collections;

public class BunnyController : MonoBehaviour {
	public Transform myBunnyHole;
	public Transform player;
	public float bunnyIdleSpeed = 1.5f;
	public float bunnyRunSpeed = 3.5f;
	public float bunnyRange = 6f;
	public float bunnyWaitTime = 5;
	public float playerShyDistance = 2;
	public float trapCuriousDistance = 0.3f;
	public float chanceToGoToHole = 0.1f;
	public float buffer = 0.05f;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (movement ());
	}
	
	IEnumerator movement () {
		while (true) {
			bool playerNear = false;
			Transform trapNear = null;
			// With the default 0.1, about one cycle in ten heads home before wandering.
			bool goToHole = Random.value < chanceToGoToHole;
			Vector2 targetPoint = AnimalController.getTargetPoint(myBunnyHole, transform, bunnyRange);
			// Arrival does not end this loop by itself; getInMyBunnyHole destroys the object,
			// which stops the coroutine.
			while (goToHole && !playerNear && trapNear == null) {
				GetComponent<Rigidbody2D> ().velocity = (v3To2(myBunnyHole.transform.position) - v3To2(transform.position)).normalized * bunnyIdleSpeed;
				if (Vector2.Distance (myBunnyHole.transform.position, transform.position) < buffer) {
					getInMyBunnyHole();
				}
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
			while (Vector2.Distance(targetPoint, transform.position) > buffer && !playerNear && trapNear == null) {
				GetComponent<Rigidbody2D> ().velocity = (targetPoint - v3To2(transform.position)).normalized * bunnyIdleSpeed;
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			// Pause length is random between 1 and bunnyWaitTime seconds, e.g. 1 to 5 by default.
			float pauseTime = Time.time + Random.Range(1f, bunnyWaitTime);
			while (pauseTime > Time.time  && !playerNear && trapNear == null) {
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
			if (!playerNear && trapNear != null) {
				//move towards trap
				while (Vector2.Distance(trapNear.transform.position, transform.position) > buffer + trapNear.GetComponent<Collider2D>().bounds.extents.x && !playerNear) {
					GetComponent<Rigidbody2D> ().velocity = (v3To2(trapNear.transform.position) - v3To2(transform.position)).normalized * bunnyIdleSpeed;
					playerNear = isPlayerNear();
					yield return null;
				}
				yield return new WaitForSeconds(0.2f);
				// A true result means the trap caught a bunny, so this one is removed from its
				// hole's count and destroyed.
				if(trapNear.GetComponent<TrapController>().triggerTrap(TrapController.TrapContents.Bunny)) {
					caughtBunny();
				}
			}
			// Fleeing starts under playerShyDistance but only ends beyond three times that, e.g.
			// under 2 to start and past 6 to stop.
			while (playerNear) {
				//run away from player
				Vector2 dirToHole = (v3To2(myBunnyHole.transform.position) - v3To2(transform.position)).normalized;
				Vector2 dirToPlayer = (v3To2(player.transform.position) - v3To2(transform.position)).normalized;
				// Angle in radians between the hole and player directions, from their dot product.
				// Under 0.4 rad (about 23 degrees), the player lies roughly on the way to the
				// hole, so the bunny runs straight away from the player instead.
				float angle = Mathf.Acos((dirToHole.x * dirToPlayer.x + dirToHole.y * dirToPlayer.y)/(dirToHole.magnitude * dirToPlayer.magnitude));
				if (angle < 0.4f) {
					GetComponent<Rigidbody2D> ().velocity = AnimalController.getRunDirectionInDirection(-dirToPlayer * bunnyRunSpeed, transform, 2f);
				} else {
					GetComponent<Rigidbody2D> ().velocity = AnimalController.getRunDirectionInDirection(dirToHole * bunnyRunSpeed, transform, 2f);
				}
				if (Vector2.Distance (myBunnyHole.transform.position, transform.position) < buffer) {
					getInMyBunnyHole();
				}
				if (Vector2.Distance (player.transform.position, transform.position) > playerShyDistance * 3) {
					playerNear = false;
				}
				yield return null;
			}
		}
	}

	public void caughtBunny() {
		myBunnyHole.GetComponent<BunnyHoleController>().removeBunny();
		GoogleAnalytics.logScreen("Caught Rabbit");
		Destroy (gameObject);
	}

	public void getInMyBunnyHole(){
		myBunnyHole.transform.GetComponent<BunnyHoleController>().captureBunny ();
		Destroy (gameObject);
	}

	public bool isPlayerNear() {
		if (Vector2.Distance (player.transform.position, transform.position) < (playerShyDistance)) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Returns the first overlapping collider tagged SetTrap within trapCuriousDistance, or null if
	/// none.
	/// </summary>
	public Transform isTrapNear() {
		Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, trapCuriousDistance);
		foreach(Collider2D c in hits) {
			if(c.tag.Equals("SetTrap")) {
				return c.transform;
			}
		}
		return null;
	}

	public static Vector2 v3To2 (Vector3 v3) {
		return new Vector2 (v3.x, v3.y);
	}
}
