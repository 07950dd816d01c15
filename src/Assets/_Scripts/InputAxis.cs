/*
 * Holds one movement axis value and whether it is held, filled each frame by InputController.
 */
using UnityEngine;

public class InputAxis {

	public float value;
	public bool held;
}
