/*
 * Abstract behaviour through which subclasses swap sprites between summer and winter.
 */
using UnityEngine;

public abstract class SeasonObject : MonoBehaviour {

	public enum Season {
		Summer,
		Winter
	}

	public SpriteRenderer[] affectedSprites;

	public abstract void setSeasonSprite(Season season);
}
