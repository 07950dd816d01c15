/*
 * At start, places the object at a fraction of the screen size, where (0.5, 0.5) is the centre,
 * converted to world space through cam or the main camera, with z forced to transZ.
 */
using UnityEngine;

public class ScreenPosition : MonoBehaviour {

	public Vector2 screenPosition;
	public float transZ;
	public Camera cam;

	// Use this for initialization
	void Start () {
		Vector3 newposition = new Vector3 (Screen.width * screenPosition.x, Screen.height * screenPosition.y);
		if (cam == null)
			cam = Camera.main;
		
		Vector3 newWorlPosition = cam.ScreenToWorldPoint (newposition);


		newWorlPosition.z = transZ;

		transform.position = newWorlPosition;
	}
}
