// Stand-in for the Unity engine (part: AudioClip and AudioSource; nothing is heard).
using System;

namespace UnityEngine {

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, playOnAwake = true;
		[NonSerialized] bool playing;
		[NonSerialized] float startedAt;

		internal override void OnWake() { if (playOnAwake && enabled) Play(); }
		public void Play() { playing = clip != null; startedAt = Time.unscaledTime; }
		/// <summary>
		/// Only times clip.length seconds of unscaled time; unlike Unity, no sound plays.
		/// </summary>
		public bool isPlaying { get { return playing && clip != null && Time.unscaledTime - startedAt < clip.length && gameObject.activeInHierarchy; } }
	}
}
