/*
 * Plays a door's sprite frames forward when the player comes within proximity and backward when
 * the player leaves. Coroutines are started by name so StopCoroutine can cancel the opposite one.
 * Each resumes from currentIndex, so a half-open door closes from its current frame.
 */
using UnityEngine;
using System.Collections;

public class DoorOpen : MonoBehaviour {

	 public bool doorOpen;
	public Transform player;
	public float proximity = 3f;
	public SpriteRenderer renderer;
	public Sprite[] doors;
	public float frameRate = 0.1f;
	int  currentIndex;
	void Start(){
		renderer.sprite = doors[currentIndex];
	}

	void Update () {
		float dist = Vector3.Distance(transform.position, player.transform.position);
		if ((doorOpen) && (dist > proximity)){
			StopCoroutine("openDoor");
			StartCoroutine("closeDoor");
		}
		if ((!doorOpen) && (dist <  proximity)){
			StopCoroutine("closeDoor");
			StartCoroutine("openDoor");
		}
	}
	IEnumerator openDoor(){
		// Set at once so Update does not restart this coroutine next frame.
		doorOpen = true;
		for (int i = currentIndex; i < doors.Length; i++) {
			renderer.sprite = doors[i];
			currentIndex = i;
			yield return new WaitForSeconds(frameRate);
		}
	}
	IEnumerator closeDoor(){
		doorOpen = false;
		for (int i = currentIndex; i >= 0; i--) {
			renderer.sprite = doors[i];
			currentIndex = i;
			yield return new WaitForSeconds(frameRate);
		}
	}
}
