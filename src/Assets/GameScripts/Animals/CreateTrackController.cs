/*
 * Leaves marks behind a moving object each time it has travelled more than trackDistance. In
 * winter it lays track sprites drawn from a static pool. In other seasons it spawns a ripple, but
 * only where the placement point falls inside the lake's near collider. Successive tracks
 * alternate between no offset and a sideways offset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateTrackController : MonoBehaviour {

	/// <summary>
	/// Static, so a single pool is shared by every instance of this component.
	/// </summary>
	public static List<TrackController> unusedTracks = new List<TrackController>();
	public Sprite trackSprite;
	public Transform trackPrefab;
	public float trackDistance = 0.4f;
	public Vector3 lastPosition;
	public Transform trackPlacement;
	public float trackHeight = 0.05f;
	private bool bottomTracks;
	private LakeController lake;
	// Use this for initialization
	void Start () {
		lastPosition = transform.position;
		lake = FindObjectOfType<LakeController> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Mathf.Abs (Vector3.Distance (transform.position, lastPosition)) > trackDistance) {
			if (DayController.instance.season == SeasonObject.Season.Winter) {
				placeTrack();
				lastPosition = transform.position;
			} else if (lake != null) {
				Vector3 pos = trackPlacement.transform.position + getTrackOffset();
				if(lake.lakeNearColl.OverlapPoint(pos)) {
					Instantiate(lake.ripplePrefab, pos, Quaternion.identity);
					// lastPosition only advances when a mark is placed, so outside the lake the
					// distance check passes every frame.
					lastPosition = transform.position;
				}
			}
		}
	}

	public void placeTrack () {
		TrackController track = null;
		if (unusedTracks.Count > 0) {
			// Reuses the oldest pooled track first.
			track = unusedTracks[0];
			unusedTracks.RemoveAt(0);
		} else {
			Transform newTrackObject = Instantiate(trackPrefab, this.transform.position, Quaternion.identity) as Transform;
			track = newTrackObject.GetComponent<TrackController>();
		}
		track.createTrack = this;
		if (track.renderer != null) {
			track.renderer.enabled = true;
			track.renderer.sprite = this.trackSprite;
		}
		track.startTrack ();
		if (track == null) return;
		track.transform.position = trackPlacement.transform.position + getTrackOffset();
		bottomTracks = !bottomTracks;
	}

	public Vector3 getTrackOffset () {
		// Crossing velocity with +z gives the right-hand side of travel, e.g. velocity (1,0) gives
		// (0,-1). Every other track is shifted trackHeight that way, and a zero velocity gives no
		// offset.
		return (bottomTracks ? 0 : trackHeight)
			* Vector3.Cross (GetComponent<Rigidbody2D> ().velocity, new Vector3 (0, 0, 1)).normalized;
	}

	public void recycleTrack(TrackController track) {
		// The pool holds at most 75 tracks; any beyond that are destroyed.
		if(unusedTracks.Count < 75) {
			track.renderer.enabled = false;
			unusedTracks.Add(track);
		}else {
			Destroy(track.gameObject);
		}
	}
}
