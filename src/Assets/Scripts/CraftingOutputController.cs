/*
 * Shows the result of the crafting grid while the crafting menu is open. Each frame it takes the
 * first recipe whose canMake accepts inventory slots 23 to 25. It shows that recipe's output
 * sprite from hudController.inventorySprites and enables the collider so the output can be tapped.
 * The count is shown only when more than one is made. With no match, or with the menu closed, the
 * sprite, count and collider are all hidden.
 */
using UnityEngine;

public class CraftingOutputController : MonoBehaviour {

	public HUDController hudController;
	public Recipe[] recipes;

	public Transform amountTransform;

	// Use this for initialization
	void Start () {
		// Puts the count text on the HUD sorting layer at order 3 so it sorts among the HUD
		// sprites.
		amountTransform.GetComponent<Renderer> ().sortingLayerName = "HUD";
		amountTransform.GetComponent<Renderer> ().sortingOrder = 3;
	}
	
	// Update is called once per frame
	void Update () {
		if (hudController.craftingMenuOpen) {
			Recipe recipe = getRecipe ();

			if(recipe == null) {
				GetComponent<SpriteRenderer>().enabled = false;
				amountTransform.GetComponent<Renderer>().enabled = false;
				GetComponent<Collider2D>().enabled = false;
			} else {
				GetComponent<SpriteRenderer>().enabled = true;
				GetComponent<SpriteRenderer>().sprite = hudController.inventorySprites[(int)recipe.output.item];
				GetComponent<Collider2D>().enabled = true;
				// An output total of 0 or 1 hides the count.
				if(recipe.output.total<2) {
					amountTransform.GetComponent<Renderer>().enabled = false;
				} else {
					amountTransform.GetComponent<Renderer>().enabled = true;
					amountTransform.GetComponent<TextMesh>().text = recipe.output.total + "";
				}
			}
		} else {
			GetComponent<SpriteRenderer>().enabled = false;
			amountTransform.GetComponent<Renderer>().enabled = false;
			GetComponent<Collider2D>().enabled = false;
		}

	}


	/// <summary>
	/// The order of recipes matters, because the first match wins; the match is returned as a new
	/// Recipe built from it, not as the array element.
	/// </summary>
	public Recipe getRecipe() {
		for (int i = 0; i<recipes.Length; i++) {
			if (recipes [i].canMake (new InventoryItem[]{hudController.items[23], hudController.items[24], hudController.items[25]})) {
				return new Recipe (recipes[i]);
			}
		}
		return null;
	}

}
