/*
 * Draws a line renderer along a smoothed curve one vertex at a time, scaling its texture so the
 * dots keep even spacing. startDottedLines samples a Bezier curve through positions, reverses it
 * if needed, and starts makeLine. makeLine adds a vertex every perIncrement seconds until
 * percentWay of the samples is drawn, then clears traveling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateDottedLine : MonoBehaviour {

	public LineRenderer lineRenderer;
	public int sortingOrder;
	public Vector3[] positions;

	public bool traveling = false;

	public float smooth = 20f;
	public float dotAmount = 3f;

	public float perIncrement = 0.05f;


	void Start () {
		lineRenderer.sortingLayerName = "Menu";
		lineRenderer.sortingOrder = sortingOrder;
		lineRenderer.SetVertexCount (1);
		lineRenderer.SetPosition (0, positions [0]);
	}

	public void startDottedLines(bool forward, float percentWay){
		traveling = true;
		Vector3[] middleIndices = MakeSmoothCurve(positions, smooth);
		Debug.Log (middleIndices.Length);

		Vector3[] indices = new Vector3[middleIndices.Length];
		if (forward) {
			for (int i = 0; i < indices.Length; i++) {
				indices[i] = middleIndices[i];
			}

		} else {
			for (int i = 0; i < indices.Length; i++) {
				indices[i] = middleIndices[indices.Length -1- i];
			}
		}

			
		lineRenderer.SetVertexCount (1);
		lineRenderer.SetPosition (0, indices[0]);
		StartCoroutine (makeLine(indices, percentWay));

	}

	IEnumerator makeLine(Vector3[] pos, float percentWay){
		int index = 1;
		// Example: 80 samples with percentWay 0.5 give toIndex 40, so 40 vertices are drawn; at
		// perIncrement 0.05 that takes about 2 s.
		int toIndex = Mathf.FloorToInt (pos.Length * percentWay);

		float distance = 0f;

		while (index < toIndex) {
			distance += Vector3.Distance(pos[index], pos[index - 1]);

			// Texture tiling grows with the drawn length, one repeat per dotAmount units, so the
			// dots do not stretch as the line gets longer.
			lineRenderer.material.mainTextureScale = new Vector2(distance / dotAmount, 1f);
	
			lineRenderer.SetVertexCount (index + 1);
			lineRenderer.SetPosition (index, pos [index]);
			index++;
			yield return new WaitForSeconds (perIncrement);
		}
		traveling = false;
	}


	/// <summary>
	/// Evaluates one Bezier curve that uses every input point as a control point, by De Casteljau's
	/// repeated blending of neighbours.
	/// </summary>
	public static Vector3[] MakeSmoothCurve(Vector3[] arrayToCurve, float smoothness){
		
		List<Vector3> points;
		List<Vector3> curvedPoints;
		int pointsLength = 0;
		int curvedLength = 0;
		
		if(smoothness < 1.0f) smoothness = 1.0f;
		
		pointsLength = arrayToCurve.Length;
		
		// Example: 4 points with smoothness 20 give curvedLength 79 and 80 samples, with t running
		// from 0 to 1 inclusive.
		curvedLength = (pointsLength*Mathf.RoundToInt(smoothness))-1;
		curvedPoints = new List<Vector3>(curvedLength);
		
		float t = 0.0f;
		for(int pointInTimeOnCurve = 0;pointInTimeOnCurve < curvedLength+1;pointInTimeOnCurve++){
			t = Mathf.InverseLerp(0,curvedLength,pointInTimeOnCurve);
			
			// The control points are copied fresh for each sample because the blending overwrites
			// them.
			points = new List<Vector3>(arrayToCurve);
			
			for(int j = pointsLength-1; j > 0; j--){
				for(int i = 0; i < j; i++){
					points[i] = (1-t)*points[i] + t*points[i+1];
				}
			}
			curvedPoints.Add(points[0]);
		}
		return(curvedPoints.ToArray());
	}
}
