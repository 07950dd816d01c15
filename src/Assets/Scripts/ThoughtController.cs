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

	void Awake(){
		instance = this;
	}

	void Update(){
		if(Time.time >= hideTime){
			thoughtText.GetComponent<Renderer>().enabled = false;
		}
	}

	public void showMessage(string message){
		showMessage(message, DisplayLength.Short);
	}

	public void showMessage(string message, DisplayLength length){
		thoughtText.text = message;
		thoughtText.GetComponent<Renderer>().enabled = true;
		hideTime = Time.time + (length == DisplayLength.Long ? longTime : shortTime);
	}
}
