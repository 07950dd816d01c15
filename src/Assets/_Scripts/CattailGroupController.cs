/*
 * Scatters totalCattails copies of a prefab at random points inside a collider and parents them to
 * this object; Vector3.zero marks a failed placement, and that cattail is skipped.
 */
using UnityEngine;

public class CattailGroupController : MonoBehaviour {
	public Transform cattailPrefab;
	public Collider2D coll;
	public int totalCattails = 5;


	void Start(){
		spawnCattails ();
	}


	public void spawnCattails(){
		for (int i = 0; i < totalCattails; i ++){
			Vector3  pos = getPositionInCollider();
			if (pos != Vector3.zero){
				Transform cat = Instantiate(cattailPrefab,  pos, Quaternion.identity) as Transform;
				cat.parent = transform;
			}
		}
	}

	public Vector3 getPositionInCollider(){
		for (int tries = 0; tries < 5; tries++ ){
			// Samples a circle whose radius is the larger bounds extent around this transform and
			// keeps the point only if the collider contains it, for up to five tries.
			Vector2 spawnPoint = v3To2( transform.position) + (Random.insideUnitCircle * ((coll.bounds.extents.x> coll.bounds.extents.y) ? coll.bounds.extents.x : coll.bounds.extents.y));
			if (coll.OverlapPoint(spawnPoint)){
				return spawnPoint;
			}
		}
		return Vector3.zero;

	}

	public static Vector2 v3To2(Vector3 v3){
		return new Vector2(v3.x, v3.y);
	}

}
