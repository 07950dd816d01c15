/*
 * Applies a sorting layer name and order, set in the inspector, to a renderer once at start.
 */
using UnityEngine;


public class SortingLayerSet : MonoBehaviour
{
	public Renderer renderer;
	public int sortingLayer;
	public string sortingName;

	// Use this for initialization
	void Start () 
	{
		renderer.sortingOrder = sortingLayer;
		renderer.sortingLayerName = sortingName;
	}
}
