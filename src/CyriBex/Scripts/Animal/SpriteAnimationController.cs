/*
 * Steps a SpriteRenderer through sequence at a fixed interval and copies each frame to an optional
 * shadow renderer. While animating is false it shows the stationary sprite and waits, then
 * continues from the same index.
 */
using UnityEngine;
using System.Collections;

public class SpriteAnimationController : MonoBehaviour {

    public Sprite[] sequence;
    public float frameRate = 0.2f;

    public SpriteRenderer shadowRenderer;
    public SpriteRenderer spriteRenderer;
    public Sprite stationary;

    public bool animating = true;

    // Use this for initialization
    void Start () {
        // This replaces any renderer assigned in the Inspector with the one on this object.
        spriteRenderer = GetComponent<SpriteRenderer>();
        StartCoroutine(animate());
    }

    IEnumerator animate()
    {
        int index = 0;
        while (true)
        {
            while (!animating)
            {
                spriteRenderer.sprite = stationary;
                if (shadowRenderer != null)
                    shadowRenderer.sprite = stationary;
                yield return null;
            }

            // With no shadow assigned, the first child's SpriteRenderer is used; the lookup is
            // retried on each frame until one is found.
            if (shadowRenderer == null && transform.childCount > 0)
                shadowRenderer = transform.GetChild(0).transform.GetComponent<SpriteRenderer>();

            spriteRenderer.sprite = sequence[index];
            if (shadowRenderer != null)
                shadowRenderer.sprite = sequence[index];

            index++;
            if (index >= sequence.Length)
                index = 0;

            // frameRate is seconds per frame, so 0.2 gives five frames a second.
            yield return new WaitForSeconds(frameRate);
        }
    }
}
