/*
 * A berry bush whose state lives in its tag: BerryBush has berries and Bush has been picked.
 * takeBerries and repopulate switch tag, sprite and shadow together, while setSeasonSprite shows
 * snow and disables the collider outside summer.
 */
using UnityEngine;

public class BerryController : SeasonObject {

	public Vector2 pickTime = new Vector2(1, 4);
	public Vector2 berryAmount = new Vector2(1, 3);
	public Vector2 totalPickCount = new Vector2(3, 4);

	public Sprite bush;
	public Sprite berryBush;
	public float respawnRate;
	public Sprite snowBush;

	public float getPickCount() {
		return (Random.Range (totalPickCount.x, totalPickCount.y));
	}

	public void takeBerries() {
		transform.tag = "Bush";
		transform.GetComponent<SpriteRenderer> ().sprite = bush;
		transform.GetComponent<ShadowCreator> ().setShadowSprite(bush);
	}

	public float getPickTime()
	{
	    return Random.Range(pickTime.x, pickTime.y);
	}
	public int getTotalBerries() {
		// Integer Random.Range excludes its upper bound, hence the +1: the default (1, 3) gives 1,
		// 2 or 3 berries.
		return Random.Range(Mathf.RoundToInt(berryAmount.x), Mathf.RoundToInt(berryAmount.y) + 1);
	}

	public void repopulate() {
		transform.tag = "BerryBush";
		transform.GetComponent<SpriteRenderer> ().sprite = berryBush;
		transform.GetComponent<ShadowCreator> ().setShadowSprite(berryBush);
	}

	public override void setSeasonSprite(Season season) {
		if (season == Season.Summer) {
			// Leaving the snow sprite restores the berries, so a bush picked before winter has
			// berries again in summer.
			if (transform.GetComponent<SpriteRenderer> ().sprite == snowBush) {
				repopulate ();
			}
			transform.GetComponent<SpriteRenderer> ().sprite = transform.tag.Equals ("Bush") ? bush : berryBush;		
			transform.GetComponent<ShadowCreator> ().setShadowSprite (transform.tag.Equals ("Bush") ? bush : berryBush );
			GetComponent<Collider2D> ().enabled = true;
		} else {
			transform.GetComponent<SpriteRenderer> ().sprite = snowBush;
			transform.GetComponent<ShadowCreator> ().setShadowSprite (snowBush);
			GetComponent<Collider2D> ().enabled = false;
		}
	}


}
