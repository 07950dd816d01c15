using UnityEngine;

//controls the destruction of an object after all the audio is complete playing
public class DestoryAfterSound : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Moves the object to the camera's depth, keeping its x and y.
		transform.position = new Vector3 (transform.position.x, transform.position.y, Camera.main.transform.position.z);		
	}

	// Update is called every frame
	void Update () {
		// Also true if the sound never started, destroying the object on its first frame.
		if (!transform.GetComponent<AudioSource> ().isPlaying) { //if the sound has ended
			Destroy (gameObject); //destroy the game object
		}
	}
}
