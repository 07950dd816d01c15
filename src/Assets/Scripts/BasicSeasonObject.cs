/*
 * Gives every affected renderer the sprite indexed by the season's integer value and keeps its
 * collider and shadow in step with that sprite.
 */
using UnityEngine;

public class BasicSeasonObject : SeasonObject {

	public Sprite[] sprites;

	public override void setSeasonSprite(Season season) {
		Sprite spriteToSet = sprites [(int)season];
		for (int i = 0; i < affectedSprites.Length; i++) {
			affectedSprites[i].sprite = spriteToSet;
			if(affectedSprites[i].GetComponent<Collider2D>()!=null) {
				// A null sprite for a season also disables the collider, so the object can't be
				// hit in that season.
				affectedSprites[i].GetComponent<Collider2D>().enabled = (spriteToSet!=null);
			}
			if(affectedSprites[i].GetComponent<ShadowCreator>()!=null) {
				affectedSprites[i].GetComponent<ShadowCreator>().setShadowSprite(spriteToSet);
			}
		}
	}

}
