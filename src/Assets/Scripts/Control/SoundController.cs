/*
 * Keeps one sound object that persists across scenes; a later copy destroys its own GameObject on
 * start. It spawns sound prefabs at given positions and runs a coroutine that plays the clips in
 * order, moving this object to the main camera while a clip plays.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public static SoundController instance;
	public Transform chopSoundPrefab;
	public Transform berrySoundPrefab;
	public Transform clickSoundPrefab;
	public AudioClip[] clips;
	public AudioSource audioSource;
	public int track;



	void Start()
	{
		if (instance == null) 
		{
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		} 
		else
		{
			Destroy (this.gameObject);
		}
		StartCoroutine (playMusic());
	}

	public void makeChopSound(Vector3 location)
	{
		Instantiate (chopSoundPrefab, location, Quaternion.identity);
	}

	public void makeBerrySound(Vector3 location)
	{
		Instantiate (berrySoundPrefab, location, Quaternion.identity);
	}

	public void makeClickSound()
	{
		// Click sounds spawn at this object's position, which the music loop keeps at the main
		// camera.
		Instantiate (clickSoundPrefab, transform.position, Quaternion.identity);
	}

	private IEnumerator playMusic()
	{
		for (;;) 
		{
			while (audioSource.isPlaying) 
			{
				if (Camera.main != null && Camera.main.transform != null && transform != null) 
				{
					this.transform.position = Camera.main.transform.position;

				}
				yield return null;
			}

			// Moves to the next clip and wraps past the end: with three clips and track 2, track
			// becomes 3 and then resets to 0.
			track += 1;

			if (track >= clips.Length) 
			{
				track = 0;
			}
			audioSource.clip = clips [track];

			audioSource.Play ();
			yield return null;

		}
	}
}
