/*
 * Once, at start, copies the inspector values onto the particle renderer: sortingLayer sets the
 * order within the layer, and sortingName picks the layer.
 */
using UnityEngine;

public class ParticleSortLayer : MonoBehaviour {
    public int sortingLayer;
    public string sortingName;
	// Use this for initialization
	void Start () {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingLayer;
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingName;
    }
}
