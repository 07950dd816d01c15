/*
 * Each pickup may spawn a worm at the rock with chance spawnWormChance, but at most once per
 * wormDiff seconds; lastWormSpawn starts at -100, so the cooldown never blocks the first pickup.
 */
using UnityEngine;

public class RockPlaceablePickup : PlaceablePickup {

	public Transform worm;
	public float wormDiff = 1 * 60;
	public float spawnWormChance = 0.3f;
	private float lastWormSpawn = -100;

	public override void onPickup() {
		base.onPickup ();
		if(lastWormSpawn < (Time.time - wormDiff) && Random.value < spawnWormChance) {
			Instantiate (worm, transform.position, Quaternion.identity);
			lastWormSpawn = Time.time;
		}
	}


	public override void onDrop() {
		base.onDrop ();
	}
}
