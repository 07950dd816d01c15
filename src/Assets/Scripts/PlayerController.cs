/*
 * Moves the player from input, with velocity divided by the HUD's carried weight, totals distance
 * walked while controllable, and passes the inventory button or a click to the HUD. A coroutine
 * begun in Start picks a walk frame every frameRate seconds, mirrors the sprite when facing left
 * and turns the shadow to match. Sprites come from the AnimationSequence or CastGroup for the
 * current type and direction, hat versions first when a fox hat is worn, and each one is copied to
 * the shadow.
 */
using UnityEngine;
using System.Collections;

public class PlayerController : MonoBehaviour {

	public enum Direction {
		Forward,
		Backwards,
		Right,
		Left
	}

	public HUDController hudController;
	public bool canControl = true;
	public bool canAnimate = true;
	public bool canOverrideAction = true;
	public float totalDailyDistance = 0;
	public Direction lastDir = Direction.Forward;
	public float maxSpeed = 3f;
	public float frameRate = 0.1f;
	public float berryPickFrameRate = 0.2f;
	public int woodChipsIndex = 1;
	public int fireSlingShotAt = 1;
	public SpriteRenderer playerRenderer;
	public ShadowCreator shadowCreator;
	public LineRenderer fishingLineRenderer;
	public Transform forwardShotPoint;
	public Transform backwardShotPoint;
	public Transform sideShotPoint;
	public AnimationSequence[] animationSequences;
	public CastGroup[] castGroups;

	private Vector3 lastPosition;
	private Rigidbody2D body;

	void Start(){
		body = GetComponent<Rigidbody2D>();
		lastPosition = transform.position;
		StartCoroutine(animate());
	}

	void Update(){
		if(canControl){
			// Only moves made while controllable add to the daily distance; lastPosition is
			// updated either way, so a move made without control is never counted on a later
			// frame.
			totalDailyDistance += Vector3.Distance(transform.position, lastPosition);
		}
		lastPosition = transform.position;

		Vector2 move = new Vector2(InputController.instance.horizontal.value, InputController.instance.vertical.value);
		if(move != Vector2.zero && hudController.performingAction && canOverrideAction){
			hudController.stopPerformingAction();
		}
		if(canControl){
			body.velocity = move * maxSpeed / hudController.getWeight();
		}

		if(InputController.instance.inventory.onDown){
			hudController.toggleInventory();
		} else if(InputController.instance.displayInput.main.onDown){
			// A zero-length raycast at the pointer's world point finds the collider under it.
			// Clicking the player opens the inventory; any other click acts on the selected
			// object, but only while the inventory is closed.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);
			if(hit.collider != null && hit.collider.transform == transform){
				hudController.toggleInventory();
			} else if(!hudController.open){
				hudController.tryActionSelectedObject();
			}
		}
	}

	IEnumerator animate(){
		int frame = 0;
		while(true){
			if(canAnimate){
				Vector2 velocity = body.velocity;
				if(velocity.magnitude > 0){
					lastDir = getDirection(velocity);
					// The bound comes from the current direction's sequence on each tick, so
					// turning to a sequence with fewer sprites wraps frame to 0 instead of
					// indexing past its end.
					if(frame >= getSequence(AnimationSequence.AnimationType.Walk).getSpriteSequence(lastDir).Length){
						frame = 0;
					}
					setPlayerSpriteSequence(AnimationSequence.AnimationType.Walk, lastDir, frame);
					frame++;
				} else {
					frame = 0;
					setPlayerSpriteStationary(AnimationSequence.AnimationType.Walk, toSequenceDirection(lastDir));
				}
				// Left reuses the sideways sprites turned 180 degrees about Y; the shadow adds a
				// (180, 0, 180) flip to the sun rotation so it stays aligned with the mirrored
				// sprite.
				if(lastDir == Direction.Left){
					playerRenderer.transform.eulerAngles = new Vector3(0, 180, 0);
					shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), new Vector3(180f, 0f, 180f));
				} else {
					playerRenderer.transform.eulerAngles = new Vector3(0, 0, 0);
					shadowCreator.setShadowRotation(new Vector3(SunController.xRotation, SunController.yRotation, 0), Vector3.zero);
				}
			}
			yield return new WaitForSeconds(frameRate);
		}
	}

	public bool isWearingHat(){
		return hudController.items[9].item == InventoryItem.Item.FoxHat || hudController.items[10].item == InventoryItem.Item.FoxHat;
	}

	public AnimationSequence getSequence(AnimationSequence.AnimationType type){
		for(int i = 0; i < animationSequences.Length; i++){
			if(animationSequences[i].animationType == type){
				return animationSequences[i];
			}
		}
		return null;
	}

	public void setPlayerSpriteSequence(AnimationSequence.AnimationType type, Direction dir, int index){
		setPlayerSpriteSequence(type, toSequenceDirection(dir), index);
	}

	public void setPlayerSpriteSequence(AnimationSequence.AnimationType type, AnimationSequence.Direction dir, int index){
		AnimationSequence sequence = getSequence(type);
		Sprite sprite = isWearingHat() ? sequence.getSpriteSequenceHat(dir, index) : null;
		setPlayerSprite(sprite != null ? sprite : sequence.getSpriteSequence(dir)[index]);
	}

	public void setPlayerSpriteStationary(AnimationSequence.AnimationType type, AnimationSequence.Direction dir){
		AnimationSequence sequence = getSequence(type);
		Sprite sprite = isWearingHat() ? sequence.getSpriteStationaryHat(dir) : null;
		setPlayerSprite(sprite != null ? sprite : sequence.getSpriteStationary(dir));
	}

	public static Direction getDirection(Vector2 dir){
		// The larger axis wins, and a tie goes to the horizontal; positive y means Backwards. For
		// example, (1, 2) gives Backwards, (-2, 1) gives Left, (1, 1) gives Right and (0, 0) gives
		// Forward.
		if(Mathf.Abs(dir.y) > Mathf.Abs(dir.x)){
			return dir.y > 0 ? Direction.Backwards : Direction.Forward;
		}
		if(dir.x < 0){
			return Direction.Left;
		}
		return dir.x > 0 ? Direction.Right : Direction.Forward;
	}

	/// <summary>
	/// Also sets the player's sprite for that stress, so asking for the cast point changes the
	/// shown pose as well.
	/// </summary>
	public Vector3 getCastPoint(float stress){
		CastGroup group = getCastGroup();
		Sprite sprite = isWearingHat() ? group.getSpriteHat(stress) : null;
		setPlayerSprite(sprite != null ? sprite : group.getSprite(stress));
		return group.getCastPoint(stress);
	}

	public float getMaxStressLevel(){
		CastGroup group = getCastGroup();
		float max = 0;
		for(int i = 0; i < group.castInfos.Length; i++){
			max = Mathf.Max(max, group.castInfos[i].stressLevel);
		}
		return max;
	}

	private CastGroup getCastGroup(){
		for(int i = 0; i < castGroups.Length; i++){
			if(castGroups[i].isDirection(lastDir)){
				return castGroups[i];
			}
		}
		// Falls back to the first group when none matches lastDir, so castGroups must hold at
		// least one entry.
		return castGroups[0];
	}

	private void setPlayerSprite(Sprite sprite){
		playerRenderer.sprite = sprite;
		shadowCreator.setShadowSprite(sprite);
	}

	/// <summary>
	/// Left and Right both become Sideways; only the mirroring in animate tells Left apart.
	/// </summary>
	private static AnimationSequence.Direction toSequenceDirection(Direction dir){
		switch(dir){
		case Direction.Backwards:
			return AnimationSequence.Direction.Backwards;
		case Direction.Forward:
			return AnimationSequence.Direction.Forward;
		default:
			return AnimationSequence.Direction.Sideways;
		}
	}
}
