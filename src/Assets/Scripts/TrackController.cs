/*
 * A reusable track mark. startTrack restarts it at full colour. After lifeTime seconds, Update
 * fades its alpha to zero over fadeTime, then marks it inactive and hands it back through
 * createTrack.recycleTrack.
 */
using UnityEngine;

public class TrackController : MonoBehaviour {

	public float lifeTime = 2;
	public float fadeTime = 0.2f;

	public bool active;

	public CreateTrackController createTrack;
	public SpriteRenderer renderer;

	private float startTime;
	public Color startColor;

	// Use this for initialization
	void Start () {
		startColor = renderer.color;
	}
	
	public void startTrack() {
		startTime = Time.time;
		active = true;
		if(renderer!=null) {
			renderer.color = startColor;
		}
	}

	// Update is called once per frame
	void Update() {
		if (Time.time > startTime + lifeTime && active) {
			Color endColor = startColor;
			endColor.a = 0;
			// The lerp fraction runs from 0 to 1 across the fade: with lifeTime 2 and fadeTime
			// 0.2, at 2.1 s after start the alpha is half its starting value.
			renderer.color = Color.Lerp (startColor, endColor, (Time.time - startTime -lifeTime)/fadeTime);
			if(Time.time > startTime + lifeTime + fadeTime) {
				active = false;
				createTrack.recycleTrack (this);
			}
		}
	}
}
