/*
 * Fills a lake with fish at random points inside its collider and exposes itself through a static
 * instance, which makes it reachable for ripple effects. setSeasonSprite switches between the
 * summer and winter sprites and makes the collider a trigger in winter.
 */
using UnityEngine;

public class LakeController : SeasonObject {
    public Transform fishPrefab;
    public Collider2D coll;
    public Collider2D lakeNearColl;
    public Transform ripplePrefab;
    public Transform rippleDirectionPrefab;
    public int totalFish=40;
    public Sprite summerLakeSprite;
    public Sprite winterLakeSprite;

    public static LakeController instance;

	void Start () {
        // Fish are spawned before instance is assigned.
        spawnFish();
        instance = this;
	}

	public void spawnFish() {
		for(int i=0;i< totalFish; i++) {
            Vector3 point = getPositionInCollider();
            // Vector3.zero marks a failed search, so fewer than totalFish fish may appear.
            if(point!=Vector3.zero) {
				Transform fish = Instantiate(fishPrefab, point, Quaternion.identity)as Transform;
				fish.GetComponent<FishController>().lakeCollider = coll;
                fish.parent = transform;
            }
    	}
	}

    public Vector3 getPositionInCollider() {
        for (int i = 0; i < 5; i++) {
            // The search circle's radius is the larger collider extent; extents of 4 by 2 give a
            // radius of 4 around the lake's position, with five tries.
            Vector2 point = v3To2(transform.position) + (Random.insideUnitCircle * ((coll.bounds.extents.x > coll.bounds.extents.y) ? coll.bounds.extents.x : coll.bounds.extents.y));
            if(coll.OverlapPoint(point)) {
                return point;
            }
        }
        return Vector3.zero;
    }

    public void makeRipple(Vector3 point) {
        Instantiate(ripplePrefab, point,Quaternion.identity);
    }

    public void makeDirectionRipple(Vector3 point, Vector3 direction) {
		Transform ripple = Instantiate(rippleDirectionPrefab, point, Quaternion.identity)as Transform;
        // Rotates the ripple in the XY plane to point along direction.
        float rotationAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        Quaternion angleAxis= Quaternion.AngleAxis(rotationAngle, Vector3.forward);
        ripple.transform.rotation = angleAxis;
    }

	public static Vector2 v3To2(Vector3 v3) {
		return new Vector2 (v3.x, v3.y);
	}

    public override void setSeasonSprite(Season season) {
        switch(season) {
            case Season.Summer:
            for(int i=0;i<affectedSprites.Length;i++) {
                affectedSprites[i].sprite=summerLakeSprite;
            }
            // In summer the collider blocks bodies; in winter it becomes a trigger, so bodies
            // cross the ice.
            coll.isTrigger=false;
            break;

            case Season.Winter:
            for(int i=0;i<affectedSprites.Length;i++) {
                affectedSprites[i].sprite=winterLakeSprite;
            }
            coll.isTrigger=true;
            break;
            default:
            break;
        }
    }
}
