/*
 * Holds the player's sprite sets for each action and facing, and the sprite bands used for fishing
 * casts. AnimationSequence maps a three-way Direction, or PlayerController's four-way direction,
 * to a stationary sprite, a frame array or a hat overlay frame. CastGroup pairs a set of facings
 * with CastInfo entries and picks the sprite, hat sprite and bobber point whose stressLevel band
 * matches the current pole stress.
 */
using UnityEngine;

[System.Serializable]
public class AnimationSequence {

	public enum AnimationType {
		Walk,
		Chop,
		PickBerries,
		SlingShot,
		Bow,
		Eat,
		CastRod
	}

	public enum Direction {
		Forward,
		Sideways,
		Backwards
	}

	/// <summary>
	/// The action this set belongs to; none of the lookup methods below read it.
	/// </summary>
	public AnimationSequence.AnimationType animationType;

	public Sprite forwardStationary;
	public Sprite backwardStationary;
	public Sprite sidewardStationary;

	public Sprite[] forward;
	public Sprite[] backward;
	public Sprite[] sideways;

	public Sprite forwardHatStationary;
	public Sprite backwardHatStationary;
	public Sprite sidewardHatStationary;

	public Sprite[] forwardHat;
	public Sprite[] backwardHat;
	public Sprite[] sidewaysHat;

	public Sprite getSpriteStationary(Direction dir) {
		switch(dir) {
		case Direction.Backwards:
			return backwardStationary;
		case Direction.Forward:
			return forwardStationary;
		case Direction.Sideways:
			return sidewardStationary;
		default:
			return null;
		}
	}

	public Sprite getSpriteStationaryHat(Direction dir) {
		switch(dir) {
		case Direction.Backwards:
			return backwardHatStationary;
		case Direction.Forward:
			return forwardHatStationary;
		case Direction.Sideways:
			return sidewardHatStationary;
		default:
			return null;
		}
	}

	public Sprite[] getSpriteSequence(Direction dir) {
		switch(dir) {
		case Direction.Backwards:
			return backward;
		case Direction.Forward:
			return forward;
		case Direction.Sideways:
			return sideways;
		default:
			return null;
		}
	}

	/// <summary>
	/// Overload for the four-way facing: Left and Right both return the same sideways frames, and
	/// nothing here tells them apart.
	/// </summary>
	public Sprite[] getSpriteSequence(PlayerController.Direction dir) {
		switch(dir) {
		case PlayerController.Direction.Backwards:
			return backward;
		case PlayerController.Direction.Forward:
			return forward;
		case PlayerController.Direction.Right:
		case PlayerController.Direction.Left:
			return sideways;
		default:
			return null;
		}
	}

	/// <summary>
	/// Returns null when the hat array for that facing is empty; otherwise index must be within
	/// that array's length.
	/// </summary>
	public Sprite getSpriteSequenceHat(Direction dir, int index) {
		switch(dir) {
		case Direction.Backwards:
			return backwardHat.Length == 0 ? null : backwardHat[index];
		case Direction.Forward:
			return forwardHat.Length == 0 ? null : forwardHat[index];
		case Direction.Sideways:
			return sidewaysHat.Length == 0 ? null :  sidewaysHat[index];
		default:
			return null;
		}
	}
}

[System.Serializable]
public class CastGroup {
	public PlayerController.Direction[] directions;
	public CastInfo[] castInfos;

	/// <summary>
	/// Linear scan that returns true if dir appears anywhere in directions; an empty array gives
	/// false.
	/// </summary>
	public bool isDirection(PlayerController.Direction dir) {
		for(int i = 0; i < directions.Length; i++) {
			if(directions[i] == dir) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first CastInfo in array order whose stressLevel is strictly above stressOnPole,
	/// so the order of castInfos decides the bands. With levels 0.3, 0.6 and 1.0, a stress of 0.5
	/// or 0.6 picks the 1.0 and 0.6 entries respectively… precisely: 0.5 picks 0.6, 0.6 picks 1.0,
	/// and 1.2 matches nothing, so the first entry is returned.
	/// </summary>
	public Sprite getSprite(float stressOnPole) {
		for(int i = 0; i < castInfos.Length; i++) {
			if(castInfos[i].stressLevel > stressOnPole) {
				return castInfos[i].sprite;
			}
		}
		return castInfos [0].sprite;
	}

	/// <summary>
	/// Same band selection as getSprite, returning the chosen entry's hat overlay.
	/// </summary>
	public Sprite getSpriteHat(float stressOnPole) {
		for(int i = 0; i < castInfos.Length; i++) {
			if(castInfos[i].stressLevel > stressOnPole) {
				return castInfos[i].spriteHat;
			}
		}
		return castInfos [0].spriteHat;
	}

	/// <summary>
	/// Same band selection again, giving the chosen castPoint's world position at the time of the
	/// call.
	/// </summary>
	public Vector3 getCastPoint(float stressOnPole) {
		for(int i = 0; i < castInfos.Length; i++) {
			if(castInfos[i].stressLevel > stressOnPole) {
				return castInfos[i].castPoint.position;
			}
		}
		return castInfos [0].castPoint.position;
	}
}

[System.Serializable]
public class CastInfo {
	public float stressLevel;
	public Sprite sprite;
	public Sprite spriteHat;
	public Transform castPoint; // location where to set down the bobber
}
