/*
 * Turns mouse and keyboard or touch input into one per-frame model: a main and a secondary pointer
 * in DisplayInput, two movement axes, enter and inventory buttons, and edge flags for on-screen
 * ColliderButtons. Start builds the objects and publishes the static instance, so other scripts
 * can use it only after Start. Each Update first advances the double-tap listener, whose held
 * state turns the main press into the secondary pointer. It then fills the fields for the current
 * mode and raycasts the pointer to update every ColliderButton.
 */
using UnityEngine;

public class InputController : MonoBehaviour {

	public enum InputType { MouseKeyboard, Touch };

	public InputType input;
	public DisplayInput displayInput;
	public static InputController instance;


	public InputAxis vertical;
	public InputAxis horizontal;
	public InputButton enter;
	public InputButton inventory;
	public ColliderButton[] buttons;

	public DpadController dpad;

	public DoubleTapListener doubleTapListener;

	public float doubleTapTime = 0.2f;
	public float doubleTapDistance = 30f;

	void Start(){

		PointType mainPoint = null;
		PointType secPoint = null;
		switch (input) {
		case InputType.MouseKeyboard:
			mainPoint = new PointType (PointType.PType.Main, false, false, false, false);
			secPoint = new PointType (PointType.PType.Secondary, false, false, false, false);
			displayInput = new DisplayInput (mainPoint, secPoint);
			// Mouse and keyboard mode turns off the on-screen stick.
			if (dpad != null) {
				dpad.setEnabled (false);
			}
			break;
		case InputType.Touch:
			mainPoint = new PointType (PointType.PType.Main, false, false, false, false);
			secPoint = new PointType (PointType.PType.Secondary, false, false, false, false);
			break;
		}
		displayInput = new DisplayInput (mainPoint, secPoint);

		doubleTapListener = new DoubleTapListener (doubleTapTime, doubleTapDistance);

		vertical = new InputAxis();
		vertical.value = 0;
		horizontal = new InputAxis();
		horizontal.value = 0;
		enter = new InputButton();
		enter.onUp = false;
		enter.onDown = false;
		inventory = new InputButton();
		inventory.onUp = false;
		inventory.onDown = false;

		instance = this;


	}

	void Update(){
		if (doubleTapListener != null) {
			// Runs before the reads below so this frame's double-tap state is used.
			doubleTapListener.process (input);
		}

		switch (input) {
		case InputType.MouseKeyboard:

			displayInput.point = Input.mousePosition;

			// While a double click is held, the left button acts as secondary; otherwise the right
			// button is secondary. Main is active whenever secondary is not.
			if (doubleTapListener.isActive) {
				displayInput.sec.active = Input.GetMouseButton (0);
				displayInput.sec.held = Input.GetMouseButton (0);
				displayInput.sec.onDown = Input.GetMouseButtonDown (0);
				displayInput.sec.onUp = Input.GetMouseButtonUp (0);
			} else {
				displayInput.sec.active = Input.GetMouseButton (1);
				displayInput.sec.held = Input.GetMouseButton (1);
				displayInput.sec.onDown = Input.GetMouseButtonDown (1);
				displayInput.sec.onUp = Input.GetMouseButtonUp (1);
			}
			displayInput.main.active = !displayInput.sec.active;

			displayInput.main.held = Input.GetMouseButton (0) && !displayInput.sec.active;
			displayInput.main.onDown = Input.GetMouseButtonDown (0);
			displayInput.main.onUp = Input.GetMouseButtonUp (0);



			vertical.value = Input.GetAxis ("Vertical");
			vertical.held = Input.GetButton ("Vertical");
			horizontal.value = Input.GetAxis ("Horizontal");
			horizontal.held = Input.GetButton ("Horizontal");

			enter.onDown = Input.GetKeyDown(KeyCode.Return);
			enter.onUp = Input.GetKeyUp(KeyCode.Return);
			enter.held = Input.GetKey (KeyCode.Return);
			inventory.onDown = Input.GetButtonDown("Inventory");
			inventory.onUp = Input.GetButtonUp("Inventory");
			inventory.held = Input.GetButton ("Inventory");

			break;
		case InputType.Touch:
			// Only the first touch is read; during a double tap it becomes the secondary pointer
			// and main goes inactive.
			if (doubleTapListener.isActive) {
				displayInput.sec.active = true;
				displayInput.sec.held = true;
				displayInput.sec.onDown = Input.GetTouch (0).phase == TouchPhase.Began;
				displayInput.sec.onUp = Input.GetTouch (0).phase == TouchPhase.Ended;
			} else {
				displayInput.sec.active = false;
				displayInput.sec.held = false;
				displayInput.sec.onDown = false;
				displayInput.sec.onUp = false;
			}
			displayInput.main.active = (Input.touchCount > 0) && (!displayInput.sec.active);
			displayInput.main.held = (Input.touchCount > 0) && (!displayInput.sec.active);

			if (displayInput.main.active) {
				displayInput.main.onDown = Input.GetTouch (0).phase == TouchPhase.Began;
				displayInput.main.onUp = Input.GetTouch (0).phase == TouchPhase.Ended;
			} else {
				displayInput.main.onDown = false;
				displayInput.main.onUp = false;
			}

			// With no touch, the last point is kept for the raycast below.
			if (Input.touchCount > 0) {
				displayInput.point = Input.GetTouch (0).position;
			}
			if (dpad != null) {
				// While the stick is dragged, both pointers are cleared so the drag does not also
				// press buttons.
				if (dpad.isActive) {
					makeEmptyInput ();
					vertical.value = dpad.vertical;
					vertical.held = true;
					horizontal.value = dpad.horizontal;
					horizontal.held = true;
				} else {
					vertical.value = 0f;
					vertical.held = false;
					horizontal.value = 0f;
					horizontal.held = false;
				}
			}
			// Touch mode has no source for enter or inventory, so their edges are cleared.
			enter.onDown = false;
			enter.onUp = false;
			inventory.onDown = false;
			inventory.onUp = false;
			break;
		}

		RaycastHit2D pointHit;
		pointHit  = new RaycastHit2D ();
		// Without a main camera, pointHit keeps a default value with no collider.
		if (Camera.main != null) {
			pointHit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (displayInput.point), Vector2.zero);
		
		} 


		// Each button runs a small state machine: the first held frame over it sets onDown, later
		// frames clear onDown, and sliding off clears every flag with no click. A release ends the
		// press in one of two ways: here, when main.onUp arrives while main is still held, as on a
		// touch's Ended frame, or in the else branch on the first frame main is no longer held.
		// Both paths set onUp and play one click.
		for (int i = 0; i < buttons.Length; i++) {


			if (displayInput.main.held) {
				bool isPointHit = false;
				if (pointHit.collider == buttons [i].collider) {
					isPointHit = true;
				} 

				if (isPointHit) {
					if (!buttons [i].held) {
						buttons [i].onDown = true;
						buttons [i].onUp = false;
					}else{
						buttons[i].onDown = false;
					}
					buttons [i].held = true;

					if (displayInput.main.onUp) {
						buttons [i].onUp = true;
						buttons [i].held = false;
						SoundController.instance.makeClickSound();
					}

				} else {
					buttons [i].held = false;
					buttons [i].onUp = false;
					buttons [i].onDown = false;
				}
			
			} else {
				if (buttons [i].held) {
					buttons [i].held = false;
					buttons [i].onUp = true;
					buttons [i].onDown = false;
					SoundController.instance.makeClickSound();
				} else {
					buttons [i].held = false;
					buttons [i].onUp = false;
					buttons [i].onDown = false;
				}

			}
		}
	}

	/// <summary>
	/// Returns a copy, so callers cannot change the stored state; the first matching name wins, and
	/// an unknown name gives all false.
	/// </summary>
	public InputButton getButton(string buttonName){
		for (int i = 0; i < buttons.Length; i++) {
			if (buttons[i].buttonName == buttonName){
				return new InputButton(buttons[i].onDown, buttons[i].onUp, buttons[i].held);
			}
		}
		return new InputButton(false, false, false);
	}

	/// <summary>
	/// Clears only the pointer states; axes and buttons are untouched.
	/// </summary>
	public void makeEmptyInput(){
		displayInput.main.active = false;
		displayInput.main.held = false;
		displayInput.main.onDown = false;
		displayInput.main.onUp = false;
		displayInput.sec.active = false;
		displayInput.sec.held = false;
		displayInput.sec.onDown = false;
		displayInput.sec.onUp = false;
	}

}





/// <summary>
/// The pointer position in screen pixels plus the main and secondary pointer states.
/// </summary>
public class DisplayInput{
	public Vector2 point;
	public PointType main;
	public PointType sec;

	public DisplayInput(PointType main, PointType sec){
		this.main = main;
		this.sec = sec;
	}

}

/// <summary>
/// One pointer's flags: active means it is in use, held that it is down, and onDown and onUp mark
/// the frames where it starts and ends.
/// </summary>
public class PointType{
	public enum PType{ Main, Secondary };
	public PType pType;
	public bool active;
	public bool held;
	public bool onDown;
	public bool onUp;

	public PointType(PType pType, bool active, bool held, bool down, bool up){
		this.pType = pType;
		this.active = active;
		this.held = held;
		onDown = down;
		onUp = up;
	}
}
