/*
 * Controls one fish that wanders inside its lake collider, bites baited hooks and fights on the
 * line. Start sizes the fish from a random weight and launches fishMovement, an endless coroutine.
 * Each cycle swims to a random lake point, pauses, and, if isHookNear found a baited bobber that
 * no fish has claimed, claims it, chases the hook, calls fishOn, then pulls against it until the
 * bobber changes attackingFish. Update turns the fish along its Rigidbody2D velocity, reversed
 * while onHook. BobberController.attackingFish is the shared state that lets only one fish bite
 * per bobber.
 */
using UnityEngine;
using System.Collections;
public class FishController : SeasonObject {
	public Collider2D lakeCollider;

	public Transform mouth;

	/// <summary>
	/// Set during a fight whenever the bobber says the fish cannot pull; Update uses it to flip the
	/// facing.
	/// </summary>
	bool onHook;
    public Vector2 fishWeightBetween;
    public float fishWeight;
    public float fishRange = 5f;
	public float buffer = 0.05f;
	public float fishSpeed = 3f;
	public float fishWaitTime = 4f;
    public float hookInterestRadius = 0.6f;
    public float fishAttackSpeed = 6f;
    public float averageFishWeight = 5f;

    void Start() {
        fishWeight = Random.Range(fishWeightBetween.x, fishWeightBetween.y);
        // Scale is weight over average, e.g. 7.5/5 gives 1.5.
        transform.localScale=new Vector3(fishWeight/averageFishWeight,fishWeight/averageFishWeight,fishWeight/averageFishWeight);
		StartCoroutine(fishMovement());
	}

    void Update() {
        Vector2 velocity = GetComponent<Rigidbody2D>().velocity;
        if (onHook) 
        {
            // While hooked, the fish faces opposite to its motion, so it still points away from
            // the lure as it is dragged.
            velocity = -velocity;
        }
        // At zero velocity the last rotation is kept rather than snapping to an angle of 0.
        if(velocity.magnitude > 0) {
            float rotationAngle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
            Quaternion angleAxis= Quaternion.AngleAxis(rotationAngle, Vector3.forward);
            transform.rotation = angleAxis;
        }
    }

	IEnumerator fishMovement() {
		while (true) {
            onHook = false;
            BobberController bobberNear = null;
            Vector2 targetPoint = v3To2(getPosition());
			// Wandering ends on reaching within buffer of the target or on spotting a hook, which
			// is checked every frame.
			while (Vector2.Distance (targetPoint, transform.position) > buffer && bobberNear == null) {
				GetComponent<Rigidbody2D>().velocity = (targetPoint - v3To2(transform.position)).normalized * fishSpeed;
                bobberNear = isHookNear();
				yield return null;
			}

			GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            // Pauses for 1 to fishWaitTime seconds, still watching for hooks.
            float pauseTime = Time.time + Random.Range(1f,fishWaitTime);
			while (pauseTime > Time.time && bobberNear == null) {
                bobberNear = isHookNear();
                yield return null;
			}

            // The fish bites only a bobber no other fish has claimed, and claims it before the
            // chase starts.
            if (bobberNear!=null && bobberNear.attackingFish == null) {
                Debug.Log("Attack Bobber");
                bool attacking = true;
                bobberNear.attackingFish = this;
                while (attacking && bobberNear!=null && Vector2.Distance(v3To2(bobberNear.hook.transform.position), v3To2(transform.position)) > 0.05f) {
                    GetComponent<Rigidbody2D>().velocity = v3To2(bobberNear.hook.transform.position - transform.position).normalized * fishAttackSpeed;
                    yield return null;
                }
                if(bobberNear!=null) {
                    GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                    bobberNear.fishOn();
                    // The fight lasts as long as the bobber keeps this fish as attackingFish.
                    while(bobberNear.attackingFish==this) {
                        onHook = !bobberNear.canFishPull();
                        // Unit direction from the player's cast point to the bobber.
                        Vector3 awayFromLure = (bobberNear.transform.position - bobberNear.playerController.getCastPoint(bobberNear.stressOnBobber)).normalized;
                        if(bobberNear.canFishPull()) {
                            // A zero-direction RaycastAll acts as a point test just ahead of the
                            // mouth. The fish swims away only if that point lies on something
                            // tagged Lake, so it cannot pull itself out of the water.
                            RaycastHit2D[] hits =Physics2D.RaycastAll(mouth.transform.position+ awayFromLure*0.1f,Vector2.zero);
                            bool inLake=false;
                            for(int i=0;i<hits.Length;i++) {
                                if(hits[i].collider.transform.tag=="Lake") {
                                    inLake =true;
                                }
                            }
                            GetComponent<Rigidbody2D>().velocity = inLake? awayFromLure * fishSpeed:Vector3.zero;
                        }
                        else {
                            GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                        }
                        // Once the hook is more than hookDistance from the bobber, either the fish
                        // drags the bobber or, if it cannot pull, the fish is drawn back toward
                        // the cast point.
                        if(Vector2.Distance(v3To2(bobberNear.transform.position), v3To2(bobberNear.hook.transform.position))>bobberNear.hookDistance) {
                            if(bobberNear.canFishPull()) {
                                bobberNear.translateBobber(awayFromLure, fishSpeed *Time.deltaTime);
                            }
                            else {
                                GetComponent<Rigidbody2D>().velocity = (-awayFromLure*fishSpeed);
                            }
                        }
                        yield return null;
                    }
                    onHook = false;
                    // If the bobber released the fish, it flees at attack speed to a point up to
                    // twice fishRange away.
                    if(bobberNear.attackingFish==null) {
                        Vector2 farPoint = v3To2(getPosition(fishRange*2));
                        while (Vector2.Distance (farPoint, transform.position) > buffer) {
                            GetComponent<Rigidbody2D>().velocity = (farPoint - v3To2(transform.position)).normalized * fishAttackSpeed;
                            yield return null;
                        }                    
                    }

            	}

			}
			yield return null;
		}
	}

    /// <summary>
    /// Returns the first bobber within hookInterestRadius whose object is tagged Hook and whose
    /// bobber says to attack. It expects the hook's parent to hold the BobberController.
    /// </summary>
    public BobberController isHookNear() {
        Collider2D[] possibleHooks = Physics2D.OverlapCircleAll(transform.position, hookInterestRadius);
        for (int i = 0; i < possibleHooks.Length; i++) {
            if (possibleHooks[i].transform.tag == "Hook") {
                BobberController bobberController = possibleHooks[i].transform.parent.GetComponent<BobberController>();
                if (bobberController.hasBaitAndShouldFishAttack()) {
                    return bobberController;
                }
            }
        }
        return null;
    }

    public Vector2 getPosition() {
        return getPosition(fishRange);
    }

    /// <summary>
    /// Tries five random points within distance and returns the first inside the lake. If none is
    /// inside, it returns the fish's own position, so the next move goes nowhere.
    /// </summary>
    public Vector2 getPosition(float distance) {
        for (int i = 0; i < 5; i++) {
            Vector2 point = v3To2(transform.position) + (Random.insideUnitCircle * (distance));
            if (lakeCollider.OverlapPoint(point)) {
                return point;
            }
        }
        return transform.position;
    }
	public static Vector2 v3To2(Vector3 v3) {
		return new Vector2 (v3.x, v3.y);
	}

    /// <summary>
    /// Fish sprites show in summer and are hidden in winter.
    /// </summary>
    public override void setSeasonSprite(Season season) {
        switch(season) {
            case Season.Summer:
            for(int i=0;i<affectedSprites.Length;i++) {
                affectedSprites[i].enabled=true;
            }
            break;

            case Season.Winter:
            for(int i=0;i<affectedSprites.Length;i++) {
                affectedSprites[i].enabled=false;
            }
            break;
            default:
            break;
        }
    }
}
