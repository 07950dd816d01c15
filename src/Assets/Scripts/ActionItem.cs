/*
 * Pairs an action kind with a fatigue value and works out which scene object that action would
 * apply to, given the pointer position and the inventory. getObjectToPerform raycasts at the
 * display input point only while the main input is active. It returns null at once if a menu
 * button is under the pointer, or a cabin door for anything but OpenCabin. It then switches on the
 * action. Most cases require a specific item in the slot at HUDController.equipedIndex and return
 * the first hit with a matching tag. The slingshot, bow and fishing cases also scan slots 0 to 10
 * for ammunition or bait and let HUDController.getAimAt choose the target.
 */
using UnityEngine;

[System.Serializable]
public class ActionItem
{

	public float fatigue;

	public ActionItem.Action action;

	public ActionItem (ActionItem.Action action) {
		this.action = action;
	}

	/// <summary>
	/// Values are explicit; Unity serializes enum fields as their integer, so renumbering would
	/// change what existing serialized ActionItems mean.
	/// </summary>
	public enum Action
	{
		Nothing = 0,
		ChopDownTree = 1,
		PickBerries = 2,
		PickUpItem = 3,
		SetTrap = 4,
		CheckTrap = 5,
		CookRabbit = 6,
		PlaceLog = 7,
		PlaceStick = 8,
		LightFire = 9,
		EatRabbit = 10,
		EatBerry = 11,
		SetTrapFox = 12,
		CookFox = 13,
		EatFox = 14,
		EatEnergyBar = 15,

		FireSlingshot = 16,
		FireArrow = 17,

		OpenCabin = 18,

		PickFireWeed = 19,
		EatFireWeed = 20,

		CastFishingRod = 21,

		CookRawfish = 22,
		EatFish = 23
	}

	/// <summary>
	/// Returns the transform the action should act on, or null when it cannot be performed here.
	/// items must hold at least 11 entries for the slingshot, bow and fishing cases, and
	/// HUDController.equipedIndex must be a valid index into it.
	/// </summary>
	public Transform getObjectToPerform (InventoryItem[] items) {

		// Left empty when input is inactive, so every tag search below finds nothing; the aiming
		// cases can still call getAimAt.
		RaycastHit2D[] hits = new RaycastHit2D[0];
		if (InputController.instance.displayInput.main.active) {
			// A zero direction turns the raycast into a point query that returns every collider
			// containing the pointer's world point.
			hits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), Vector2.zero);
		}

		for (int i = 0; i<hits.Length; i++) {
			//check if showing the menu
			if(hits[i].collider.transform.tag.Equals("MenuButton") || (action!=Action.OpenCabin && hits[i].transform.tag.Equals("CabinDoor"))) {
				return null;
			}
		}

		switch (action) {
		case Action.Nothing:
			{
				return null;
			}
		case Action.ChopDownTree:
			{

				//get tool held
				bool res = false;
				// Chopping requires the axe in the equipped slot; only then are hits searched for
				// a Tree.
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Axe) {
					res = true;
				}

				if (res) {

					for (int i = 0; i<hits.Length; i++) {
						if (hits [i].transform.tag == "Tree") {
							return hits [i].transform;
						}
					}
				}

				return null;
			}

		case Action.PickBerries:
			{
				for (int i = 0; i<hits.Length; i++) {
					if (hits [i].transform.tag == "BerryBush") {
						return hits [i].transform;
					}
				}

				return null;
			}

		case Action.PickUpItem:
			{

				for (int i = 0; i<hits.Length; i++) {
					if (hits [i].transform.tag == "DroppedItem") {
						return hits [i].transform;
					}
				}

				return null;
			}

		case Action.SetTrap:
			{
				bool res = false;
				// Traps are baited with a berry here and with a raw rabbit for SetTrapFox.
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Berry) {
					res = true;
				}

				if (res) {
					
					for (int i = 0; i<hits.Length; i++) {
						if (hits [i].transform.tag == "UnsetTrap") {
							return hits [i].transform;
						}
					}
				}
				return null;
			}

		case Action.SetTrapFox:
			{
				bool res = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.RawRabbit) {
					res = true;
				}

				if (res) {
					
					for (int i = 0; i<hits.Length; i++) {
						if (hits [i].transform.tag == "UnsetTrap") {
							return hits [i].transform;
						}
					}
				}
				return null;
			}

		case Action.CheckTrap:
			{
				for (int i = 0; i<hits.Length; i++) {
					if (hits [i].transform.tag == "TriggeredTrap") {
						return hits [i].transform;
					}
				}
				return null;
			}

		case Action.CookRabbit:
			{
				bool res = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.RawRabbit) {
					res = true;
				}

				if (res) {
				
					for (int i = 0; i<hits.Length; i++) {
						// Cooking requires a burning fire (FireController.onFire), unlike placing
						// logs or sticks or lighting, which accept any Fire-tagged object.
						if (hits [i].transform.tag == "Fire" && hits [i].transform.GetComponent<FireController> ().onFire) {
							return hits [i].transform;
						}
					}
				}

				return null;
			}

		case Action.CookFox:
			{
				bool res = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.RawFox) {
					res = true;
				}

				if (res) {
					
					for (int i = 0; i<hits.Length; i++) {
						if (hits [i].transform.tag == "Fire" && hits [i].transform.GetComponent<FireController> ().onFire) {
							return hits [i].transform;
						}
					}
				}

				return null;
			}

		case Action.CookRawfish:
			{
				bool res = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.RawFish) {
					res = true;
				}

				if (res) {
					
					for (int i = 0; i<hits.Length; i++) {
						if (hits [i].transform.tag == "Fire" && hits [i].transform.GetComponent<FireController> ().onFire) {
							return hits [i].transform;
						}
					}
				}
				return null;
			}

		case Action.PlaceLog:
			{

				bool res = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Log) {
					res = true;
				}

				if (res) {
					
					for (int i = 0; i<hits.Length; i++) {
						if (hits [i].transform.tag == "Fire") {
							return hits [i].transform;
						}
					}
				}

				return null;
			}

		case Action.PlaceStick:
			{

				bool res = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Stick) {
					res = true;
				}

				if (res) {
					
					for (int i = 0; i<hits.Length; i++) {
						if (hits [i].transform.tag == "Fire") {
							return hits [i].transform;
						}
					}
				}

				return null;
			}

		case Action.LightFire:
			{

				bool res = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Match) {
					res = true;
				}

				if (res) {
					
					for (int i = 0; i<hits.Length; i++) {
						if (hits [i].transform.tag == "Fire") {
							return hits [i].transform;
						}
					}
				}

				return null;
			}

		case Action.FireSlingshot:
			{
				bool res = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.SlingShot) {
					res = true;
				}

				bool ammo = false;
				// Ammo may sit in any of slots 0 to 10, not just the equipped one.
				for (int i = 0; i<11; i++) {
					if (items [i].item == InventoryItem.Item.Pebble) {
						ammo = true;
					}
				}

				Transform selected = null;
				if (ammo && res) {
					// The target comes from HUDController.getAimAt at the pointer's world point;
					// this passes false where the fishing case passes true.
					selected = HUDController.instance.getAimAt (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), false);
				}
				return selected;
			}

		case Action.FireArrow:
			{
				bool res = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.Bow) {
					res = true;
				}

				bool ammo = false;
				for (int i = 0; i<11; i++) {
					if (items [i].item == InventoryItem.Item.Arrow) {
						ammo = true;
					}
				}

				bool menu = false;
				for (int i = 0; i<hits.Length; i++) {
					if(hits[i].collider.transform.tag.Equals("MenuButton") || hits[i].transform.tag.Equals("CabinDoor")) {
						menu = true;
					}
				}

				Transform selected = null;
				if (ammo && res && !menu) {
					selected = HUDController.instance.getAimAt (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), false);
				}
				return selected;
			}

		case Action.OpenCabin:
			{
				for (int i = 0; i<hits.Length; i++) {
					if (hits [i].transform.tag == "CabinDoor") {
						return hits [i].transform;
					}
				}

				return null;
			}

		case Action.PickFireWeed:
			{
				for (int i = 0; i<hits.Length; i++) {
					// Skips Fireweed-tagged objects without a FireweedController and plants
					// already picked.
					if (hits [i].transform.tag == "Fireweed" && hits [i].transform.GetComponent<FireweedController> ()!=null && !hits [i].transform.GetComponent<FireweedController> ().picked) {
						return hits [i].transform;
					}
				}

				return null;
			}

		case Action.CastFishingRod:
			{
				//get tool held
				bool hold = false;
				if (items [HUDController.equipedIndex].item == InventoryItem.Item.FishingPole) {
					hold = true;
				}

				bool worms = false;
				for (int i = 0; i<11; i++) {
					if (items [i].item == InventoryItem.Item.EarthWorm) {
						worms = true;
					}
				}

				bool lake = false;
				for (int i = 0; i<hits.Length; i++) {
					if (hits [i].collider.transform.tag.Equals ("Lake")) {
						lake = true;
					}
				}
				for (int i = 0; i<hits.Length; i++) {
					if (hits [i].collider.transform.tag.Equals ("MenuButton") || hits [i].transform.tag.Equals ("CabinDoor")) {
						lake = false;
					}
				}

				// Shows a hint as a side effect whenever the rod is held over the lake with no
				// worms in slots 0 to 10; the method still returns null in that case.
				if(hold && !worms && lake) {
					ThoughtController.instance.showMessage("You need Earth Worms", ThoughtController.DisplayLength.Short);
				}

				Transform selected = null;
				if (hold && worms && lake) {
					selected = HUDController.instance.getAimAt (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), true);
				}
				return selected;
			}

		// Reached by every eat action (rabbit, berry, fox, energy bar, fireweed, fish); none of
		// them targets a scene object.
		default:
			return null;
		}

	}
}
