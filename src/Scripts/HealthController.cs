/*
 * Applies damage of at least minHealthHurt and reports whether it counted. Death fires only on the
 * hit that takes health from above zero to zero or below, e.g. 0.5 minus 0.6. On death it drops
 * each item, updates a bunny's hole, and destroys the object.
 */
using UnityEngine;

public class HealthController : MonoBehaviour {
	public float health = 0.5f;
	public float minHealthHurt;
	public InventoryItem[] items;

	public bool doDamage(float damage, InventoryItem.Item deathBy) {
		if(damage >= minHealthHurt) {
			health -= damage;
			if(health <= 0 && health + damage > 0) {
				death (deathBy);
			}
			return true;
		}
		return false;
	}

	public void death(InventoryItem.Item deathBy) {
		if (transform.GetComponent<BunnyController> () != null) {
			transform.GetComponent<BunnyController>().myBunnyHole.GetComponent<BunnyHoleController>().removeBunny();
		}
		for (int i = 0; i < items.Length; i ++) {
			HUDController.instance.createDroppedItem(items[i], transform.position);
		}
		Destroy (gameObject);
	}
}
