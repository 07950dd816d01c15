using UnityEngine;

//When attached to a unity object, this class defines the area which it can spawn
public class NoSpawnController : MonoBehaviour {
	public Vector2 leftTop; //the top left corner of the map
	public Vector2 rightBottom; //the bottom right corner of the map
	public Collider2D noZone; //a reference of a collider that shows where nothing can spawn (eg the camp)
	
	//determines if a point is in a no spawn zone
	public bool isInNoSpawn(Vector2 point, RaycastHit2D[] allHits) {
		if (noZone == null) { //no spawnzone has not been provided
			// The bounds are offsets from this object's position, with y pointing up; points on an
			// edge count as outside.
			if (point.x > transform.position.x + leftTop.x) { //if in the region (x axis)
				if (point.x < transform.position.x + rightBottom.x) { //if in the region (x axis)
					if (point.y < transform.position.y + leftTop.y) { //if in the region (y axis)
						if (point.y > transform.position.y + rightBottom.y) { //if in the region (y axis)
							return true;
						}
					}
				}
			}
		} else { //a no spawnzone has been provided
			// allHits is only read when noZone is set and should be the hits at this point.
			for (int loop = 0; loop < allHits.Length; loop++) { //loop through all the hits
				if (allHits[loop].collider == noZone) { //if the hits are on the same collider
					return true;
				}
			}
		}
		return false; //hasn't been found to be in a no spawn zone
	}
}
