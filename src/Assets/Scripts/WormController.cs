/*
 * A worm pickup that crawls left or right, chosen at random in Start, at a constant speed. It
 * destroys itself after a lifetime drawn between lifeTime.x and lifeTime.y seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WormController : PlaceablePickup {

	public Transform player;

	public float speed = 1;

	private Vector3 dir;

	public Vector2 lifeTime;

	// Use this for initialization
	public override void Start () {
		base.Start ();
		// A fifty-fifty choice of direction; either vector is already unit length.
		dir = Random.value > 0.5?new Vector3(1, 0, 0):new Vector3(-1, 0, 0);
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine(movement());
	}

	IEnumerator movement() {
		float outTime = 0;
		float lt = Random.Range (lifeTime.x, lifeTime.y);
		while (outTime < lt) {
			GetComponent<Rigidbody2D> ().velocity = dir.normalized * speed;
			// Time spent while pickingUp is set doesn't count toward the lifetime, so the worm
			// can't age out during a pickup.
			if(!pickingUp) {
				outTime += Time.deltaTime;
			}
			yield return null;
		}
		Destroy (this.gameObject);
	}


	public static Vector2 v3To2 (Vector3 v3) {
		return new Vector2 (v3.x, v3.y);
	}

}
