/*
 * Drives a squirrel with one endless coroutine started in Start. Each pass it may first climb down
 * from its tree, then wander toward a random point within squirrelRange and pause. If it passes
 * near a set trap while on the ground, it walks into it and is destroyed when the trap accepts it.
 * When the player comes within playerShyDistance, or a random roll says so, it picks a visible
 * limb nearby, goes to that tree's base, climbs to the limb's end and waits. inTree is the shared
 * state: it switches the animation sprites and the reported position and turns off the player and
 * trap checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SquirrelController : AnimationController {

	public Transform player;

	public Sprite[] downTreeAnimations;
	public Sprite[] upTreeAnimations;

	public LimbController inTree;

	public float squirrelIdleSpeed = 1.5f;
	public float squirrelyRunSpeed = 3.5f;
	public float squirrelRange = 6;
	public float squirrelWaitTime = 5;

	public float squirrelClimbSpeed = 1.5f;

	public float playerShyDistance = 2;
	public float trapCuriousDistance = 0.3f;
	public float chanceToGoToTree = 0.1f;

	public float buffer = 0.05f;

	// Use this for initialization
	void Start () {
		base.Start ();
		// Needs an object tagged Player in the scene; without one, FindGameObjectWithTag returns
		// null and reading .transform throws.
		player = GameObject.FindGameObjectWithTag ("Player").transform;

		StartCoroutine (movement ());
	}

	IEnumerator movement() {
		while (true) {

			bool playerNear = false;
			Transform trapNear = null;
			bool climbTree = false;

			// Rolled once per pass; with the default 0.1, about one pass in ten heads for a tree
			// instead of wandering.
			bool goToTree = Random.value < chanceToGoToTree;

			Vector2 targetPoint = AnimalController.getTargetPoint (this.transform, this.transform, squirrelRange);

			// -1 means no limb has been chosen yet; the climb loops pick one lazily.
			int limbId = -1;

			bool atEnd = false;

			// Descent: if on a limb end it first moves to the limb base, then to the tree base,
			// where inTree is cleared and the squirrel is back on the ground.
			while (!goToTree && inTree != null && !playerNear) {

				if (limbId == -1) {
					atEnd = inTree.atEnd(this.transform.position);
					limbId = inTree.getLimbId(atEnd, this.transform.position);
				}

				if (!atEnd) {
					GetComponent<Rigidbody2D> ().velocity = (v3To2(inTree.baseOfTree.position) - v3To2(this.transform.position)).normalized * squirrelClimbSpeed;
					if (Vector2.Distance (inTree.baseOfTree.position, this.transform.position) < buffer) {
						inTree = null;
						limbId = -1;
					}
				} else {
					GetComponent<Rigidbody2D> ().velocity = (v3To2(inTree.limbBase[limbId].position) - v3To2(this.transform.position)).normalized * squirrelClimbSpeed;
					if (Vector2.Distance (inTree.limbBase[limbId].position, this.transform.position) < buffer) {
						atEnd = false;
					}
				}
				// Forces a real distance check even though it is in a tree; a close player aborts
				// the descent and sends the squirrel climbing again on the same tree.
				playerNear = isPlayerNear(false);
				if(playerNear) {
					climbTree = true;
					goToTree = true;
				}
				yield return null;
			}

			// Wanders until it is within buffer of the target, or until the player, a trap or the
			// tree roll interrupts it.
			while (Vector2.Distance (targetPoint, this.transform.position) > buffer && !playerNear && trapNear==null && !goToTree) {
				GetComponent<Rigidbody2D> ().velocity = (targetPoint - v3To2(this.transform.position)).normalized * squirrelIdleSpeed;
				playerNear = isPlayerNear(inTree!=null);

				trapNear = isTrapNear(inTree!=null);

				yield return null;
			}

			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;

			// The float overload of Random.Range gives a pause between 1 and squirrelWaitTime
			// seconds, 1 to 5 by default.
			float pauseTime = Time.time + Random.Range(1, squirrelWaitTime);
			while(pauseTime > Time.time && !playerNear && trapNear==null && !goToTree) {

				playerNear = isPlayerNear(inTree!=null);

				trapNear = isTrapNear(inTree!=null);

				yield return null;
			}

			// A trap is approached only on the ground and only when nothing else interrupted the
			// pass.
			if (!playerNear && trapNear != null && !goToTree && inTree==null) {
				// Stops at the trap's edge: the centre distance must fall within buffer plus the
				// collider's half-width, so an extents.x of 0.2 gives a stop at 0.25.
				while (trapNear != null && Vector2.Distance(trapNear.transform.position, this.transform.position) > buffer + trapNear.GetComponent<Collider2D>().bounds.extents.x && !playerNear) {
					GetComponent<Rigidbody2D> ().velocity = (v3To2(trapNear.transform.position) - v3To2(this.transform.position)).normalized * squirrelIdleSpeed;
					playerNear = isPlayerNear(inTree!=null);
					yield return null;
				}

				yield return new WaitForSeconds(0.2f);

				// triggerTrap reports whether the trap took the squirrel; on true the squirrel is
				// removed.
				if(!playerNear && trapNear != null && trapNear.GetComponent<TrapController>().triggerTrap(TrapController.TrapContents.Squirrel)) {
					caughtSquirrel();
				}
			}

			if (playerNear && inTree == null) {
				goToTree = true;
			}

			LimbController limb = inTree;

			if (goToTree && inTree == null) {
				// Collects nearby LimbControllers that AnimalController.canSee reports visible and
				// picks one at random.
				Collider2D[] aroundYou = Physics2D.OverlapCircleAll(this.transform.position, squirrelRange);
				List<LimbController> allLimbs = new List<LimbController>();
				for(int i=0; i<aroundYou.Length; i++) {
					if(aroundYou[i].transform.GetComponent<LimbController>()!=null) {
						if(AnimalController.canSee(this.transform, aroundYou[i].transform.position))
							allLimbs.Add(aroundYou[i].transform.GetComponent<LimbController>());
					}
				}
				if(allLimbs.Count>0) {
					limb = allLimbs[Random.Range(0, allLimbs.Count)];
					// On success the radius resets to 6; otherwise it grows by 1 each pass, which
					// also widens the wander radius.
					squirrelRange = 6;
				} else {
					squirrelRange++;
				}
			}

			// Skipped when no limb was found. It runs at the faster speed when fleeing the player;
			// reaching the tree base sets inTree and starts the climb.
			while (goToTree && inTree == null && limb!=null) {
				GetComponent<Rigidbody2D> ().velocity = (v3To2(limb.baseOfTree.position) - v3To2(this.transform.position)).normalized * (playerNear?squirrelyRunSpeed:squirrelIdleSpeed);
				if (Vector2.Distance (limb.baseOfTree.position, this.transform.position) < buffer) {
					inTree = limb;
					climbTree = true;
				}
				yield return null;
			}

			// Climbs to the chosen limb's base (atEnd becomes true), then out to its end, where
			// climbing stops.
			while (climbTree && inTree!=null) {
				if(limbId==-1) {
					limbId = limb.getLimbId();
				}

				if(!atEnd) {
					GetComponent<Rigidbody2D> ().velocity = (v3To2(limb.limbBase[limbId].position) - v3To2(this.transform.position)).normalized * squirrelClimbSpeed;
					if (Vector2.Distance (limb.limbBase[limbId].position, this.transform.position) < buffer) {
						atEnd = true;
					}
				} else {
					GetComponent<Rigidbody2D> ().velocity = (v3To2(limb.limbEnd[limbId].position) - v3To2(this.transform.position)).normalized * squirrelClimbSpeed;
					if (Vector2.Distance (limb.limbEnd[limbId].position, this.transform.position) < buffer) {
						climbTree = false;
					}
				}
				yield return null;
			}

			GetComponent<Rigidbody2D> ().velocity = Vector2.zero;

			pauseTime = Time.time + Random.Range(1, squirrelWaitTime);
			// Sits in the tree for 1 to squirrelWaitTime seconds; the player and trap checks
			// return false and null while inTree is set, so nothing cuts this short, and the next
			// pass begins with the descent.
			while(pauseTime > Time.time && inTree != null) {

				playerNear = isPlayerNear(inTree!=null);

				trapNear = isTrapNear(inTree!=null);

				yield return null;
			}


		}
	}

	/// <summary>
	/// Reports the catch through GoogleAnalytics.logScreen, then destroys the squirrel's object,
	/// which also ends its movement coroutine.
	/// </summary>
	public void caughtSquirrel() {
		GoogleAnalytics.logScreen ("Caught Squrriel");
		Destroy (this.gameObject);
	}

	/// <summary>
	/// In a tree, Forward uses the climbing-down frames and every other direction uses the
	/// climbing-up frames.
	/// </summary>
	public override Sprite[] getOverrideSprites(Direction direction) {
		if (inTree != null) {
			if(direction==Direction.Forward) {
				return downTreeAnimations;
			}
			return upTreeAnimations;
		}
		return base.getOverrideSprites (direction);
	}

	/// <summary>
	/// While in a tree it reports the y of the tree's base instead of its own, so this value stays
	/// fixed as it climbs.
	/// </summary>
	public override float getPosition ()
	{
		if (inTree != null) {
			return inTree.baseOfTree.transform.position.y;
				}
		return base.getPosition();
	}

	/// <summary>
	/// Always false in a tree; otherwise true when the player is strictly closer than
	/// playerShyDistance.
	/// </summary>
	public bool isPlayerNear(bool inATree) {
		if (inATree) {
			return false;
		}

		if (Vector2.Distance (player.transform.position, this.transform.position) < playerShyDistance) {
			return true;
		}
			
		return false;
	}

	/// <summary>
	/// Returns the first collider tagged SetTrap within trapCuriousDistance, or null; it always
	/// returns null while in a tree.
	/// </summary>
	public Transform isTrapNear(bool inATree) {
		if (inATree) {
			return null;
		}
		Collider2D[] hits = Physics2D.OverlapCircleAll(this.transform.position, trapCuriousDistance);
		foreach (Collider2D hit in hits) {
			if (hit.tag.Equals("SetTrap")) {
				return hit.transform;
			}
		}

		return null;
	}

	public static Vector2 v3To2 (Vector3 v3) {
		return new Vector2 (v3.x, v3.y);
	}

}
