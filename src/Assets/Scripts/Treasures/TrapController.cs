/*
 * A trap that cycles Unset, Set, Triggered, then back to Unset. setTrap acts only from Unset,
 * triggerTrap only from Set and checkTrap only from Triggered. Each step also swaps the sprite,
 * shadow and tag, so the tag mirrors the state. getState and setState pack state, bait and catch
 * into one integer from 0 to 7.
 */
using UnityEngine;

public class TrapController : MonoBehaviour {



	public enum TrapState {
		Unset,
		Set,
		Triggered
	}

	public enum TrapSetFor {
		Bunny,
		Fox
	}

	public enum TrapContents {
		Bunny,
		Fox,
		Squirrel	
	}

	public TrapState state;
	public TrapSetFor setFor;
	public TrapContents caught;

	public Sprite setMeatTrapSprite;
	public Sprite setBerryTrapSprite;
	public Sprite unsetTrapSprite;
	public Sprite triggedTrapSprite;

	/// <summary>
	/// Whether a triggered trap actually holds an animal; triggerTrap sets it with a catchPercent
	/// roll.
	/// </summary>
	public bool hasContents;
	public float catchPercent = 0.5f;


	public void Start() {
		GetComponent<Renderer> ().sortingLayerName = "GroundObjects";
		// Lower on screen draws in front; y = 1.5 gives order -15.
		GetComponent<Renderer> ().sortingOrder = Mathf.RoundToInt(transform.position.y * -10);
	}

	public void setTrap(TrapSetFor setFor) {
		if( state == TrapState.Unset ) {
			state = TrapState.Set;
			this.setFor = setFor;

			switch(setFor) {
			case TrapSetFor.Bunny:
				transform.tag = "SetTrap";
				transform.GetComponent<SpriteRenderer>().sprite = setBerryTrapSprite;
				transform.GetComponent<ShadowCreator>().setShadowSprite(setBerryTrapSprite);
				break;
			case TrapSetFor.Fox:
				transform.tag = "SetTrapFox";
				transform.GetComponent<SpriteRenderer>().sprite = setMeatTrapSprite;
				transform.GetComponent<ShadowCreator>().setShadowSprite(setMeatTrapSprite);
				break;
			}
		}
	}

	public void checkTrap() {
		if(state == TrapState.Triggered) {
			state = TrapState.Unset;
			transform.GetComponent<SpriteRenderer>().sprite = unsetTrapSprite;
			transform.GetComponent<ShadowCreator>().setShadowSprite(unsetTrapSprite);

			transform.tag = "UnsetTrap";

			if(hasContents) {
				switch(caught) {
				case TrapContents.Bunny:
					// Items are created through the HUD object found by name, each 0.5 units right
					// of the trap; a bunny gives meat and fur.
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.RawRabbit, 1), transform.position + new Vector3(0.5f, 0f, 0f));
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem(new InventoryItem(InventoryItem.Item.Fur, 1), transform.position + new Vector3(0.5f, 0f, 0f));
					break;
				case TrapContents.Fox:
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.RawFox, 1), transform.position + new Vector3(0.5f, 0f, 0f));
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.FoxPelt, 1), transform.position + new Vector3(0.5f, 0f, 0f));
					break;
				// A squirrel yields one RawRabbit and no fur or pelt.
				case TrapContents.Squirrel:
					GameObject.Find ("HUD").transform.GetComponent<HUDController> ().createDroppedItem (new InventoryItem (InventoryItem.Item.RawRabbit, 1), transform.position + new Vector3(0.5f, 0f, 0f));
					break;
				}
			}

			// Cleared so the next trigger starts empty; with the state now Unset, further checks
			// drop nothing.
			hasContents = false;
		}
	}

	public bool triggerTrap(TrapContents type) {
		if (state == TrapState.Set) {
			state = TrapState.Triggered;
			caught = type;

			transform.GetComponent<SpriteRenderer>().sprite = triggedTrapSprite;
			transform.GetComponent<ShadowCreator>().setShadowSprite(triggedTrapSprite);

			transform.tag = "TriggeredTrap";
			// The return value tells the caller whether an animal was caught; with catchPercent
			// 0.5, about half of the triggers catch one.
			hasContents = Random.value < catchPercent;
			return hasContents;
		}
		return false;
	}

	/// <summary>
	/// Rebuilds a saved code by replaying setTrap and then triggerTrap, which take effect only from
	/// Unset and Set, and then overwrites the random hasContents. Codes 3 to 7 mean an empty bunny
	/// trap, a caught bunny, an empty fox trap, a caught fox and a squirrel in a bunny trap. Id 0
	/// sets only the state field, and unknown ids change nothing.
	/// </summary>
	public void setState(int id) {
		if(id == 0) {
			state = TrapState.Unset;
		} else if ( id == 1) {
			setTrap (TrapSetFor.Bunny);
		} else if ( id == 2) {
			setTrap(TrapSetFor.Fox);
		}else if (id == 3) {
			setTrap (TrapSetFor.Bunny);
			triggerTrap (TrapContents.Bunny);
			hasContents = false;
		} else if (id == 4) {
			setTrap (TrapSetFor.Bunny);
			triggerTrap (TrapContents.Bunny);
			hasContents = true;
		}else if (id == 5) {
			setTrap (TrapSetFor.Fox);
			triggerTrap (TrapContents.Fox);
			hasContents = false;
		} else if (id == 6) {
			setTrap (TrapSetFor.Fox);
			triggerTrap (TrapContents.Fox);
			hasContents = true;
		} else if (id == 7) {
			setTrap (TrapSetFor.Bunny);
			triggerTrap (TrapContents.Squirrel);
			hasContents = true;
		} 
	}

	/// <summary>
	/// Inverse of setState: Triggered, set for Fox, caught Fox and hasContents true gives 6.
	/// Combinations not listed, such as a fox caught in a bunny-set trap, fall through to 0.
	/// </summary>
	public int getState() {
		if (state == TrapState.Unset) {
			return 0;
		} else if (state == TrapState.Set && setFor == TrapSetFor.Bunny) {
			return 1;
		} else if(state == TrapState.Set && setFor == TrapSetFor.Fox) {
			return 2;
		}else if(state == TrapState.Triggered && setFor == TrapSetFor.Bunny && hasContents == false) {
			return 3;
		} else if(state == TrapState.Triggered && setFor == TrapSetFor.Bunny && caught == TrapContents.Bunny && hasContents == true) {
			return 4;
		} else if(state == TrapState.Triggered && setFor == TrapSetFor.Fox && hasContents == false) {
			return 5;
		} else if(state == TrapState.Triggered && setFor == TrapSetFor.Fox && caught == TrapContents.Fox && hasContents == true) {
			return 6;
		} else if(state == TrapState.Triggered && setFor == TrapSetFor.Bunny && caught == TrapContents.Squirrel && hasContents == true) {
			return 7;
		}

		return 0;
	}
}
