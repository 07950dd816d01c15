/*
 * At start, copies the inspector's sorting order and sorting layer name onto this TextMesh's
 * renderer.
 */
using UnityEngine;

public class TextSortLayer : MonoBehaviour {

	public int sortingLayer;
	public string sortingName;
	// Use this for initialization
	void Start () {
		GetComponent<TextMesh> ().GetComponent<Renderer> ().sortingOrder = sortingLayer;
		GetComponent<TextMesh> ().GetComponent<Renderer> ().sortingLayerName = sortingName;
	}
}
