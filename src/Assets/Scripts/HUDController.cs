/*
 * Runs the player's inventory HUD and the timed actions that items and world objects trigger.
 * Every frame, Update redraws the equipped-item icon, turns pointer presses into drags or
 * crafting, and reads the equip keys. Dragged icons end in snapToPosition, which tries onItemDrop
 * first. onItemDrop either places a world object or starts an action through performAction. Each
 * action is a coroutine started by name, and stopPerformingAction can cancel it by that same name.
 * The items array, performingAction, and the currentlyPerforming fields are shared between the
 * menus, the drag code and the action coroutines, and each coroutine clears that state through
 * endPerformAction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HUDController : MonoBehaviour {
	public float proximityActionRange = 2.0f;

	public PlayerController playerController;
	public Transform player;
	/// <summary>
	/// Slot positions indexed the same as items. Slots 0–8 form the bar that the number keys
	/// select. Slots 9 and 10 are checked against leftEquipInvalidRenderer and
	/// rightEquipInvalidRenderer during a drag. Slots 11–22 are camp storage, used only near the
	/// cabin, and slots 23–25 are the crafting inputs.
	/// </summary>
	public Transform[] inventorySlots;
	public Transform[] bagBackgrounds;
	public Transform[] craftBackgrounds;
	public Transform itemPrefab;
	public Transform equipedIcon;
	public bool open = false;
	/// <summary>
	/// Parallel to inventorySlots: items[i] is the stack held in slot i. An empty slot holds an
	/// InventoryItem whose item is None, so code tests `.item` instead of checking for null.
	/// </summary>
	public InventoryItem[] items;
	public Sprite[] inventorySprites;
	/// <summary>
	/// Indexed by the integer value of InventoryItem.Item, so it needs an entry for every enum
	/// value that can reach slots 0–8.
	/// </summary>
	public float[] itemWeight;
	/// <summary>
	/// Scanned in array order by canDoAction and tryActionSelectedObject, so the first entry whose
	/// getObjectToPerform returns an object wins.
	/// </summary>
	public ActionItem[] ALL_ACTIONS;
	public Transform droppedPrefab;
	public Transform woodChopPrefab;
	public bool performingAction;
	public Transform[] campBackgrounds;
	public bool dragging = false;
	/// <summary>
	/// The transform under the pointer while startDrag runs. Update passes its item to
	/// findClosestSlot so the highlight only lands on slots that item may enter.
	/// </summary>
	private Transform draggingItem = null;
	public bool craftingMenuOpen = false;
	public Transform highlightObject;
	public Transform trapPrefab;
	public Transform snarePrefab;
	public Transform amountEquipedTransform;
	public Transform bigRockPrefab;
	public CraftingOutputController craftingController;
	public Transform eatObjectTransform;
	public Color eatBerryColor;
	public Color eatMeatColor;
	public MainMenuController mainMainController;
	public Transform aimAt;
	/// <summary>
	/// Assigned in Start, not Awake, so it stays null until this component's Start has run.
	/// </summary>
	public static HUDController instance;
	public Transform pebblePrefab;
	public Transform arrowPrefab;
	public Transform openCraftingMenuButton;
	public SpriteRenderer leftEquipInvalidRenderer;
	public SpriteRenderer rightEquipInvalidRenderer;
	/// <summary>
	/// Largest world distance at which findClosestSlot still reports a slot. Anything farther
	/// returns -1 and counts as a drop on the ground.
	/// </summary>
	public float snapRadius = 0.3f;
	/// <summary>
	/// A world item can only be grabbed while it lies within this distance of this controller.
	/// Inventory icons are exempt because isTemporaryItem lets them through.
	/// </summary>
	public float grabDroppedItemDistance = 4f;
	public Color fireWeedColor;
	public float fireWeedHunger;

	public Transform bobberPrefab;
	public Transform wormPrefab;

	/// <summary>
	/// Icon instances spawned by createInventoryItem while the bag is open. startDrag removes an
	/// icon from this list when it is lifted out of its slot, so destoryTempItems will not destroy
	/// the object being dragged.
	/// </summary>
	private List<Transform> temporaryItems = new List<Transform>();
	/// <summary>
	/// Arrival tolerance for the walk loops. The player keeps moving until the remaining distance,
	/// plus any target half-width, is at most this value.
	/// </summary>
	public float buffer = 0.05f;
	/// <summary>
	/// Radius around the cabin point used by isCloseToCamp. That point is the cabin's position
	/// raised by one unit.
	/// </summary>
	public float CABIN_MENU_DISTANCE = 2f;
	/// <summary>
	/// Sorting order given to a dragged item's sprite. Its amount label gets this value plus one,
	/// so the number draws on top of the sprite.
	/// </summary>
	public int itemSortingLayer = 3;

	//// How much it takes to make each this much hunger.
	public float logFireAmount = 1;
	public float stickFireAmount = 0.2f;
	public float rabbitHunger = 15f;
	public float berryHunger = 3f;
	public float foxHunger = 30f;
	public float fishHunger = 20f;
	public float energyHunger = 10;
	public float energyFatigue = 10;

	public float eatTimeLength = 3f;

	public float randomAccruacySlingshot = 0.5f;
	/// <summary>
	/// Index into items of the equipped stack. The keys and the cycle button keep it within 0–8.
	/// Being static, it is shared by every instance.
	/// </summary>
	public static int equipedIndex = 0;

	//// Fishing
	public float castSpeed = 5f;
	/// <summary>
	/// Used for reeling in: castFishingRod multiplies it by Time.deltaTime to get how far the
	/// bobber moves each frame while it has no fish.
	/// </summary>
	public float reelSpeed = 1f;

	/// <summary>
	/// Line sag runs from 0 to sagMax and changes by sagVelocity per second. drawFishLine lowers
	/// the line's midpoint by sagAmount × sag.
	/// </summary>
	public float sagVelocity = 2f;
	public float sagMax = 1;
	public float sagAmount = 0.5f;
	public float sagSmoothness = 10;

	/// <summary>
	/// The cast arc passes through a midpoint raised by lobAmount. lobSmoothness is passed to
	/// MakeSmoothCurve, and lobClose is how near the bobber must get to a curve point before moving
	/// on to the next one.
	/// </summary>
	public float lobAmount = 1.5f;
	public float lobSmoothness = 10;
	public float lobClose = 0.1f;

	/// <summary>
	/// Snapshot of the running action, set by performAction before its coroutine starts.
	/// endPerformAction reads it to charge fatigue, and stopPerformingAction reads it to return a
	/// consumed item.
	/// </summary>
	private ActionItem currentlyPerformingAction;
	private Transform currentlyPerformingObject;
	/// <summary>
	/// Name of the running coroutine. Each coroutine writes its own name first, and StartCoroutine
	/// runs up to the first yield at once, so the name is set before performAction returns.
	/// </summary>
	private string currentlyPerformingRoutine;
	private bool currentlyPerformingUseItem;

	void Awake(){
		Debug.Log ("Awake!");
	}

	/// <summary>
	/// Spawns a fresh aim marker at the point, shifted by a random offset inside a circle of radius
	/// randomAccruacySlingshot unless perfect is set. The z value is forced to 0. The caller owns
	/// the returned instance. castFishingRod destroys the marker it receives.
	/// </summary>
	public Transform getAimAt(Vector3 point, bool perfect) {
		Vector2 tinyOffset = Vector2.zero;
		if (!perfect) {
			tinyOffset = Random.insideUnitCircle * randomAccruacySlingshot;
		}

		return Instantiate (aimAt, new Vector3 (point.x + tinyOffset.x, point.y + tinyOffset.y, 0), Quaternion.identity) as Transform;
	}

	/// <summary>
	/// Shows the crafting backgrounds and turns on the colliders of crafting slots 23–25 so items
	/// can be dropped there. It then turns off the open button's collider so the button cannot be
	/// triggered again.
	/// </summary>
	public void openCraftingMenu(){
		craftingMenuOpen = true;
		PlayerNudger.instance.craftedOpen ();
		for (int i = 0; i < craftBackgrounds.Length; i++) {
			if (craftBackgrounds[i].transform.GetComponent<SpriteRenderer> () != null) {
				craftBackgrounds[i].transform.GetComponent<SpriteRenderer>().enabled = true;
			}
			if (craftBackgrounds[i].GetComponent<Collider2D> () != null) {
				craftBackgrounds[i].GetComponent<Collider2D>().enabled = true;
			}
		}
		
		// Only the three crafting input slots are enabled here. Their contents are drawn by
		// createTempItems whenever craftingMenuOpen is true.
		for (int i = 23; i < 26; i++) {
			if (inventorySlots[i].GetComponent<Collider2D>() != null){
				inventorySlots[i].GetComponent<Collider2D>().enabled = true;
			}
		}
		openCraftingMenuButton.GetComponent<Collider2D> ().enabled = false;
	}

	/// <summary>
	/// Builds the bag view. It cancels any running action, shows the bag and (near the cabin) the
	/// camp backgrounds, spawns the icons, and enables the slot colliders that findClosestSlot and
	/// snapToPosition rely on.
	/// </summary>
	public void openInventory(){
		PlayerNudger.instance.openedInventory();
		// PlayerNudger is notified even when the main menu blocks the bag from opening.
		if(mainMainController.isMenuOpen()){
			return;
		}

		// The parameterless overload passes true, so even a fishing cast is stopped and its flags
		// are reset before the bag appears.
		if (performingAction) {
			stopPerformingAction();
		}
		open = true;
		for (int i = 0; i < bagBackgrounds.Length; i++) {
			bagBackgrounds[i].transform.GetComponent<SpriteRenderer>().enabled = true;
			if(bagBackgrounds[i].GetComponent<Collider2D>() != null){
				bagBackgrounds[i].GetComponent<Collider2D>().enabled = true;
			}
		}
		createTempItems ();
		if (isCloseToCamp()) {
			for (int i = 0; i < campBackgrounds.Length; i++) {
				campBackgrounds[i].transform.GetComponent<SpriteRenderer>().enabled = true;
				if(campBackgrounds[i].GetComponent<Collider2D>() != null){
					campBackgrounds[i].GetComponent<Collider2D>().enabled = true;
				}
			}
		}

		if (craftingMenuOpen) {
			openCraftingMenu ();
		} else {
			openCraftingMenuButton.transform.GetComponent<SpriteRenderer>().enabled = true;
			openCraftingMenuButton.GetComponent<Collider2D> ().enabled = true;
		}

		// Slots 0–10 are always enabled when the bag opens. The camp slots 11–22 are enabled only
		// when isCloseToCamp holds, matching which slots createTempItems filled.
		for (int i = 0; i < 11; i++) {
			inventorySlots[i].GetComponent<Collider2D>().enabled = true;
		}
		if (isCloseToCamp()) {
			for (int i = 11; i < 23; i++) {
				if(inventorySlots[i].GetComponent<Collider2D>() != null){
					inventorySlots[i].GetComponent<Collider2D>().enabled = true;
				}
			}
		}
		highlightObject.transform.GetComponent<SpriteRenderer> ().enabled = true;
	}

	/// <summary>
	/// Looks up the Cabin-tagged object on every call. Example: cabin at (5,2) gives the point
	/// (5,3); with this object at (5,4.5) the distance is 1.5, which is below the default 2, so the
	/// result is true.
	/// </summary>
	public bool isCloseToCamp(){
		Vector3 cabinPosition = GameObject.FindGameObjectWithTag ("Cabin").transform.position;
		cabinPosition.y = cabinPosition.y + 1;
		return Vector3.Distance (cabinPosition, transform.position) < CABIN_MENU_DISTANCE;
	}

	public void stopPerformingAction(){
		stopPerformingAction (true);
	}

	/// <summary>
	/// With overrideAction false, a fishing cast keeps running. Otherwise the player's control and
	/// animation come back and the named coroutine is stopped. If the action took its item from a
	/// dropped stack rather than the equipped slot, one unit of that item is put back on the
	/// ground.
	/// </summary>
	public void stopPerformingAction(bool overrideAction){
		// Fishing only ends from inside castFishingRod, which also clears canOverrideAction. Only
		// a forced stop (overrideAction true) can break into it.
		if (!overrideAction && currentlyPerformingRoutine != null && currentlyPerformingRoutine.Equals ("castFishingRod")) {
			return;
		}
		if (performingAction) {
			performingAction = false;
			playerController.canAnimate = true;
			playerController.canControl = true;
			// StopCoroutine with a string only halts coroutines that were started by that name,
			// which is why performAction starts every action with the string form.
			StopCoroutine(currentlyPerformingRoutine);

			// When useItem is false, onItemDrop has already called removeItemsFromDropped.
			// Dropping one unit just past the right edge of the parent's collider returns what was
			// spent. The eat actions also hide the eating sprite, which their coroutine would
			// otherwise switch off.
			if(!currentlyPerformingUseItem){
				switch(currentlyPerformingAction.action){
				case ActionItem.Action.CookRabbit:
					createDroppedItem(new InventoryItem(InventoryItem.Item.RawRabbit,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					break;
				case ActionItem.Action.CookRawfish:
					createDroppedItem(new InventoryItem(InventoryItem.Item.RawFish,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					break;
				case ActionItem.Action.CookFox:
					createDroppedItem(new InventoryItem(InventoryItem.Item.RawFox,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					break;
				case ActionItem.Action.PlaceLog:
					createDroppedItem(new InventoryItem(InventoryItem.Item.Log,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					break;
				case ActionItem.Action.PlaceStick:
					createDroppedItem(new InventoryItem(InventoryItem.Item.Stick,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					break;
				case ActionItem.Action.LightFire:
					createDroppedItem(new InventoryItem(InventoryItem.Item.Match,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					break;
				case ActionItem.Action.SetTrap:
					createDroppedItem(new InventoryItem(InventoryItem.Item.Berry,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					break;
				case ActionItem.Action.SetTrapFox:
					createDroppedItem(new InventoryItem(InventoryItem.Item.RawRabbit,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					break;
				case ActionItem.Action.EatRabbit:
					createDroppedItem(new InventoryItem(InventoryItem.Item.CookedRabbit,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					stopEating();
					break;
				case ActionItem.Action.EatFish:
					createDroppedItem(new InventoryItem(InventoryItem.Item.CookedFish,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					stopEating();
					break;
				case ActionItem.Action.EatFireWeed:
					createDroppedItem(new InventoryItem(InventoryItem.Item.Fireweed,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					stopEating();
					break;
				case ActionItem.Action.EatBerry:
					createDroppedItem(new InventoryItem(InventoryItem.Item.Berry,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					stopEating();
					break;
				case ActionItem.Action.EatFox:
					createDroppedItem(new InventoryItem(InventoryItem.Item.CookedFox,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					stopEating();
					break;
				case ActionItem.Action.EatEnergyBar:
					createDroppedItem(new InventoryItem(InventoryItem.Item.EnergyBar,1),transform.position + new Vector3(transform.parent.GetComponent<Collider2D>().bounds.extents.x+0.1f,0,0));
					stopEating();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns crafting inputs to the bag, disables every slot collider and background, hides the
	/// highlight and the open button, and destroys the icons. The slot contents in items are kept.
	/// </summary>
	public void closeInventory(){
		open = false;
		// craftingMenuOpen is cleared before crafting slots 23–25 are emptied, so addItem cannot
		// put items back into them. Anything that finds no room goes on the ground half a unit
		// below.
		craftingMenuOpen = false;

		// Each crafting slot is cleared before re-adding its stack, so the combine pass of addItem
		// cannot match the stack against itself.
		for (int i = 23; i < 26; i++) {
			if(items[i].item!=InventoryItem.Item.None){
				InventoryItem tempItem = items[i];
				items[i] = new InventoryItem();
				if(!addItem(tempItem,true)){
					createDroppedItem(tempItem, transform.position - new Vector3(0,0.5f,0));
				}
			}
		}

		for (int i = 0; i < inventorySlots.Length; i++) {
			if(inventorySlots[i].GetComponent<Collider2D>() != null){
				inventorySlots[i].GetComponent<Collider2D>().enabled = false;
			}
		}
		for (int i = 0; i < bagBackgrounds.Length; i++) {
			bagBackgrounds[i].transform.GetComponent<SpriteRenderer>().enabled = false;
			if(bagBackgrounds[i].GetComponent<Collider2D>() != null){
				bagBackgrounds[i].GetComponent<Collider2D>().enabled = false;
			}
		}

		for (int i = 0; i < campBackgrounds.Length; i++) {
			campBackgrounds[i].transform.GetComponent<SpriteRenderer>().enabled = false;
			if(campBackgrounds[i].GetComponent<Collider2D>() != null){
				campBackgrounds[i].GetComponent<Collider2D>().enabled = false;
			}
		}

		for (int i = 0; i < craftBackgrounds.Length; i++) {
			if(craftBackgrounds[i].transform.GetComponent<SpriteRenderer>() != null){
				craftBackgrounds[i].transform.GetComponent<SpriteRenderer>().enabled = false;
			}
			if(craftBackgrounds[i].GetComponent<Collider2D>() != null){
				craftBackgrounds[i].GetComponent<Collider2D>().enabled = false;
			}
		}
		highlightObject.transform.GetComponent<SpriteRenderer> ().enabled = false;
		// The highlight is parked on slot 0 so it starts from a known spot next time.
		highlightObject.transform.position = inventorySlots [0].position;

		openCraftingMenuButton.transform.GetComponent<SpriteRenderer>().enabled = false;
		openCraftingMenuButton.GetComponent<Collider2D> ().enabled = false;
		destoryTempItems ();
		leftEquipInvalidRenderer.enabled = false;
		rightEquipInvalidRenderer.enabled = false;
	}

	// Use this for initialization
	void Start () {
		// The amount label is moved to the HUD layer at order 3 so it draws over the world.
		instance = this;

		Debug.Log ("Start!");
		amountEquipedTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
		amountEquipedTransform.GetComponent<Renderer>().sortingOrder = 3;
	}
	
	// Update is called once per frame
	void Update () {
		// Draws the equipped stack every frame. Tools and the listed items are tilted 45°, the
		// fishing pole −45°, and anything else is upright.
		if (items [equipedIndex].item == InventoryItem.Item.None) {
			showSprite (equipedIcon, false);
			amountEquipedTransform.GetComponent<Renderer>().enabled = false;
		} else {
			showSprite (equipedIcon, true, inventorySprites[(int)items [equipedIndex].item]);
			equipedIcon.transform.localEulerAngles = new Vector3(0,0,0);
			switch(items[equipedIndex].item){
			case InventoryItem.Item.EnergyBar:
			case InventoryItem.Item.Bow:
			case InventoryItem.Item.Arrow:
			case InventoryItem.Item.Axe:
			case InventoryItem.Item.Stick:
			case InventoryItem.Item.Match:
				equipedIcon.transform.localEulerAngles = new Vector3(0,0,45);
				break;
			case InventoryItem.Item.FishingPole:
				equipedIcon.transform.localEulerAngles = new Vector3(0,0,-45);
				break;
			default: 
				break;
			}
			// The count label appears only for stacks of two or more. A stack of 1 shows just the
			// icon.
			if(items[equipedIndex].total < 2){
				amountEquipedTransform.GetComponent<Renderer>().enabled = false;
			} else {
				amountEquipedTransform.GetComponent<Renderer>().enabled = true;
				amountEquipedTransform.GetComponent<TextMesh>().text = items [equipedIndex].total + "";
			}
		}

		if (open) {
			if (!dragging) {
				if (InputController.instance.displayInput.main.onDown || InputController.instance.displayInput.sec.onDown) {
					// The mask 1 << 8 makes the press ray hit only colliders on layer 8.
					RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), Vector2.zero, 0, 1 << 8);
					if (hit.collider != null) {
						// Crafting outputs are handled below. Other hits can be dragged only if
						// they are bag icons or lie within grabDroppedItemDistance of this
						// controller.
						if (hit.collider.transform.tag != "CraftingItem" && (isTemporaryItem (hit.collider.transform) || Vector2.Distance (transform.position, hit.collider.transform.position) < grabDroppedItemDistance)) {
							StartCoroutine (startDrag (hit.collider.transform));
						}
						if (hit.collider.transform.tag == "CraftingItem") {
							Debug.Log ("Craft!");
							// A recipe that needs the map pack shows the purchase prompt instead
							// of crafting. Otherwise craftItem spends the inputs, and the output
							// is spawned at the output slot without drop handling and handed
							// straight to startDrag.
							if(!craftingController.getRecipe().mustHaveMapPack || IAPController.instance.hasMapPack()) {
								Transform craftedItemTransform = createDroppedItem (craftItem (), hit.collider.transform.position, false);
								StartCoroutine (startDrag (craftedItemTransform));
							} else {
								IAPController.instance.promptForMapPack();
							}
						}
					} 
				}
			}
			// The highlight follows the slot nearest the pointer. While dragging, only slots that
			// accept the dragged item are considered. -1 means no slot is within snapRadius, so
			// the highlight is hidden.
			int closest = findClosestSlot(v3To2(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point)),true, dragging && draggingItem != null ? draggingItem.GetComponent<InventoryItemIndex>().item: null);
			if(closest == -1){
				highlightObject.transform.GetComponent<SpriteRenderer>().enabled = false;
			} else {
				highlightObject.transform.GetComponent<SpriteRenderer>().enabled = true;
				highlightObject.transform.position = inventorySlots[closest].position;
			}
			
			// Releasing the main button over no collider at all (any layer) counts as clicking
			// outside and closes the bag.
			if(InputController.instance.displayInput.main.onUp){
				RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), Vector2.zero);
				if(hit.collider == null) {
					closeInventory();
				}
			}
			if(InputController.instance.getButton("CraftingMenu").onUp){
				craftingMenuOpen = true;
				openCraftingMenu();
			}
		}
		keyPressEquip ();
	}

	/// <summary>
	/// Spends the inputs of the current recipe from crafting slots 23–25 and returns its output, or
	/// an empty item when there is no recipe. Only entries with takeItem set and a positive total
	/// are spent.
	/// </summary>
	public InventoryItem craftItem(){
		Recipe recipe = craftingController.getRecipe ();
		if (recipe != null) {
			GoogleAnalytics.logScreen("Crafted: "+recipe.output.item);
			for (int j = 0; j < recipe.items.Length; j++) {
				Debug.Log (recipe.items[j]);
				Debug.Log (recipe.takeItem[j]);
				// The recipe entry's own total is reduced as each slot is drained, so later slots
				// only supply what is still owed. Example: 3 needed, slot 23 holds 2 and slot 24
				// holds 5; slot 23 is emptied (1 still owed) and slot 24 drops to 4.
				if (recipe.items[j].total > 0 && recipe.takeItem[j]) {
					for (int k = 23; k < 26; k++) {
						if (items[k].item == recipe.items[j].item) {
							// A slot holding no more than what is owed is emptied whole. Otherwise
							// the slot keeps the remainder and the owed count becomes 0.
							if (items[k].total <= recipe.items[j].total) {
								recipe.items[j].total -= items[k].total;
								items[k] = new InventoryItem ();
							} else {
								items[k].total -= recipe.items[j].total;
								recipe.items[j].total = 0;
							}
						}
					}
				}
			} 
			// The icons are rebuilt so the drained slots show their new totals.
			redrawInventory();
			return recipe.output;
		}
		return new InventoryItem ();
	}

	/// <summary>
	/// Keys 1–9 select slots 0–8 directly. The equip button moves forward to the next non-empty
	/// slot among 0–8.
	/// </summary>
	private void keyPressEquip(){
		if (Input.GetKeyUp (KeyCode.Alpha1)) {
			equipedIndex = 0;
			PlayerNudger.instance.equippedChange();
		}
		if (Input.GetKeyUp (KeyCode.Alpha2)) {
			equipedIndex = 1;
			PlayerNudger.instance.equippedChange();
		}
		if (Input.GetKeyUp (KeyCode.Alpha3)) {
			equipedIndex = 2;
			PlayerNudger.instance.equippedChange();
		}
		if (Input.GetKeyUp (KeyCode.Alpha4)) {
			equipedIndex = 3;
			PlayerNudger.instance.equippedChange();
		}
		if (Input.GetKeyUp (KeyCode.Alpha5)) {
			equipedIndex = 4;
			PlayerNudger.instance.equippedChange();
		}
		if (Input.GetKeyUp (KeyCode.Alpha6)) {
			equipedIndex = 5;
			PlayerNudger.instance.equippedChange();
		}
		if (Input.GetKeyUp (KeyCode.Alpha7)) {
			equipedIndex = 6;
			PlayerNudger.instance.equippedChange();
		}
		if (Input.GetKeyUp (KeyCode.Alpha8)) {
			equipedIndex = 7;
			PlayerNudger.instance.equippedChange();
		}
		if (Input.GetKeyUp (KeyCode.Alpha9)) {
			equipedIndex = 8;
			PlayerNudger.instance.equippedChange();
		}
		if (InputController.instance.getButton ("EquipButton").onUp) {
			PlayerNudger.instance.equippedChange();
			int equipCount = 0;
			// Wraps after slot 8 and gives up after nine steps. Example: index 8, slot 0 empty,
			// slot 1 filled gives 8→0→1. With all nine slots empty it returns to where it began.
			do {
				equipedIndex++;
				if (equipedIndex >= 9) {
					equipedIndex = 0;
				}
				equipCount++;
			} while(items[equipedIndex].item == InventoryItem.Item.None && equipCount < 9);
		}
	}

	public bool hasItem(InventoryItem.Item item){
		for (int i = 0; i < items.Length; i++) {
			if(items[i].item == item){
				return true;
			}
		}
		return false;
	}

	private bool isTemporaryItem(Transform item){
		foreach(Transform temp in temporaryItems){
			if(temp == item){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Spawns one icon per non-empty slot in the groups currently visible: bag always, camp when
	/// near the cabin, crafting when that menu is open. The list is cleared first, so earlier icons
	/// must already be destroyed or they are no longer tracked.
	/// </summary>
	public void createTempItems(){
		temporaryItems.Clear ();
		for(int i = 0; i < 11; i++){
			if (items[i].item != InventoryItem.Item.None){
				createInventoryItem(i);
			}
		}
		if(isCloseToCamp()){
			for(int i = 11; i < 23; i++){
				if (items[i].item != InventoryItem.Item.None){
					createInventoryItem(i);
				}
			}
		}
		if (craftingMenuOpen) {
			for (int i = 23; i < 26; i++) {
				if (items [i].item != InventoryItem.Item.None) {
					createInventoryItem (i);
				}
			}
		}
	}

	/// <summary>
	/// Entries are null-checked because icons may already have been destroyed elsewhere, for
	/// example after being merged into a slot.
	/// </summary>
	public void destoryTempItems(){
		for (int i = 0; i < temporaryItems.Count; i++) {
			if(temporaryItems[i] != null){
				GameObject.Destroy(temporaryItems[i].gameObject);
			}
		}
		temporaryItems.Clear ();
	}

	public void showSprite(Transform sprite, bool active){
		SpriteRenderer render = sprite.GetComponent<SpriteRenderer>();
		if (render != null) {
			render.enabled = active;
		}
		if (sprite.GetComponent<Collider2D>() != null) {
			sprite.GetComponent<Collider2D>().enabled = active;
		}
	}

	public void showSprite(Transform spriteTransform, bool active, Sprite sprite){
		SpriteRenderer render = spriteTransform.GetComponent<SpriteRenderer>();
		if (render != null) {
			render.sprite = sprite;
			render.enabled = active;
		}
		if (spriteTransform.GetComponent<Collider2D>() != null) {
			spriteTransform.GetComponent<Collider2D>().enabled = active;
		}
	}

	public void toggleInventory(){
		if (open) {
			closeInventory();
		} else {
			openInventory();
		}
	}

	public bool canDoAction(){
		for (int i = 0; i < ALL_ACTIONS.Length; i++) {
			Transform actionObject = ALL_ACTIONS[i].getObjectToPerform (items);
			if(actionObject != null){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Performs the first action in ALL_ACTIONS that finds a target, with useItem true so the
	/// equipped stack pays for it.
	/// </summary>
	public void tryActionSelectedObject(){
		for (int i = 0; i < ALL_ACTIONS.Length; i++) {
			Transform actionObject = ALL_ACTIONS[i].getObjectToPerform (items);
			if(actionObject != null){
				performAction(ALL_ACTIONS[i],actionObject,true);
				return;
			}
		}
		Debug.Log ("Zero Actions To Do!");
	}

	/// <summary>
	/// Returns true only when an action actually starts. It returns false when DayController
	/// refuses the fatigue cost or another action is already running. The fatigue check comes
	/// first, so it shows its message even while busy.
	/// </summary>
	public bool performAction(ActionItem action, Transform objectTransform, bool useItem){
		if (DayController.instance.canDo (getActionFatigue(action, objectTransform)) == false) {
			Debug.Log ("Not enough energy");
			ThoughtController.instance.showMessage ("I Don't Have Enough Energy");
			return false;
		}
		if (!performingAction) {
			PlayerNudger.instance.performedAnAction();
			GoogleAnalytics.logScreen (action.action.ToString());
			currentlyPerformingAction = action;
			currentlyPerformingObject = objectTransform;
			currentlyPerformingUseItem = useItem;
			performingAction = true;
			// Every action is started by name so stopPerformingAction can stop it. Nothing
			// finishes at once through endPerformAction, which still charges its fatigue.
			switch(currentlyPerformingAction.action){
			case ActionItem.Action.Nothing:
				endPerformAction();
				break;
			case ActionItem.Action.ChopDownTree:
				StartCoroutine("chopDownTree");
				break;
			case ActionItem.Action.PickBerries:
				StartCoroutine("pickBerries");
				break;
			case ActionItem.Action.PickFireWeed:
				StartCoroutine("pickFireweed");
				break;
			case ActionItem.Action.EatRabbit:
				StartCoroutine("eatObject",inventorySprites[(int)InventoryItem.Item.CookedRabbit]);
				break;
			case ActionItem.Action.EatFish:
				StartCoroutine("eatObject",inventorySprites[(int)InventoryItem.Item.CookedFish]);
				break;
			case ActionItem.Action.EatFireWeed:
				StartCoroutine("eatObject",inventorySprites[(int)InventoryItem.Item.Fireweed]);
				break;
			case ActionItem.Action.EatBerry:
				StartCoroutine("eatObject",inventorySprites[(int)InventoryItem.Item.Berry]);
				break;
			case ActionItem.Action.EatFox:
				StartCoroutine("eatObject",inventorySprites[(int)InventoryItem.Item.CookedFox]);
				break;
			case ActionItem.Action.EatEnergyBar:
				StartCoroutine("eatObject",inventorySprites[(int)InventoryItem.Item.EnergyBar]);
				break;
			case ActionItem.Action.PickUpItem:
			case ActionItem.Action.SetTrap:
			case ActionItem.Action.CheckTrap:
			case ActionItem.Action.CookRabbit:
			case ActionItem.Action.PlaceLog:
			case ActionItem.Action.PlaceStick:
			case ActionItem.Action.LightFire:
			case ActionItem.Action.SetTrapFox:
			case ActionItem.Action.CookFox:
			case ActionItem.Action.OpenCabin:
			case ActionItem.Action.CookRawfish:
				StartCoroutine("walkAndPerformAction");
				break;
			case ActionItem.Action.FireSlingshot:
				StartCoroutine("fireSlingshot");
				break;
			case ActionItem.Action.FireArrow:
				StartCoroutine("fireBowArrow");
				break;
			case ActionItem.Action.CastFishingRod:
				StartCoroutine("castFishingRod");
				break;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Chopping costs what the target tree's TreeController says. Every other action uses its own
	/// fatigue value.
	/// </summary>
	private float getActionFatigue(ActionItem action, Transform objTransform){
		switch (action.action) {
		case ActionItem.Action.ChopDownTree:
			return objTransform.GetComponent<TreeController>().fatigue;
		default:
			return action.fatigue;
		}
	}

	/// <summary>
	/// The shared exit for every action. It restores player control and override, clears the
	/// routine name, then charges fatigue. Example: fatigue 5 gives modifyFatigue(-5). It reads
	/// currentlyPerformingAction and currentlyPerformingObject, so they must still describe the
	/// action that just ran.
	/// </summary>
	private void endPerformAction(){
		currentlyPerformingRoutine = string.Empty;
		performingAction = false;
		playerController.canAnimate = true;
		playerController.canControl = true;
		playerController.canOverrideAction = true;
		DayController.instance.modifyFatigue(-getActionFatigue(currentlyPerformingAction,currentlyPerformingObject));
	}

	/// <summary>
	/// Carried weight is a base of 1 plus count × per-item weight over slots 0–8 only. Example: 2
	/// logs at weight 2 plus 3 berries at 0.1 gives 1 + 4 + 0.3 = 5.3.
	/// </summary>
	public float getWeight(){
		float total = 1;
		for (int i = 0; i < 9; i++) {
			if (items [i].item != InventoryItem.Item.None) {
				total = total + items [i].total * itemWeight [(int)items [i].item];
			}
		}
		return total;
	}

	/// <summary>
	/// The icon is given the slot's own InventoryItem object and stored in droppedItem. Changing
	/// the icon's total therefore also changes the slot, which startDrag relies on when it splits
	/// items into a stack.
	/// </summary>
	private void createInventoryItem(int index){
		Transform temp = Instantiate (itemPrefab, inventorySlots [index].position, Quaternion.identity) as Transform;
		temp.GetComponent<InventoryItemIndex> ().startIndex = index;
		temp.GetComponent<InventoryItemIndex> ().item = items [index];
		temporaryItems.Add (temp);
		items [index].droppedItem = temp;
	}

	public Transform createDroppedItem(InventoryItem item, Vector3 position){
		return createDroppedItem (item, position, true);
	}

	/// <summary>
	/// startIndex -1 marks the object as not belonging to any slot. With drop true, onItemDrop sets
	/// ground sorting and may trigger an action at the pointer right away.
	/// </summary>
	public Transform createDroppedItem(InventoryItem item, Vector3 position, bool drop){
		Transform temp = Instantiate (itemPrefab, position, Quaternion.identity) as Transform;
		temp.GetComponent<InventoryItemIndex>().startIndex = -1;
		temp.GetComponent<InventoryItemIndex>().item = item;
		if (drop) {
			onItemDrop (temp);
		}
		return temp;
	}

	/// <summary>
	/// Returns false when the item fits nowhere visible, and callers then drop it on the ground.
	/// With combine set, it first merges into a matching stack in slots 0–8, then camp slots (near
	/// the cabin), then crafting slots (menu open). Slots 9 and 10 are never filled here.
	/// </summary>
	private bool addItem(InventoryItem item, bool combine){
		//Combine
		if (combine) {
			// Merging ignores empty slots, so a matching stack anywhere in the group wins over an
			// earlier empty slot.
			for (int i = 0; i < 9; i++) {
				if (items [i].item == item.item) {
					items [i].total = items [i].total + item.total;
					return true;
				}
			}
			if (isCloseToCamp ()) {
				for (int i = 11; i < 23; i++) {
					if (items [i].item == item.item) {
						items [i].total = items [i].total + item.total;
						return true;
					}
				}
			}

			if (craftingMenuOpen) {
				for (int i = 23; i < 26; i++) {
					if (items [i].item == item.item) {
						items [i].total = items [i].total + item.total;
						return true;
					}
				}
			}
		}
		//new space
		for (int i = 0; i < 9; i++) {
			// Second pass: the first slot in order that either matches or is empty takes the item.
			// An empty slot stores the passed object itself rather than a copy.
			if (items [i].item == item.item) {
				items [i].total = items [i].total + item.total;
				return true;
			} else if (items [i].item == InventoryItem.Item.None) {
				items [i] = item;
				return true;
			}
		}
		if (isCloseToCamp ()) {
			for (int i = 11; i < 23; i++) {
				if (items [i].item == item.item) {
					items [i].total = items [i].total + item.total;
					return true;
				} else if (items [i].item == InventoryItem.Item.None) {
					items [i] = item;
					return true;
				}
			}
		}

		if (craftingMenuOpen) {
			for (int i = 23; i < 26; i++) {
				if (items [i].item == item.item) {
					items [i].total = items [i].total + item.total;
					return true;
				} else if (items [i].item == InventoryItem.Item.None) {
					items [i] = item;
					return true;
				}
			}
		}

		return false;
	}

	public void redrawInventory(){
		destoryTempItems ();
		createTempItems ();
	}

	public void startDragingObject(Transform obj){
		StartCoroutine (startDrag (obj));
	}

	/// <summary>
	/// Moves an item with the pointer until both buttons are released, then lets snapToPosition
	/// settle it. startPos and startIndex record where the item came from, so a blocked drop can go
	/// back there.
	/// </summary>
	IEnumerator startDrag(Transform item){
		//Grab the item dragging from a droppedItem

		Debug.Log ("Start Drag!");
		dragging = true;
		draggingItem = item;
		Vector3 startPos = item.transform.position;
		int startIndex = item.GetComponent<InventoryItemIndex> ().startIndex;
		bool splitable = true;
		item.GetComponent<InventoryItemIndex> ().spriteTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
		item.GetComponent<InventoryItemIndex> ().spriteTransform.GetComponent<Renderer>().sortingOrder = itemSortingLayer;
		item.GetComponent<InventoryItemIndex> ().amountTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
		item.GetComponent<InventoryItemIndex> ().amountTransform.GetComponent<Renderer>().sortingOrder = itemSortingLayer+1;
		// Recorded before the split or lift resets startIndex. Dragging a bag item off the bag
		// area closes the bag.
		bool fromInventory = !(item.GetComponent<InventoryItemIndex> ().startIndex == -1);

		//Split
		if (InputController.instance.displayInput.sec.onDown && item.transform.GetComponent<InventoryItemIndex>().item.total > 1) {
			// A secondary press on a stack of several lifts a new stack of 1 and leaves the source
			// one smaller. The split copy has no slot and can't be split again. Its fallback
			// position is half a unit up and right of this controller.
			splitable = false;
			startIndex = -1;
			Transform splitItem = Instantiate(itemPrefab, item.transform.position,Quaternion.identity) as Transform;
			splitItem.GetComponent<InventoryItemIndex>().startIndex = -1;
			splitItem.GetComponent<InventoryItemIndex>().item = new InventoryItem (item.transform.GetComponent<InventoryItemIndex>().item.item, 1);
			splitItem.GetComponent<InventoryItemIndex>().spriteTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
			splitItem.GetComponent<InventoryItemIndex>().spriteTransform.GetComponent<Renderer>().sortingOrder = itemSortingLayer;
			splitItem.GetComponent<InventoryItemIndex>().amountTransform.GetComponent<Renderer>().sortingLayerName = "HUD";
			splitItem.GetComponent<InventoryItemIndex>().amountTransform.GetComponent<Renderer>().sortingOrder = itemSortingLayer+1;
			item.transform.GetComponent<InventoryItemIndex>().item.total--;
			startPos = transform.position;
			startPos.y += 0.5f;
			startPos.x += 0.5f;
			item = splitItem;
		} else if (item.GetComponent<InventoryItemIndex> ().startIndex != -1) {
			items [item.GetComponent<InventoryItemIndex> ().startIndex] = new InventoryItem ();
			item.GetComponent<InventoryItemIndex> ().startIndex = -1;
			temporaryItems.Remove (item);
		}
		Debug.Log ("From Inventory: " + fromInventory);
		// Follows the pointer in x and y, keeping the item's own z so its draw depth does not
		// change.
		while (InputController.instance.displayInput.main.held || InputController.instance.displayInput.sec.held) {
			Vector3 tempPos = Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point);
			item.position = new Vector3(tempPos.x,tempPos.y,item.position.z);
			// Releasing the secondary button while still holding main drops one unit from the
			// carried stack into the nearest allowed slot, or onto the ground. The carried total
			// falls only when that unit was placed.
			if (splitable && InputController.instance.displayInput.main.held && InputController.instance.displayInput.sec.onUp && !InputController.instance.displayInput.main.onUp && item.transform.GetComponent<InventoryItemIndex>().item.total>1) {
				bool splitOff = true;
				int indexClose = findClosestSlot(item.position, item.transform.GetComponent<InventoryItemIndex>().item);
				if(indexClose != -1){
					Debug.Log ("Add Item to: " + indexClose);
					if(items[indexClose].item == item.transform.GetComponent<InventoryItemIndex>().item.item){
						// The slot's icon shares its InventoryItem with items[indexClose] (see
						// createInventoryItem), so this adds to the slot directly.
						items[indexClose].droppedItem.GetComponent<InventoryItemIndex>().item.total++;
					} else if(items[indexClose].item == InventoryItem.Item.None){
						items[indexClose] = new InventoryItem(item.transform.GetComponent<InventoryItemIndex>().item.item,1);
						createInventoryItem(indexClose);
					} else {
						splitOff = false;
					}
				} else {
					Debug.Log ("Drop Split Item!");
					Transform splitItem = Instantiate(itemPrefab, item.transform.position,Quaternion.identity) as Transform;
					splitItem.GetComponent<SpriteRenderer>().sprite = inventorySprites[(int)item.transform.GetComponent<InventoryItemIndex>().item.item];
					splitItem.GetComponent<InventoryItemIndex>().startIndex = -1;
					splitItem.GetComponent<InventoryItemIndex>().item = new InventoryItem (item.transform.GetComponent<InventoryItemIndex>().item.item, 1);
					onItemDrop(splitItem);
				}
				if(splitOff){
					item.transform.GetComponent<InventoryItemIndex>().item.total--;
				}
			}

			//Left and Right Slot Rendering
			leftEquipInvalidRenderer.enabled = false;
			rightEquipInvalidRenderer.enabled = false;
			int indexLocationClose = findClosestSlot(item.position, null);
			// Each equip slot shows its invalid marker while the carried item is over it but
			// canGoInSlot rejects it. Both markers are cleared every frame first, so they vanish
			// once the pointer leaves.
			if(indexLocationClose == 9 || indexLocationClose == 10){
				if(indexLocationClose == 9){
					leftEquipInvalidRenderer.enabled = !item.transform.GetComponent<InventoryItemIndex>().item.canGoInSlot(indexLocationClose);
				} else {
					rightEquipInvalidRenderer.enabled = !item.transform.GetComponent<InventoryItemIndex>().item.canGoInSlot(indexLocationClose);
				}
			}

			//Close inventory if not over the bag
			bool overBag = false;
			RaycastHit2D[] hits = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
			for(int i = 0; i < hits.Length; i++){
				if(hits[i].collider.tag == "BagBackground"){
					overBag = true;
				}
				if(hits[i].collider.tag == "CraftingButton" && !craftingMenuOpen){
					openCraftingMenu();
				}
			}
			// Only a drag that began in a slot closes the bag when the pointer leaves the
			// BagBackground. Items lifted from the world keep it open.
			if(fromInventory && !overBag){
				closeInventory();
			}
			yield return null;
		}
		leftEquipInvalidRenderer.enabled = false;
		rightEquipInvalidRenderer.enabled = false;
		// The markers are cleared before settling, because closeInventory (which also clears them)
		// may not run.
		snapToPosition (item, startPos, startIndex);
		// dragging stays true for one more frame, so during that frame Update still skips its grab
		// check.
		yield return null;
		dragging = false;
	}

	/// <summary>
	/// Settles a released item in this order: a world interaction through onItemDrop, then onto the
	/// player's sprite into any free slot, then into the nearest slot while the bag is open, and
	/// otherwise onto the ground.
	/// </summary>
	public void snapToPosition(Transform item, Vector3 startPos, int startIndex){
		Debug.Log ("Snap to position");

		SoundController.instance.makeClickSound ();
		RaycastHit2D[] overHuds = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
		bool overBar = false;
		bool overPlayer = false;
		for(int i = 0; i < overHuds.Length; i++){
			if(overHuds[i].collider.tag == "InventorySlot"){
				overBar = true;
			}
			if(overHuds[i].collider.tag == "Player"){
				overPlayer = true;
			}
		}

		// Skipped when the pointer is over an InventorySlot collider, so dropping food on a slot
		// stores it instead of eating it.
		if (!overBar && onItemDrop (item)) {

			return;
		}

		// Releasing over the Player collider adds the stack with merging. The carried object is
		// destroyed once its contents are stored.
		if(overPlayer && addItem (item.transform.GetComponent<InventoryItemIndex>().item,true)){
			Debug.Log ("On Player!");
			GameObject.Destroy (item.gameObject);
			if(open){
				redrawInventory ();
			}
			return;
		} 
		//Off Ground ( inventory )
		int index = findClosestSlot(item.position, item.transform.GetComponent<InventoryItemIndex>().item);
		// Matching stacks merge and an empty slot takes the stack. An occupied slot swaps with the
		// source slot, for example dragging a Log from slot 2 onto a Stick in slot 5 leaves Stick
		// in 2 and Log in 5. An item with no source slot is sent back to startPos instead.
		InventoryItem droppedItem = item.transform.GetComponent<InventoryItemIndex>().item;
		if (index != -1 && open) {
			Debug.Log ("Off Ground");
			if(items[index].item == droppedItem.item){
				items[index].total = items[index].total + droppedItem.total;
				GameObject.Destroy (item.gameObject);
			} else if (items[index].item == InventoryItem.Item.None) {
				items [index] = droppedItem;
				GameObject.Destroy (item.gameObject);
			} else {
				Debug.Log("Slot Is Taken!");
				// With no source slot there is nowhere to swap the occupant to, so the item is
				// just moved back and stays in the world.
				if(startIndex == -1){
					if(item != null){
						item.position = startPos;
					}
				} else {
					// startDrag emptied the source slot when the item was lifted, so the occupant
					// moves into it without overwriting anything.
					items[startIndex] = items [index];
					items [index] = droppedItem;
					GameObject.Destroy (item.gameObject);
				}
			}
			
			redrawInventory();
		} else {
			Debug.Log ("Dropped an item");
			onItemDrop (item);
		}
	}

	public int findClosestSlot(Vector2 pos, InventoryItem item){
		return findClosestSlot (pos, false, item);
	}

	/// <summary>
	/// Returns the index of the nearest slot among the visible groups, or -1 when the best is
	/// beyond snapRadius. Slot 0 is the starting candidate. A later slot replaces it only if
	/// strictly closer and, when an item is given, if canGoInSlot accepts it.
	/// </summary>
	public int findClosestSlot(Vector2 pos, bool craftingOutput, InventoryItem item){
		int currentIndex = 0;
		// Ties keep the earlier slot. Camp and crafting slots join only when isCloseToCamp and
		// craftingMenuOpen hold.
		float currentDistance = Vector2.Distance (pos, inventorySlots [0].position);
		for(int i = 1; i < 11; i++){ //Inventory
			if(Vector2.Distance(pos, inventorySlots[i].position)<currentDistance){
				if(item == null || item.canGoInSlot(i)){
					currentDistance = Vector2.Distance (pos,inventorySlots[i].position);
					currentIndex = i;
				}
			}
		}
		if(isCloseToCamp()){
			for(int i = 11; i < 23; i++){ //Camp Inventory
				if(Vector2.Distance(pos, inventorySlots[i].position)<currentDistance){
					if(item == null || item.canGoInSlot(i)){
						currentDistance = Vector2.Distance (pos,inventorySlots[i].position);
						currentIndex = i;
					}
				}
			}
		}
		if(craftingMenuOpen){
			for(int i = 23; i < 26; i++){ //Crafting
				if(Vector2.Distance(pos, inventorySlots[i].position)<currentDistance){
					if(item == null || item.canGoInSlot(i)){
						currentDistance = Vector2.Distance (pos,inventorySlots[i].position);
						currentIndex = i;
					}
				}
			}
		}
		// Example: nearest allowed slot at distance 0.35 with the default snapRadius 0.3 gives -1.
		if (currentDistance > snapRadius) {
			currentIndex = -1;
		}

		return currentIndex;
	}

	/// <summary>
	/// Walks beside the tree, faces it, loops the chop frames until getCutTime has passed, turns
	/// the tree into a stump, then ends the action.
	/// </summary>
	IEnumerator chopDownTree(){
		currentlyPerformingRoutine = "chopDownTree";
		Transform tree = currentlyPerformingObject;
		playerController.canControl = false;
		if (open) {
			closeInventory ();
		}
		// The stand point is 1.5 player half-widths from the tree on the player's side. Example:
		// tree x 3, player x 1, half-width 0.2 gives target x 2.7.
		Vector2 targetPosition = (tree.position.x > transform.position.x) ? new Vector2 (tree.position.x - player.GetComponent<Collider2D> ().bounds.extents.x * 1.5f, tree.position.y) : new Vector2 (tree.position.x + player.GetComponent<Collider2D> ().bounds.extents.x * 1.5f, tree.position.y);
		while (Vector2.Distance(transform.position,targetPosition) > buffer) {
			player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
			yield return null;
		}
		player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		if (transform.position.x > tree.transform.position.x) {
			playerController.playerRenderer.transform.eulerAngles = new Vector3(0,180,0);
			playerController.shadowCreator.setShadowRotation(transform.eulerAngles-new Vector3(SunController.xRotation, SunController.yRotation,0),new Vector3(180f,0f,180f));
		} else {
			playerController.playerRenderer.transform.eulerAngles = new Vector3(0,0,0);
			playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation,SunController.yRotation,0),Vector3.zero);
		}
		playerController.canAnimate = false;
		// Frames advance once per frameRate and wrap to 0 at the end of the sideways chop
		// sequence, so the loop can outlast one pass.
		float cutTreeTime = Time.time + tree.transform.GetComponent<TreeController> ().getCutTime ();
		int index = 0;
		while (Time.time < cutTreeTime) {
			playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.Chop,AnimationSequence.Direction.Sideways,index);
			// Each time the loop reaches frame woodChipsIndex it spawns a wood-chip effect on the
			// player's side of the trunk and plays the chop sound.
			if(index == playerController.woodChipsIndex){
				Transform wood = Instantiate(woodChopPrefab,new Vector3(tree.position.x > transform.position.x ? tree.position.x-0.1f : tree.position.x+0.1f, tree.transform.position.y + player.GetComponent<Collider2D>().bounds.extents.y/2, 0), Quaternion.identity) as Transform;
				wood.transform.eulerAngles = new Vector3(0,tree.position.x > transform.position.x ? 270 : 90, 0);
				SoundController.instance.makeChopSound(tree.transform.position);
			}
			index = index + 1;
			if(index >= playerController.getSequence(AnimationSequence.AnimationType.Chop).getSpriteSequence(AnimationSequence.Direction.Sideways).Length){
				index = 0;
			}
			yield return new WaitForSeconds(playerController.frameRate);
		} 
		tree.transform.GetComponent<TreeController> ().changeToStump ();
		endPerformAction ();
	}

	/// <summary>
	/// Walks to the bush, then for each of getPickCount picks moves to a random spot on it and
	/// plays the pick animation for getPickTime. Afterwards all of the bush's berries go to the
	/// bag, or to the ground half a unit below the bush when there is no room.
	/// </summary>
	IEnumerator pickBerries(){
		currentlyPerformingRoutine = "pickBerries";
		Transform berryBush = currentlyPerformingObject;
		playerController.canControl = false;
		if (open) {
			closeInventory ();
		}

		Vector2 targetPosition = berryBush.position;
		// Arrival counts once within buffer plus the bush's half-width of its centre.
		while (Vector2.Distance(transform.position,targetPosition) > buffer + berryBush.GetComponent<Collider2D> ().bounds.extents.x) {
			player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
			yield return null;
		}
		int pickedTimes = 0;
		float totalTimes = berryBush.GetComponent<BerryController> ().getPickCount ();
		Debug.Log ("Times: " + totalTimes);
		while (pickedTimes < totalTimes) {
			playerController.canAnimate = true;
			Vector3 bushExtents = berryBush.GetComponent<Collider2D> ().bounds.extents;
			// The spot lies within ±ext.x horizontally and ±ext.y/2 vertically around the centre.
			// Example: ext (0.5,0.4) and random values 0.25 and 0.5 give an offset of (−0.25, 0).
			float randomOffsetX = Random.value * bushExtents.x * 2f;
			float randomOffsetY = Random.value * bushExtents.y;
			targetPosition = berryBush.position + new Vector3 (randomOffsetX - bushExtents.x, randomOffsetY - bushExtents.y / 2f, 0);
			while (Vector2.Distance(transform.position,targetPosition) > buffer) {
				player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
				yield return null;
			}
			SoundController.instance.makeBerrySound (berryBush.transform.position);
			player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			playerController.canAnimate = false;
			float pickBerryTime = Time.time + berryBush.GetComponent<BerryController> ().getPickTime ();
			int index = 0;
			while (Time.time < pickBerryTime) {
				playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.PickBerries,AnimationSequence.Direction.Sideways,index);
				index = index + 1;
				if(index >= playerController.getSequence(AnimationSequence.AnimationType.PickBerries).getSpriteSequence(AnimationSequence.Direction.Sideways).Length){
					index = 0;
				}
				yield return new WaitForSeconds(playerController.berryPickFrameRate);
			}
			pickedTimes++;
		}
		BerryController berries = berryBush.GetComponent<BerryController> ();
		// getTotalBerries is read again for the ground fallback, and takeBerries is called only
		// after the berries have been handed out.
		if (!addItem (new InventoryItem (InventoryItem.Item.Berry, berries.getTotalBerries ()), true)) {
			createDroppedItem (new InventoryItem (InventoryItem.Item.Berry, berries.getTotalBerries ()), berryBush.position - new Vector3 (0, 0.5f, 0));
		}
		berries.takeBerries ();
		endPerformAction ();
	}

	/// <summary>
	/// Like pickBerries, but it makes a single pick with no random spot and one pass through the
	/// pick frames. It yields one Fireweed, dropping it below the plant when the bag is full.
	/// </summary>
	IEnumerator pickFireweed(){
		currentlyPerformingRoutine = "pickFireweed";
		Transform fireweed = currentlyPerformingObject;
		playerController.canControl = false;
		if (open) {
			closeInventory ();
		}

		Vector2 targetPosition = fireweed.position;
		while (Vector2.Distance(transform.position,targetPosition) > buffer + fireweed.GetComponent<Collider2D> ().bounds.extents.x) {
			player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
			yield return null;
		}
		int pickedTimes = 0;
		float totalTimes = 1f;
		while (pickedTimes < totalTimes) {
			playerController.canAnimate = true;
			SoundController.instance.makeBerrySound (fireweed.transform.position);
			player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			playerController.canAnimate = false;
			int index = 0;
			// This loop stops after the last frame instead of wrapping, so the pick lasts frame
			// count × berryPickFrameRate.
			while (index < playerController.getSequence(AnimationSequence.AnimationType.PickBerries).getSpriteSequence(AnimationSequence.Direction.Sideways).Length) {
				playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.PickBerries,AnimationSequence.Direction.Sideways,index);
				index = index + 1;
				yield return new WaitForSeconds(playerController.berryPickFrameRate);
			}
			pickedTimes++;
		}
		if (!addItem (new InventoryItem (InventoryItem.Item.Fireweed, 1), true)) {
			createDroppedItem (new InventoryItem (InventoryItem.Item.Fireweed, 1), fireweed.position - new Vector3 (0, 0.5f, 0));
		}
		fireweed.GetComponent<FireweedController> ().pickFireWeed ();
		endPerformAction ();
	}

	/// <summary>
	/// Plays the eat pose with the food sprite and coloured particles for eatTimeLength seconds,
	/// then applies hunger. The energy bar also restores fatigue. The food was already removed by
	/// the caller, and stopPerformingAction gives it back if eating is cut short.
	/// </summary>
	IEnumerator eatObject(Sprite objectSprite){
		PlayerNudger.instance.hasEatObject ();
		currentlyPerformingRoutine = "eatObject";
		playerController.canControl = false;
		// The action is copied locally so the effects below use the food that started this
		// coroutine.
		ActionItem action = currentlyPerformingAction;
		if (open) {
			closeInventory ();
		}
			
		player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		playerController.canAnimate = false;
		// Waits one frame after stopping and freezing the player before setting the eat pose.
		yield return null;
		playerController.setPlayerSpriteStationary (AnimationSequence.AnimationType.Eat, AnimationSequence.Direction.Forward);
		eatObjectTransform.gameObject.SetActive (true);
		eatObjectTransform.GetComponent<SpriteRenderer> ().sprite = objectSprite;
		Color objectColor = new Color ();
		switch (action.action) {
		case ActionItem.Action.EatRabbit:
			objectColor = eatMeatColor;
			break;
		case ActionItem.Action.EatFish:
			objectColor = eatMeatColor;
			break;
		case ActionItem.Action.EatBerry:
			objectColor = eatBerryColor;
			break;
		case ActionItem.Action.EatFox:
			objectColor = eatMeatColor;
			break;
		case ActionItem.Action.EatEnergyBar:
			objectColor = eatMeatColor;
			break;
		case ActionItem.Action.EatFireWeed:
			objectColor = fireWeedColor;
			break;
		default:
			break;
		}
		for (int i = 0; i < eatObjectTransform.childCount; i++) {
			eatObjectTransform.GetChild(i).GetComponent<ParticleSystem> ().startColor = objectColor;
			eatObjectTransform.GetChild(i).GetComponent<ParticleSystem> ().GetComponent<Renderer>().sortingLayerID = eatObjectTransform.GetComponent<Renderer>().sortingLayerID;
			eatObjectTransform.GetChild(i).GetComponent<ParticleSystem> ().GetComponent<Renderer>().sortingOrder = eatObjectTransform.GetComponent<Renderer>().sortingOrder+1;
		}
		// The hunger and fatigue gains below apply only if the wait finishes. A stop during it
		// skips them.
		yield return new WaitForSeconds (eatTimeLength);
		eatObjectTransform.gameObject.SetActive (false);

		switch (action.action) {
		case ActionItem.Action.EatRabbit:
			DayController.instance.modifyHunger (rabbitHunger);
			break;
		case ActionItem.Action.EatFish:
			DayController.instance.modifyHunger (fishHunger);
			break;
		case ActionItem.Action.EatBerry:
			DayController.instance.modifyHunger (berryHunger);
			break;
		case ActionItem.Action.EatFox:
			DayController.instance.modifyHunger (foxHunger);
			break;
		case ActionItem.Action.EatEnergyBar:
			DayController.instance.modifyHunger(energyHunger);
			DayController.instance.modifyFatigue(energyFatigue);
			break;
		case ActionItem.Action.EatFireWeed:
			DayController.instance.modifyHunger(fireWeedHunger);
			break;
		default:
			break;
		}
		endPerformAction ();
	}

	/// <summary>
	/// Faces the target and plays the slingshot sequence in the facing direction. At frame
	/// fireSlingShotAt it spawns a pebble at the matching shot point aimed at the target, then uses
	/// up one pebble.
	/// </summary>
	IEnumerator fireSlingshot(){
		Debug.Log ("Firing Sling Shot!");
		currentlyPerformingRoutine = "fireSlingshot";
		Transform aimAt = currentlyPerformingObject;
		playerController.canControl = false;
		if (open) {
			closeInventory ();
		}
		if (transform.position.x > aimAt.transform.position.x) {
			playerController.playerRenderer.transform.eulerAngles = new Vector3(0,180,0);
			playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation,SunController.yRotation,0),new Vector3(180f,0f,180f));
		} else {
			playerController.playerRenderer.transform.eulerAngles = new Vector3(0,0,0);
			playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation,SunController.yRotation,0),Vector3.zero);
		}
		
		player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		playerController.canAnimate = false;
		// lastDir picks both the animation row and the launch point. Right and left share the side
		// shot point, and the renderer flip above mirrors it.
		playerController.lastDir = PlayerController.getDirection(  (v3To2(aimAt.transform.position) - v3To2(transform.position)).normalized);
		int fireSequenceIndex = 0;
		Transform firePoint = null;
		switch (playerController.lastDir) {
		case PlayerController.Direction.Forward:
			firePoint = playerController.forwardShotPoint;
			break;
		case PlayerController.Direction.Backwards:
			firePoint = playerController.backwardShotPoint;
			break;
		case PlayerController.Direction.Right:
		case PlayerController.Direction.Left:
			firePoint = playerController.sideShotPoint;
			break;
		}
		while (fireSequenceIndex < playerController.getSequence(AnimationSequence.AnimationType.SlingShot).getSpriteSequence(playerController.lastDir).Length) {
			playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.SlingShot,playerController.lastDir,fireSequenceIndex);
			// A pebble fires only if fireSlingShotAt is less than the sequence length. Otherwise
			// the animation plays with no shot.
			if(fireSequenceIndex == playerController.fireSlingShotAt){
				Transform pebble = Instantiate(pebblePrefab,firePoint.transform.position,Quaternion.identity) as Transform;
				pebble.GetComponent<ProjectileController>().aimAt = aimAt;
				// One pebble is taken from the first Pebble stack anywhere in items, camp and
				// crafting slots included. A stack that reaches 0 is replaced by an empty item.
				for(int i = 0; i < items.Length; i++){
					if(items[i].item == InventoryItem.Item.Pebble){
						items[i].total--;
						if(items[i].total==0){
							items[i] = new InventoryItem();
						}
						break;
					}
				}
			}
			fireSequenceIndex = fireSequenceIndex + 1;
			yield return new WaitForSeconds(playerController.frameRate);
		} 
		endPerformAction ();
	}

	/// <summary>
	/// Same flow as fireSlingshot with the bow sequence and arrowPrefab. It also fires at frame
	/// fireSlingShotAt and uses up one arrow from the first Arrow stack in items.
	/// </summary>
	IEnumerator fireBowArrow(){
		Debug.Log ("Firing Bow Arrow!");
		currentlyPerformingRoutine = "fireBowArrow";
		Transform aimAt = currentlyPerformingObject;
		playerController.canControl = false;
		if (open) {
			closeInventory ();
		}
		
		player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		playerController.canAnimate = false;
		
		playerController.lastDir = PlayerController.getDirection(  (v3To2(aimAt.transform.position) - v3To2(transform.position)).normalized);
		// The renderer is flipped only for a leftward Left/Right shot. Forward and backward shots
		// keep the unflipped pose.
		if (transform.position.x <= aimAt.transform.position.x || playerController.lastDir == PlayerController.Direction.Forward || playerController.lastDir == PlayerController.Direction.Backwards) {
			playerController.playerRenderer.transform.eulerAngles = new Vector3(0,0,0);
			playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation,SunController.yRotation,0),Vector3.zero);
		} else {
			playerController.playerRenderer.transform.eulerAngles = new Vector3(0,180,0);
			playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation,SunController.yRotation,0),new Vector3(180f,0f,180f));
		}

		int fireSequenceIndex = 0;
		Transform firePoint = null;
		switch (playerController.lastDir) {
		case PlayerController.Direction.Forward:
			firePoint = playerController.forwardShotPoint;
			break;
		case PlayerController.Direction.Backwards:
			firePoint = playerController.backwardShotPoint;
			break;
		case PlayerController.Direction.Right:
		case PlayerController.Direction.Left:
			firePoint = playerController.sideShotPoint;
			break;
		}

		while (fireSequenceIndex < playerController.getSequence(AnimationSequence.AnimationType.Bow).getSpriteSequence(playerController.lastDir).Length) {
			playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.Bow,playerController.lastDir,fireSequenceIndex);
			if(fireSequenceIndex == playerController.fireSlingShotAt){
				Transform arrow = Instantiate(arrowPrefab,firePoint.transform.position,Quaternion.identity) as Transform;
				arrow.GetComponent<ProjectileController>().aimAt = aimAt;
				for(int i = 0; i < items.Length; i++){
					if(items[i].item == InventoryItem.Item.Arrow){
						items[i].total--;
						if(items[i].total==0){
							items[i] = new InventoryItem();
						}
						break;
					}
				}
			}
			fireSequenceIndex = fireSequenceIndex + 1;
			yield return new WaitForSeconds(playerController.frameRate);
		} 
		endPerformAction ();
	}

	/// <summary>
	/// Plays the cast animation, spawns a bobber and uses up a worm, then arcs the bobber to the
	/// aim marker. It then runs the fishing loop until the bobber is back at the cast point. The
	/// result is a raw fish, a returned worm, or nothing, and the marker and bobber are destroyed
	/// at the end.
	/// </summary>
	IEnumerator castFishingRod(){
		Debug.Log ("Cast Fishing Rod!");
		currentlyPerformingRoutine = "castFishingRod";
		Transform aimAt = currentlyPerformingObject;
		playerController.canControl = false;
		if (open) {
			closeInventory ();
		}		
		player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		playerController.canAnimate = false;
		// Clearing canOverrideAction marks the cast as not interruptible. Together with
		// stopPerformingAction(false) returning early for this routine, it keeps non-forced stops
		// from ending the cast.
		playerController.canOverrideAction = false;
		
		playerController.lastDir = PlayerController.getDirection(  (v3To2(aimAt.transform.position) - v3To2(transform.position)).normalized);
		if (transform.position.x <= aimAt.transform.position.x || playerController.lastDir == PlayerController.Direction.Forward || playerController.lastDir == PlayerController.Direction.Backwards) {
			playerController.playerRenderer.transform.eulerAngles = new Vector3(0,0,0);
			playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation,SunController.yRotation,0),Vector3.zero);
		} else {
			playerController.playerRenderer.transform.eulerAngles = new Vector3(0,180,0);
			playerController.shadowCreator.setShadowRotation(new Vector3(SunController.xRotation,SunController.yRotation,0),new Vector3(180f,0f,180f));
		}

		int castSequenceIndex = 0;
		while (castSequenceIndex < playerController.getSequence(AnimationSequence.AnimationType.CastRod).getSpriteSequence(playerController.lastDir).Length) {
			playerController.setPlayerSpriteSequence(AnimationSequence.AnimationType.CastRod,playerController.lastDir,castSequenceIndex);
			castSequenceIndex = castSequenceIndex + 1;
			yield return new WaitForSeconds(playerController.frameRate);
		} 
		BobberController bobber = (Instantiate(bobberPrefab,playerController.getCastPoint(0),Quaternion.identity) as Transform).GetComponent<BobberController>();
		bobber.playerController = playerController;
		// The worm is taken from the first EarthWorm stack in items. Nothing here stops the cast
		// when none is found.
		for(int i = 0; i < items.Length; i++){
			if(items[i].item == InventoryItem.Item.EarthWorm){
				items[i].total--;
				if(items[i].total==0){
					items[i] = new InventoryItem();
				}
				break;
			}
		}
		ThoughtController.instance.showMessage("Press Down To Reel In or Hook Fish",ThoughtController.DisplayLength.Long);
		float sag = 0f;

		//// Lob Up In The Air
		Vector3 middle = (bobber.transform.position + aimAt.transform.position)/2;
		// The arc runs through three points: start, a midpoint raised by lobAmount, and the
		// target. MakeSmoothCurve turns them into the points the bobber chases one after another.
		middle.y = middle.y + lobAmount;
		Vector3[] lobArray = {bobber.transform.position, middle, aimAt.transform.position};

		Vector3[] smoothedLobArray = CreateDottedLine.MakeSmoothCurve (lobArray, lobSmoothness);
		int onLobPoint = 0;

		// The bobber moves castSpeed × deltaTime toward the current curve point each frame and
		// moves on to the next once within lobClose. Example: castSpeed 5 at 60 fps is about 0.083
		// units per frame.
		while (onLobPoint < smoothedLobArray.Length) {
			bobber.translateBobber((smoothedLobArray[onLobPoint] - bobber.transform.position).normalized, castSpeed*Time.deltaTime);
			drawFishLine(playerController.getCastPoint(0),bobber.lineConnectPoint.transform.position,sag);
			if(Vector3.Distance(smoothedLobArray[onLobPoint],bobber.transform.position)<lobClose){
				onLobPoint++;
			}
			yield return null;
		}

		bobber.landRipples ();

		//// Fishing Mode
		bool onLand = false;
		// Ends when the bobber is within 0.05 of the cast point for the current line stress,
		// either reeled in or pulled in by a fish.
		while (Vector3.Distance(bobber.transform.position, playerController.getCastPoint(bobber.stressOnBobber))>0.05f) {
			if (bobber.hasFishOn()) {
				// Once the hook is set, holding main calls reelingIn. While it keeps returning
				// true, the inner loop takes over until the bobber arrives or reeling stops.
				// Letting go calls letSlackOut.
				if(bobber.hookSet){
					if (InputController.instance.displayInput.main.held == true) {
						if(bobber.reelingIn(playerController.getCastPoint(bobber.stressOnBobber))){
							yield return null;
							drawFishLine(playerController.getCastPoint(bobber.stressOnBobber),bobber.lineConnectPoint.transform.position,0);
							while(Vector3.Distance(bobber.transform.position, playerController.getCastPoint(bobber.stressOnBobber))>0.05f && bobber.reelingIn(playerController.getCastPoint(bobber.stressOnBobber))){
								drawFishLine(playerController.getCastPoint(bobber.stressOnBobber),bobber.lineConnectPoint.transform.position,0);
								yield return null;
							}
						}
					} else {
						bobber.letSlackOut();
					}
					// Reaching the player's maximum stress loses the fish and shows a warning. The
					// loop then continues with no fish on.
					if(bobber.stressOnBobber>=playerController.getMaxStressLevel()){
						bobber.loseFish();
						ThoughtController.instance.showMessage("Watch The Tension So You Don't Lose The Fish");
					}
				} else {//Has Fish on but hasn't set hook
					if (InputController.instance.displayInput.main.held == true) {
						bobber.setHook();
					} 
				}
				drawFishLine(playerController.getCastPoint(bobber.stressOnBobber),bobber.lineConnectPoint.transform.position,0);
			} else {
				// With no fish, holding main reels in and lets the sag fall. Once the bobber is
				// found on land (no Lake collider within 0.1), onLand stays true and reeling
				// continues without input.
				if (InputController.instance.displayInput.main.held == true || onLand) {
					//// Sag Fall
					sag = sag - sagVelocity * Time.deltaTime;
					if(sag < 0){
						sag = 0;
					}
					bobber.translateBobber((playerController.getCastPoint(0)-bobber.transform.position).normalized,reelSpeed*Time.deltaTime,onLand);
					if(!onLand){
						Collider2D[] aroundBobber = Physics2D.OverlapCircleAll(bobber.transform.position, 0.1f);
						bool foundLake = false;
						for(int i = 0; i < aroundBobber.Length; i++){
							if(aroundBobber[i].transform.tag == "Lake"){
								foundLake = true;
							}
						}
						onLand = !foundLake;
					}
				} else {
					//// Sag Rise
					sag = sag + sagVelocity * Time.deltaTime;
					// Sag rises by sagVelocity per second while not reeling, capped at sagMax.
					// Example: sagVelocity 2 at about 0.016 s per frame adds 0.032 a frame and
					// reaches 1 after about 31 frames.
					if(sag > sagMax){
						sag = sagMax;
					}
				}
				drawFishLine(playerController.getCastPoint(0),bobber.lineConnectPoint.transform.position,sag);
			}
			yield return null;
		}
		// A caught fish goes to the bag or half a unit below the player. A bobber that still has
		// bait returns its worm, and if the bag has no room that worm is not placed anywhere.
		if (bobber.catchFish ()) {
			if(!addItem (new InventoryItem(InventoryItem.Item.RawFish,1), true)){
				createDroppedItem(new InventoryItem(InventoryItem.Item.RawFish,1), transform.position - new Vector3(0,0.5f,0));
			}
		} else if(bobber.hasBait){
			addItem (new InventoryItem(InventoryItem.Item.EarthWorm,1), true);
		}
		playerController.fishingLineRenderer.enabled = false;
		Debug.Log ("Done Fishing");
		GameObject.Destroy (aimAt.gameObject);
		GameObject.Destroy (bobber.gameObject);
		// Waits for main to be released, so the press that finished the cast is not read as a new
		// input once control returns.
		while (InputController.instance.displayInput.main.held == true) {
			yield return null;
		}
		endPerformAction ();
	}

	/// <summary>
	/// Draws the line as a curve through the two ends and a midpoint lowered by sagAmount × sag.
	/// Both ends are moved to z −2 so the line is drawn in front. Example: sagAmount 0.5 with sag 1
	/// lowers the midpoint by 0.5.
	/// </summary>
	public void drawFishLine(Vector3 from, Vector3 to, float sag){

		playerController.fishingLineRenderer.enabled = true;
		from.z = -2;
		to.z = -2;
		Vector3 sagMiddle = (from+to)/2;
		sagMiddle.y = sagMiddle.y - sagAmount*sag;
		Vector3[] points = {from, sagMiddle, to};
		Vector3[] smoothedPoints = CreateDottedLine.MakeSmoothCurve (points, sagSmoothness);
		playerController.fishingLineRenderer.SetVertexCount (smoothedPoints.Length);
		for(int i = 0; i < smoothedPoints.Length; i++){
			playerController.fishingLineRenderer.SetPosition(i,smoothedPoints[i]);
		}
	}

	public void stopEating(){
		eatObjectTransform.gameObject.SetActive (false);
	}

	public static Vector2 v3To2(Vector3 v3){
		return new Vector2 (v3.x, v3.y);
	}

	/// <summary>
	/// Gives the item ground sorting, then checks the item type against what is under the pointer.
	/// Traps, worms, snares and big rocks always become world objects. Food and fuel start an
	/// action with useItem false only over a matching target that can accept it. It returns true
	/// when one unit was spent that way.
	/// </summary>
	public bool onItemDrop(Transform item){
		Debug.Log ("Item Dropped!");
		item.GetComponent<InventoryItemIndex> ().spriteTransform.GetComponent<Renderer>().sortingLayerName = "GroundObjects";
		// Depth is based on this controller's y, scaled by −10 so lower objects draw in front.
		// Example: y 2.34 gives order −23, and the amount label gets −24.
		item.GetComponent<InventoryItemIndex> ().spriteTransform.GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt (transform.position.y * -10f);
		item.GetComponent<InventoryItemIndex> ().amountTransform.GetComponent<Renderer>().sortingLayerName = "GroundObjects";
		item.GetComponent<InventoryItemIndex> ().amountTransform.GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt (transform.position.y * -10f)-1;
		item.GetComponent<InventoryItemIndex> ().shadow.gameObject.SetActive (true);
		// Ground sorting is applied even when input is not ready. In that case no interaction is
		// attempted.
		if (InputController.instance == null) {
			return false;
		}
		RaycastHit2D[] hits = Physics2D.RaycastAll (Camera.main.ScreenToWorldPoint (InputController.instance.displayInput.point), Vector2.zero);
		// A break inside a hit loop leaves the loop and falls through to return false, so a
		// refused action or a full stomach leaves the item on the ground.
		switch (item.transform.GetComponent<InventoryItemIndex> ().item.item) {
		case InventoryItem.Item.Trap:
			Transform temp = Instantiate(trapPrefab, item.transform.position, Quaternion.identity) as Transform;
			temp.parent = GameObject.Find("ObjectSpawner").transform;
			removeItemsFromDropped(item, 1);
			return true;
		case InventoryItem.Item.EarthWorm:
			Transform tempWorm = Instantiate(wormPrefab, item.transform.position, Quaternion.identity) as Transform;
			tempWorm.parent = GameObject.Find("ObjectSpawner").transform;
			removeItemsFromDropped(item, 1);
			return true;
		case InventoryItem.Item.Snare:
			Transform temp4 = Instantiate(snarePrefab, item.transform.position, Quaternion.identity) as Transform;
			temp4.parent = GameObject.Find("ObjectSpawner").transform;
			removeItemsFromDropped(item, 1);
			return true;
		case InventoryItem.Item.BigRock:
			Transform temp3 = (Instantiate (bigRockPrefab, item.transform.position, Quaternion.identity) as Transform);
			temp3.parent = GameObject.Find ("ObjectSpawner").transform;
			temp3.GetComponent<Renderer>().sortingLayerName = "Objects";
			temp3.GetComponent<Renderer>().sortingOrder = Mathf.RoundToInt (transform.position.y * -10f);
			removeItemsFromDropped(item, 1);
			return true;
		case InventoryItem.Item.Berry: 
			// A berry on an unset trap baits it for a bunny. Dropped on the player, it is eaten
			// only if canEat accepts berryHunger.
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "UnsetTrap"){
					if(!performAction(new ActionItem(ActionItem.Action.SetTrap),hits[i].transform,false)) break;
					removeItemsFromDropped(item, 1);
					return true;
				} else if(hits[i].transform.tag == "Player"){
					if(DayController.instance.canEat(berryHunger)){
						if(!performAction(new ActionItem(ActionItem.Action.EatBerry),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		// Raw meat on a lit fire cooks it. An unlit fire ends the search. Raw rabbit on an unset
		// trap baits it for a fox.
		case InventoryItem.Item.RawRabbit:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Fire"){
					if(hits[i].transform.GetComponent<FireController>().onFire){
						if(!performAction(new ActionItem(ActionItem.Action.CookRabbit),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				} else if(hits[i].transform.tag == "UnsetTrap"){
					if(!performAction(new ActionItem(ActionItem.Action.SetTrapFox),hits[i].transform,false)) break;
					removeItemsFromDropped(item, 1);
					return true;
				}
			}
			break;
		case InventoryItem.Item.RawFish:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Fire"){
					if(hits[i].transform.GetComponent<FireController>().onFire){
						if(!performAction(new ActionItem(ActionItem.Action.CookRawfish),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		case InventoryItem.Item.RawFox:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Fire"){
					if(hits[i].transform.GetComponent<FireController>().onFire){
						if(!performAction(new ActionItem(ActionItem.Action.CookFox),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				} else if(hits[i].transform.tag == "UnsetTrap"){
					if(!performAction(new ActionItem(ActionItem.Action.SetTrapFox),hits[i].transform,false)) break;
					removeItemsFromDropped(item, 1);
					return true;
				}
			}
			break;
		case InventoryItem.Item.CookedRabbit:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Player"){
					if(DayController.instance.canEat(rabbitHunger)){
						if(!performAction(new ActionItem(ActionItem.Action.EatRabbit),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		case InventoryItem.Item.CookedFish:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Player"){
					if(DayController.instance.canEat(fishHunger)){
						if(!performAction(new ActionItem(ActionItem.Action.EatFish),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		case InventoryItem.Item.Fireweed:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Player"){
					if(DayController.instance.canEat(fireWeedHunger)){
						if(!performAction(new ActionItem(ActionItem.Action.EatFireWeed),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		case InventoryItem.Item.CookedFox:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Player"){
					if(DayController.instance.canEat(foxHunger)){
						if(!performAction(new ActionItem(ActionItem.Action.EatFox),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		case InventoryItem.Item.EnergyBar:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Player"){
					if(DayController.instance.canEat(energyHunger)){
						if(!performAction(new ActionItem(ActionItem.Action.EatEnergyBar),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		// Logs and sticks go on a fire only when hasRoomForLogs accepts their fuel amount. Matches
		// need canStartFire.
		case InventoryItem.Item.Log:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Fire"){
					if(hits[i].transform.GetComponent<FireController>().hasRoomForLogs(logFireAmount)){
						if(!performAction(new ActionItem(ActionItem.Action.PlaceLog),hits[i].transform, false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		case InventoryItem.Item.Stick:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Fire"){
					if(hits[i].transform.GetComponent<FireController>().hasRoomForLogs(stickFireAmount)){
						if(!performAction(new ActionItem(ActionItem.Action.PlaceStick),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		case InventoryItem.Item.Match:
			for (int i = 0; i < hits.Length; i++) {
				if(hits[i].transform.tag == "Fire"){
					if(hits[i].transform.GetComponent<FireController>().canStartFire()){
						if(!performAction(new ActionItem(ActionItem.Action.LightFire),hits[i].transform,false)) break;
						removeItemsFromDropped(item, 1);
						return true;
					} else {
						break;
					}
				}
			}
			break;
		default:
			return false;
		}
		return false;
	}


	/// <summary>
	/// Destroys the object when the stack is no larger than amount. Otherwise it lowers the total.
	/// Example: total 3, amount 1 leaves 2.
	/// </summary>
	public void removeItemsFromDropped(Transform item, int amount){
		if (item.GetComponent<InventoryItemIndex>().item.total <= amount) {
			GameObject.Destroy (item.gameObject);
		} else {
			item.GetComponent<InventoryItemIndex>().item.total = item.GetComponent<InventoryItemIndex>().item.total - amount;
		}
	}

	/// <summary>
	/// Walks to the target until within buffer plus its collider half-width, then applies the
	/// action. When useItem is true the equipped stack must hold the matching item and pays one
	/// unit. When false, the unit was already taken from a dropped stack.
	/// </summary>
	IEnumerator walkAndPerformAction(){
		currentlyPerformingRoutine = "walkAndPerformAction";
		bool useItem = currentlyPerformingUseItem;
		ActionItem action = currentlyPerformingAction;
		Transform objectTransform = currentlyPerformingObject;
		playerController.canControl = false;
		if (open) {
			closeInventory ();
		}

		Vector2 targetPosition = objectTransform.position;

		// The target position is read once at the start, so a target that moves during the walk is
		// not followed.
		while (Vector2.Distance(transform.position,targetPosition) > buffer+ objectTransform.GetComponent<Collider2D> ().bounds.extents.x) {
			player.GetComponent<Rigidbody2D>().velocity = (v3To2(targetPosition) - v3To2(transform.position)).normalized * playerController.maxSpeed;
			yield return null;
		}
		player.GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		switch (action.action) {
		case ActionItem.Action.Nothing:
			break;
		case ActionItem.Action.PickUpItem:
			// The world object is destroyed only when addItem found room. Otherwise it stays where
			// it is.
			if (addItem (objectTransform.transform.GetComponent<InventoryItemIndex>().item, true)) {
				GameObject.Destroy (objectTransform.gameObject);
			}
			break;
		case ActionItem.Action.SetTrap:
			// With useItem set and the wrong item equipped, nothing happens but fatigue is still
			// charged by endPerformAction.
			if (!useItem || items [equipedIndex].item == InventoryItem.Item.Berry) {
				if (useItem) {
					items [equipedIndex].total = items [equipedIndex].total - 1;
					if (items [equipedIndex].total.Equals (0)) {
						items [equipedIndex] = new InventoryItem (); 
					}
				}
				objectTransform.GetComponent<TrapController>().setTrap (TrapController.TrapSetFor.Bunny);
			}
			break;
		case ActionItem.Action.SetTrapFox:
			if (!useItem || items [equipedIndex].item == InventoryItem.Item.RawRabbit) {
				if (useItem) {
					items [equipedIndex].total = items [equipedIndex].total - 1;
					if (items [equipedIndex].total.Equals (0)) {
						items [equipedIndex] = new InventoryItem (); 
					}
				}
				objectTransform.GetComponent<TrapController>().setTrap (TrapController.TrapSetFor.Fox);
			}
			break;
		case ActionItem.Action.CheckTrap:
			objectTransform.GetComponent<TrapController>().checkTrap();
			break;
		case ActionItem.Action.CookRabbit:
			if (!useItem || items [equipedIndex].item == InventoryItem.Item.RawRabbit) {
				if (useItem) {
					items [equipedIndex].total = items [equipedIndex].total - 1;
					if (items [equipedIndex].total.Equals (0)) {
						items [equipedIndex] = new InventoryItem (); 
					}
				}
				createDroppedItem (new InventoryItem (InventoryItem.Item.CookedRabbit, 1), objectTransform.transform.position + new Vector3 (objectTransform.GetComponent<Collider2D> ().bounds.extents.x, 0, 0));
			}
			break;
		case ActionItem.Action.CookRawfish:
			if (!useItem || items[equipedIndex].item == InventoryItem.Item.RawFish) {
				if (useItem) {
					items [equipedIndex].total = items [equipedIndex].total - 1;
					if (items [equipedIndex].total.Equals (0)) {
						items [equipedIndex] = new InventoryItem (); 
					}
				}
				createDroppedItem (new InventoryItem (InventoryItem.Item.CookedFish, 1), objectTransform.transform.position + new Vector3 (objectTransform.GetComponent<Collider2D> ().bounds.extents.x, 0, 0));
			}
			break;
		case ActionItem.Action.CookFox:
			if (!useItem || items[equipedIndex].item == InventoryItem.Item.RawFox) {
				if (useItem) {
					items [equipedIndex].total = items [equipedIndex].total - 1;
					if (items [equipedIndex].total.Equals (0)) {
						items [equipedIndex] = new InventoryItem (); 
					}
				}
				createDroppedItem (new InventoryItem (InventoryItem.Item.CookedFox, 1), objectTransform.transform.position + new Vector3 (objectTransform.GetComponent<Collider2D> ().bounds.extents.x, 0, 0));
			}
			break;
		case ActionItem.Action.PlaceLog:
			if (!useItem || items [equipedIndex].item == InventoryItem.Item.Log) {
				// Fuel and matches are taken from the equipped stack only when the fire accepts
				// them. Dropped-stack fuel was already spent before this point.
				if(objectTransform.GetComponent<FireController>().addLog(logFireAmount) && useItem){
						items [equipedIndex].total = items [equipedIndex].total - 1;
						if (items [equipedIndex].total.Equals (0)) {
							items [equipedIndex] = new InventoryItem ();
						}
				}
			}
			break;
		case ActionItem.Action.PlaceStick:
			if (!useItem || items[equipedIndex].item == InventoryItem.Item.Stick) {
				if(objectTransform.GetComponent<FireController>().addLog(stickFireAmount) && useItem){
					items [equipedIndex].total = items [equipedIndex].total - 1;
					if (items [equipedIndex].total.Equals (0)) {
						items [equipedIndex] = new InventoryItem ();
					}
				}
			}
			break;
		case ActionItem.Action.LightFire:
			if (!useItem || items [equipedIndex].item == InventoryItem.Item.Match) {
				if(objectTransform.GetComponent<FireController>().startFire() && useItem){
					items [equipedIndex].total = items [equipedIndex].total - 1;
					if (items [equipedIndex].total.Equals (0)) {
						items [equipedIndex] = new InventoryItem ();
					}
				}
			}
			break;
		case ActionItem.Action.OpenCabin:
			MainMenuController.instance.openCabinMenu();
			break;
		}
		endPerformAction ();
	}
	
	/// <summary>
	/// True if any slot in items, camp and crafting included, holds berries, cooked rabbit, fish or
	/// fox, fireweed, or an energy bar.
	/// </summary>
	public bool hasFood(){
		for (int i = 0; i < items.Length; i++) {
			switch (items[i].item){
			case InventoryItem.Item.Berry:
				return true;
			case InventoryItem.Item.CookedRabbit:
			case InventoryItem.Item.CookedFish:
				return true;
			case InventoryItem.Item.CookedFox:
				return true;
			case InventoryItem.Item.Fireweed:
				return true;
			case InventoryItem.Item.EnergyBar:
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Eats one unit from the first food stack in slot order and returns its hunger value, or 0
	/// when there is no food. The energy bar returns hunger plus fatigue. Example: berries in slot
	/// 0 and cooked fox in slot 3 use up a berry and return berryHunger.
	/// </summary>
	public float consumeFoodItem(){ //returns hunger satisfied.
		Debug.Log ("Consume Food!");
		for (int i = 0; i < items.Length; i++) {
			switch (items[i].item){
			case InventoryItem.Item.EnergyBar:
				items[i].total--;
				if(items[i].total == 0){
					items[i] = new InventoryItem();
				}
				return energyHunger + energyFatigue;
			case InventoryItem.Item.CookedFox:
				items[i].total--;
				if(items[i].total == 0){
					items[i] = new InventoryItem();
				}
				return foxHunger;
			case InventoryItem.Item.CookedRabbit:
				items[i].total--;
				if(items[i].total == 0){
					items[i] = new InventoryItem();
				}
				return rabbitHunger;
			case InventoryItem.Item.CookedFish:
				items[i].total--;
				if(items[i].total == 0){
					items[i] = new InventoryItem();
				}
				return fishHunger;
			case InventoryItem.Item.Fireweed:
				items[i].total--;
				if(items[i].total == 0){
					items[i] = new InventoryItem();
				}
				return fireWeedHunger;
			case InventoryItem.Item.Berry:
				items[i].total--;
				if(items[i].total == 0){
					items[i] = new InventoryItem();
				}
				return berryHunger;
			}
		}
		return 0;
	}
}
