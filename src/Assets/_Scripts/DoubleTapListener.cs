/*
 * Detects a double tap or double click and keeps isActive true until the pointer is released;
 * InputController calls process each frame.
 */
using UnityEngine;

public class DoubleTapListener {

	public bool isActive = false;

	/// <summary>
	/// Starts far in the past so the first tap can never complete a pair.
	/// </summary>
	float lastTap = -100f;
	Vector2 lastTapPosition;

	public float tapDiff = 0.2f;
	public float touchDiff = 30f;

	public DoubleTapListener(float tapDiff, float touchDiff){
		this.tapDiff = tapDiff;
		this.touchDiff = touchDiff;
	}

	public void process(InputController.InputType type){

		if (type == InputController.InputType.Touch) {
			if (isActive) {
				if (Input.touchCount == 0) {
					isActive = false;
					// Clearing lastTap on release stops a following tap from pairing with the old
					// one.
					lastTap = -10f;
				}
			} else if (Input.touchCount > 0) {
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					// Example with tapDiff 0.2: a first tap at 1.00 s and a second at 1.15 s
					// count, since 1.20 > 1.15.
					if (lastTap + tapDiff > Time.time) {
						Vector2 diff = Input.GetTouch (0).position - lastTapPosition;
						if (diff.magnitude < touchDiff) {
							isActive = true;
							Debug.Log ("Double Tap!");
						} else {
							// Resetting to -10 instead of recording this tap means a far second
							// tap does not begin a new pair.
							lastTap = -10f;
						}

					} else {
						lastTap = Time.time;
						lastTapPosition = Input.GetTouch (0).position;

					}
				}
			}
		} else {
			if (isActive) {
				if (Input.GetMouseButton(0) == false) {
					isActive = false;
					lastTap = -10f;
				}
			} else if (Input.GetMouseButtonDown(0)) {
				if (lastTap + tapDiff > Time.time) {
					Vector2 diff = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - lastTapPosition;
					if (diff.magnitude < touchDiff) {
						isActive = true;
						Debug.Log ("Double Tap!");
					} else {
						lastTap = -10f;
					}

				} else {
					lastTap = Time.time;
					lastTapPosition = Input.mousePosition;

				}
			}

		}

	}
}
