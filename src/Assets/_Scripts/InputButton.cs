/*
 * Edge and held flags for one button; InputController fills these and returns fresh copies from
 * getButton.
 */
using UnityEngine;

public class InputButton {
	public bool onDown;
	public bool onUp;
	public bool held;

	public InputButton(){
		onDown = false;
		onUp = false;
		held = false;
	}

	public InputButton(bool onDown, bool onUp, bool held){
		this.onDown = onDown;
		this.onUp = onUp;
		this.held = held;
	}
}
