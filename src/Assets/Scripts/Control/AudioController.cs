/*
 * Sets an attached AudioSource's volume from the saved FX or Music volume times volumeMixer, at
 * start and again every frame.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
	private AudioSource source;
	public float volumeMixer = 1f;

	public SoundType type;

	void Start()
	{
		source = this.GetComponent <AudioSource> ();

		setSound ();
	}

	void Update()
	{
		// Re-applied each frame so a changed saved volume takes effect at once.
		setSound ();
	}

	public void setSound()
	{
		if (this.type == SoundType.FX) 
		{
			source.volume = PlayerPrefs.GetFloat ("FXVolume") * volumeMixer;
		} 
		else if (this.type == SoundType.Music) 
		{
			source.volume = PlayerPrefs.GetFloat ("MusicVolume")* volumeMixer;
		}
	}

	public enum SoundType
	{
		FX, Music
	}
}
