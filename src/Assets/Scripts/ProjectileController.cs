/*
 * Flies a projectile straight toward the aimAt transform and damages any HealthController it
 * overlaps. Start sets the physics velocity once. Each Update checks for overlaps and for passing
 * the target point; on either it destroys aimAt and itself, and may leave an item on the ground.
 */
using UnityEngine;

public class ProjectileController : MonoBehaviour {

	public float speed = 5;
	public float buffer = 0.05f;
	public Transform aimAt;
	public Vector2 velocity;

	public bool destoryOnHit;
	public float damage = 1;
	public InventoryItem droppedItem;

	public Renderer objectRenderer;

	// Use this for initialization
	void Start () {
		velocity = (v3To2(aimAt.transform.position) - v3To2(transform.position)).normalized;
		GetComponent<Rigidbody2D>().velocity = velocity * speed;

		Vector2 v = GetComponent<Rigidbody2D>().velocity;
		float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		Quaternion newRot = Quaternion.AngleAxis(angle, Vector3.forward);
		transform.rotation = newRot;
		// Higher y gives a lower order, so objects further up the screen draw behind; y = 2.34
		// gives -23.
		objectRenderer.sortingOrder = Mathf.RoundToInt(transform.position.y * -10);

	}
	
	// Update is called once per frame
	void Update () {
		objectRenderer.sortingOrder = Mathf.RoundToInt(transform.position.y * -10);

		Collider2D[] hits = Physics2D.OverlapCircleAll (transform.position, GetComponent<Collider2D>().bounds.extents.x);
		bool hasHit = false;
		bool isAlive = false;

		for(int i = 0; i < hits.Length; i++) {
			if(hits[i].GetComponent<HealthController>() != null) {
				// Every overlapped HealthController takes damage, but isAlive keeps only the last
				// result.
				isAlive = hits[i].GetComponent<HealthController>().doDamage(damage, droppedItem.item);
				hasHit = true;
			} 
		}

		// Passing the target point on either axis, in the direction of travel, also ends the
		// flight, so a miss still stops at aimAt.
		if((velocity.x > 0 && transform.position.x > aimAt.transform.position.x) |
			(velocity.x < 0 && transform.position.x < aimAt.transform.position.x)
		) {
			hasHit = true;
		}

		if((velocity.y > 0 && transform.position.y > aimAt.transform.position.y) |
			(velocity.y < 0 && transform.position.y < aimAt.transform.position.y)
		) {
			hasHit = true;
		}

		if(hasHit) {
			Destroy(aimAt.gameObject);

			// An item drops when destoryOnHit is off and either nothing with health was hit or the
			// last doDamage call returned false.
			if(!destoryOnHit && !isAlive) {
				Transform newItem = HUDController.instance.createDroppedItem( droppedItem, transform.position );
				newItem.GetComponent<InventoryItemIndex>().spriteTransform.rotation = transform.rotation;

			}

			Destroy (gameObject);
		}

		// Rotation follows the current physics velocity, so the sprite keeps facing its direction
		// of travel.
		Vector2 v = GetComponent<Rigidbody2D>().velocity;
		float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		Quaternion newRot = Quaternion.AngleAxis(angle, Vector3.forward);
		transform.rotation = newRot;
	}

	public static Vector2 v3To2(Vector3 v3) {
		return new Vector2(v3.x, v3.y);
	}
}
