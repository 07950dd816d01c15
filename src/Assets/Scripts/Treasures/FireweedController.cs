/*
 * Fireweed shows a random flower sprite until it is picked and pickedSprite afterwards; picked is
 * saved as 0 or 1 through getState and setState. Outside summer, the sprite and shadow are cleared
 * and the collider is disabled.
 */
using UnityEngine;

public class FireweedController : SeasonObject {

	public Sprite[] fireweedSprites;
	public Sprite pickedSprite;
	public SpriteRenderer renderer;
	public ShadowCreator shadow;

	public bool picked;

	// Use this for initialization
	void Start () {
		int ind = Random.Range (0, fireweedSprites.Length);
		renderer.sprite = picked ? pickedSprite :fireweedSprites[ind];
		shadow.setShadowSprite (picked ? pickedSprite : fireweedSprites[ind]);
	}

	public void pickFireWeed() {
		picked = true;
		renderer.sprite = pickedSprite;
		shadow.setShadowSprite (pickedSprite);
	}

	public int getState() {
		return picked ? 1 : 0;
	}

	public void setState(int open) {
		// Any nonzero value counts as picked, and only that case changes the sprite.
		picked = open == 0 ? false : true;
		if (picked) {
			pickFireWeed ();
		}
	}

	public override void setSeasonSprite(Season season) {
		if (season == Season.Summer) {
			// A new random variant is drawn each time summer is applied, so an unpicked plant may
			// change its look.
			int ind = Random.Range(0, fireweedSprites.Length);
			renderer.sprite = picked ? pickedSprite :fireweedSprites[ind];
			shadow.setShadowSprite (picked ? pickedSprite : fireweedSprites[ind]);
			GetComponent<Collider2D> ().enabled = true;
		} else {
			renderer.sprite = null;
			shadow.setShadowSprite (null);
			GetComponent<Collider2D> ().enabled = false;
		}
	}

}
