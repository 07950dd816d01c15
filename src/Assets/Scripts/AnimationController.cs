/*
 * Animates a sprite from its Rigidbody2D velocity and keeps its draw order tied to its height on
 * screen. Update sets the sorting order every frame, while a coroutine started in Start steps the
 * animation once every frameRate seconds. That coroutine picks a facing from the dominant velocity
 * axis, plays the matching walk sequence while moving and a still sprite when stopped, and mirrors
 * the renderer for Left. Every sprite change goes through setPlayerSprite, so an optional
 * ShadowCreator gets the same sprite and sorting order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    public SpriteRenderer objectRenderer;
    public ShadowCreator shadowCreator;

    public Sprite[] walkForwardSequence;
    public Sprite forwardSprite;
    public Sprite[] walkBackwardSequence;
    public Sprite backwardSprite;
    public Sprite[] walkSidewaysSequence;
    public Sprite sidewaysSprite;

    /// <summary>
    /// Seconds between animation steps. WaitForSeconds runs on scaled time, so the animation
    /// freezes while Time.timeScale is 0.
    /// </summary>
    public float frameRate = 0.1f;

    public enum Direction
    {
        Forward,
        Right,
        Backwards,
        Left
    };

    public virtual void Start()
    {
        StartCoroutine(animationController());
    }



    void Update()
    {
        // Lower objects draw in front: y 1.23 gives -12.3, which rounds to -12, and y -0.5 gives
        // 5. The shadow receives the same value.
        objectRenderer.sortingOrder = Mathf.RoundToInt(getPosition() * -10);

        if (shadowCreator != null)
        {
            shadowCreator.setSortingOrder(Mathf.RoundToInt(getPosition() * -10));
        }
    }

    /// <summary>
    /// Virtual, so a subclass can sort by a different reference height; this base version uses the
    /// transform's y.
    /// </summary>
    public virtual float getPosition()
    {
        return transform.position.y;
    }

    /// <summary>
    /// Left and Right share the sideways sequence. The null return is reached only by a value
    /// outside the four enum members.
    /// </summary>
    public virtual Sprite[] getOverrideSprites(Direction direction)
    {
        if (direction == Direction.Forward)
        {
            return walkForwardSequence;
        }
        else if (direction == Direction.Left || direction == Direction.Right)
        {
            return walkSidewaysSequence;
        }
        else if (direction == Direction.Backwards)
        {
            return walkBackwardSequence;
        }
        return null;
    }

    /// <summary>
    /// Loops for as long as the component runs. set counts walk frames, and lastDir persists
    /// between steps so the idle sprite faces the last direction moved.
    /// </summary>
    IEnumerator animationController()
    {
        int set = 0;
        Direction lastDir = Direction.Forward;

        while (true)
        {
            /*
            moving up: magnitude = positive y. y greater than x
            moving down : magnitude = negative y. y greater than x
            moving left : magnitude = negative x. x greater than y
            moving right : megnitude = positive x. x> greater than y
            */

            if (shadowCreator == null)
            {
                for (int i = 0; i < objectRenderer.transform.childCount; i++)
                {
                    shadowCreator = GetComponent<ShadowCreator>();
                }
            }

            // Any nonzero speed counts as walking.
            if (GetComponent<Rigidbody2D>().velocity.magnitude > 0)
            {
                //check y
                if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) > Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x))
                {
                    if (GetComponent<Rigidbody2D>().velocity.y > 0)
                    {
                        // Moving up the screen (positive y) shows the back view, and moving down
                        // shows the front.
                        lastDir = Direction.Backwards;
                    }
                    else if (GetComponent<Rigidbody2D>().velocity.y < 0)
                    {
                        lastDir = Direction.Forward;
                    }
                }
                else
                {
                    //check x
                    if (GetComponent<Rigidbody2D>().velocity.x > 0)
                    {
                        lastDir = Direction.Right;
                    }
                    else if (GetComponent<Rigidbody2D>().velocity.x < 0)
                    {
                        lastDir = Direction.Left;
                    }
                }

                if (lastDir == Direction.Forward)
                {
                    setPlayerSprite(walkForwardSequence[set % walkForwardSequence.Length]);
                }
                else if (lastDir == Direction.Right || lastDir == Direction.Left)
                {
                    setPlayerSprite(walkSidewaysSequence[set % walkSidewaysSequence.Length]);
                }
                else if (lastDir == Direction.Backwards)
                {
                    setPlayerSprite(walkBackwardSequence[set % walkBackwardSequence.Length]);
                }

                // This sprite is applied after the one set above, so it is the one left showing.
                // set is wrapped against this array before indexing and again after the increment,
                // so with 4 frames it runs 0, 1, 2, 3, 0.
                if (getOverrideSprites(lastDir) != null)
                {
                    if (set >= getOverrideSprites(lastDir).Length)
                    {
                        set = 0;
                    }
                    setPlayerSprite(getOverrideSprites(lastDir)[set]);
                    set++;
                    if (set == getOverrideSprites(lastDir).Length)
                    {
                        set = 0;
                    }
                }
                else
                {
                    set++;
                    if (set == walkForwardSequence.Length)
                    {
                        set = 0;
                    }
                }
            }
            else
            {
                // Stopping resets the counter, so the next walk starts on its first frame.
                set = 0;
                if (lastDir == Direction.Forward)
                {
                    setPlayerSprite(forwardSprite);
                }
                else if (lastDir == Direction.Right || lastDir == Direction.Left)
                {
                    setPlayerSprite(sidewaysSprite);
                }
                else if (lastDir == Direction.Backwards)
                {
                    setPlayerSprite(backwardSprite);
                }
            }

            // Left reuses the sideways sprites mirrored by a 180° turn about Y. The other
            // directions restore the rotation.
            if (lastDir == Direction.Left)
            {
                objectRenderer.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else if (lastDir == Direction.Forward || lastDir == Direction.Backwards || lastDir == Direction.Right)
            {
                objectRenderer.transform.eulerAngles = new Vector3(0, 0, 0);
            }

            yield return new WaitForSeconds(frameRate);
        }
    }

    /// <summary>
    /// Keeps the shadow's sprite in step with the main renderer.
    /// </summary>
    public void setPlayerSprite(Sprite sprite)
    {
        objectRenderer.sprite = sprite;
        if (shadowCreator != null)
        {
            shadowCreator.setShadowSprite(sprite);
        }
    }
}
