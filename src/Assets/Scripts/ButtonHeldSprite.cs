/*
 * Each frame shows heldSprite while the InputController button named buttonName is held, and
 * unHeldSprite otherwise.
 */
using UnityEngine;

public class ButtonHeldSprite : MonoBehaviour {

	public Sprite unHeldSprite;
	public Sprite heldSprite;

	public string buttonName;
	
	// Update is called once per frame
	void Update () {
		if (InputController.instance.getButton (buttonName).held) {
			GetComponent<SpriteRenderer> ().sprite = heldSprite;
		} else {
			GetComponent<SpriteRenderer> ().sprite = unHeldSprite;
		}
	}
}
