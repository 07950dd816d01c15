/*
 * Shows a thought text for a short or long time: showMessage sets the text and a hide time, and
 * Update hides the renderer once Time.time reaches it.
 */
using UnityEngine;

public class ThoughtController : MonoBehaviour {

	public enum DisplayLength {
		Short,
		Long
	}

	public static ThoughtController instance;
	public TextMesh thoughtText;
	public float shortTime = 2f;
	public float longTime = 5f;

	private float hideTime = 0;
	private Renderer thoughtRenderer;

	void Awake(){
		// The last instance to awake becomes the shared one.
		instance = this;
		thoughtRenderer = thoughtText.GetComponent<Renderer>();
	}

	void Update(){
		if(Time.time >= hideTime){
			thoughtRenderer.enabled = false;
		}
	}

	public void showMessage(string message){
		showMessage(message, DisplayLength.Short);
	}

	public void showMessage(string message, DisplayLength length){
		thoughtText.text = message;
		thoughtRenderer.enabled = true;
		hideTime = Time.time + (length == DisplayLength.Long ? longTime : shortTime);
	}
}
