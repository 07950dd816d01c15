/*
 * On-screen thumbstick. A touch that begins on the stick collider activates it, and while a touch
 * remains the stick follows it, reporting its offset from this object as horizontal and vertical.
 * It hides while the HUD is open and zeroes both axes when inactive or disabled.
 */
using UnityEngine;

public class DpadController : MonoBehaviour {

	public float vertical;
	public float horizontal;

	public SpriteRenderer[] spriteRenderers;
	public Transform stick;

	public HUDController hudController;



	public bool isActive;

	public float maxDistance = 2f;

	public bool shown = true;

	public bool enabledDpad = true;

	public void showHide(bool show){
		for (int i = 0; i < spriteRenderers.Length; i++) {
			spriteRenderers[i].enabled = show;
		}
		stick.GetComponent<Collider2D>().enabled = show;
		shown = show;

		if (!show) {
			isActive = false;
		}
	}

	public void setEnabled(bool enabledDpad){
		this.enabledDpad = enabledDpad;
		// Disabling hides at once; re-enabling leaves showing to Update, which shows the stick
		// when the HUD is closed.
		if (!enabledDpad) {
			showHide (false);
		}
	}

	void Update(){
		if (enabledDpad) {
			if (hudController.open && shown) {
				showHide (false);
			}
			if (!hudController.open && !shown) {
				showHide (true);
			}

			if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					RaycastHit2D[] hits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position), Vector2.zero);
					for (var i = 0; i < hits.Length; i++) {
						if (hits [i].collider == stick.GetComponent<Collider2D> ()) {
							isActive = true;
						}
					}
				}
			} else {
				// Any frame without touches ends the drag.
				isActive = false;
			}
			if (isActive) {
				Vector3 touchPos = Camera.main.ScreenToWorldPoint (Input.GetTouch (0).position);
				// Flattening z keeps the offset in the stick's plane.
				touchPos.z = transform.position.z;

				Vector3 stickDiff = (touchPos - transform.position);
				vertical = stickDiff.y;
				horizontal = stickDiff.x;

				// Each axis is clamped to [-1,1] on its own, while the drawn stick is clamped by
				// radius. Example: offset (3, 0.5) with maxDistance 2 gives horizontal 1 and
				// vertical 0.5, and the stick is drawn about (1.97, 0.33) from the centre.
				if (vertical > 1f) {
					vertical = 1f;
				}
				if (vertical < -1f) {
					vertical = -1f;
				}
				if (horizontal > 1f) {
					horizontal = 1f;
				}
				if (horizontal < -1f) {
					horizontal = -1f;
				}


				if (stickDiff.magnitude > maxDistance) {
					stickDiff = stickDiff.normalized * maxDistance;
				}

				stick.transform.position = transform.position + stickDiff;
			} else {
				stick.transform.position = transform.position;
				horizontal = 0;
				vertical = 0;
			}
		} else {
			horizontal = 0;
			vertical = 0;
		}
	}
}
