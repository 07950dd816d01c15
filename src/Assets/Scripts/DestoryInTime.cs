using UnityEngine;

//destroys an object after set time
public class DestoryInTime : MonoBehaviour {
	
	private float toDestroyAt; //when to destroy the game object
	public float lifetime = 0.2f; //how long until the game object is destroyed
	
	//Setup	this object for use
	void Start () {
		// Counted from Start, so the lifetime begins when the script first runs.
		toDestroyAt = Time.time + lifetime; //get when to destroy the game object
	}
	
	//called periodcally in intervals
	void Update () {
		if (Time.time > toDestroyAt) { //if the game object should be destroyed
			Destroy (gameObject); //destroy the game object
		}
	}
}
