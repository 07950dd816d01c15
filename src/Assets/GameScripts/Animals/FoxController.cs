/*
 * A fox runs one endless coroutine that wanders toward points chosen around homePoint, pauses, and
 * walks to traps tagged SetTrapFox to trigger them. The player counts as near inside
 * playerStopDistance. While the player stays between the shy and stop distances, the fox freezes.
 * If the player comes inside the shy distance, it runs until the player is 1.5 times the stop
 * distance away, then resumes wandering.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FoxController : MonoBehaviour {
	public Vector3 homePoint;
	public Transform player;
	public float foxIdleSpeed = 1.5f;
	public float foxRunSpeed = 3.5f;
	public float foxRange = 60f;
	public float foxWalkRange = 10f;
	public float foxWaitTime = 5;
	public float playerStopDistance = 8;
	public float playerShyDistance = 3;
	public float trapCuriousDistance = 2f;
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
			Vector2 targetPoint = AnimalController.getTargetPoint(homePoint, transform, foxRange);
			while (Vector2.Distance(targetPoint, transform.position) > buffer && !playerNear && trapNear == null) {
				GetComponent<Rigidbody2D> ().velocity = (targetPoint - v3To2(transform.position)).normalized * foxIdleSpeed;
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			float pauseTime = Time.time + Random.Range(1f, foxWaitTime);
			while (pauseTime > Time.time  && !playerNear && trapNear == null) {
				playerNear = isPlayerNear();
				trapNear = isTrapNear();
				yield return null;
			}
			if (!playerNear && trapNear != null) {
				//move towards trap
				while (Vector2.Distance(trapNear.transform.position, transform.position) > buffer + trapNear.GetComponent<Collider2D>().bounds.extents.x && !playerNear) {
					GetComponent<Rigidbody2D> ().velocity = (v3To2(trapNear.transform.position) - v3To2(transform.position)).normalized * foxIdleSpeed;
					playerNear = isPlayerNear();
					yield return null;
				}
				yield return new WaitForSeconds(0.2f);
				// A true result means the fox was caught, so it is destroyed.
				if(trapNear.GetComponent<TrapController>().triggerTrap(TrapController.TrapContents.Fox)) {
					caughtFox();
				}
			}
			if(playerNear) {
				//run away from player
				Vector2 dirToPlayer = (v3To2(player.transform.position) - v3To2(transform.position)).normalized;
				// The run direction is fixed once, when the player is first detected, and is not
				// updated while fleeing; 2.5 times the stop distance is 20 by default.
				Vector3 runDirection = AnimalController.getRunDirectionInDirection(-dirToPlayer, transform, playerStopDistance * 2.5f);
				// If the player moves beyond playerStopDistance, this loop ends without a run and
				// the outer loop starts wandering again.
				while(Vector2.Distance (player.transform.position, transform.position) > playerShyDistance && Vector2.Distance (player.transform.position, transform.position) < playerStopDistance) {
					GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
					yield return null;
				}
				if(Vector2.Distance (player.transform.position, transform.position) < playerShyDistance) {
					// With defaults, running lasts until the player is more than 12 units away.
					while(Vector2.Distance (player.transform.position, transform.position) < playerStopDistance * 1.5f) {
						GetComponent<Rigidbody2D> ().velocity = runDirection * foxRunSpeed;
						yield return null;
					}
				}
			}
		}
	}
	
	public void caughtFox() {
		GoogleAnalytics.logScreen("Caught Fox");
		Destroy (gameObject);
	}

	public bool isPlayerNear() {
		if (Vector2.Distance (player.transform.position, transform.position) < (playerStopDistance)) {
			return true;
		} else {
			return false;
		}
	}

	public Transform isTrapNear() {
		Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, trapCuriousDistance);
		foreach(Collider2D c in hits) {
			if(c.tag.Equals("SetTrapFox")) {
				return c.transform;
			}
		}
		return null;
	}
	
	public static Vector2 v3To2 (Vector3 v3) {
		return new Vector2 (v3.x, v3.y);
	}

}
