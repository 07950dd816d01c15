/*
 * Finds limb points on a tree, where limbBase and limbEnd are paired by index. The lookups return
 * either the index nearest to a position or a random index.
 */
using UnityEngine;

public class LimbController : MonoBehaviour {

	public Transform baseOfTree;
	public Transform[] limbBase;
	public Transform[] limbEnd;


	public int getLimbId() {
		return Random.Range (0, limbBase.Length);
	}

	public int getLimbId(bool atEnd, Vector3 position) {
		if(atEnd) {
			return getClosestToPositionEnd(position);
		} else {
			return getClosestToPositionBase(position);
		}
	}

	/// <summary>
	/// Takes the limb with the nearest base, then returns true only if the position is strictly
	/// closer to that limb's end than to its base; a tie counts as the base.
	/// </summary>
	public bool atEnd(Vector3 position) {
		int baseId = getClosestToPositionBase(position);

		if(Vector3.Distance(position, limbBase[baseId].transform.position) <= Vector3.Distance(position, limbEnd[baseId].transform.position)) {
			return false;
		}
		return true;
	}

	public int getClosestToPositionBase(Vector3 position) {
		float distance = Mathf.Infinity;
		int index = 0;
		// Strict < keeps the earliest index on ties, and an empty array returns 0.
		for(int i = 0; i < limbBase.Length; i++) {
			if(Vector3.Distance(limbBase[i].transform.position, position) < distance) {
				distance = Vector3.Distance(limbBase[i].transform.position, position);
				index = i;
			}
		}
		return index;
	}

	public int getClosestToPositionEnd(Vector3 position) {
		float distance = Mathf.Infinity;
		int index = 0;
		for(int i = 0; i < limbEnd.Length; i++) {
			if(Vector3.Distance(limbEnd[i].transform.position, position) < distance) {
				distance = Vector3.Distance(limbEnd[i].transform.position, position);
				index = i;
			}
		}
		return index;
	}
}
