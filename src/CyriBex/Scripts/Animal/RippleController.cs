/*
 * Plays a one-shot ripple: a coroutine grows the object from scaleDown to scaleUp and fades its
 * alpha to zero over rippleTime seconds, then destroys it. In winter the object is destroyed at
 * Start.
 */
using UnityEngine;
using System.Collections;

public class RippleController : MonoBehaviour {
    
    public SpriteRenderer renderer;
    private Color startColor;

    public float rippleTime = 1.5f;
    public float scaleDown = .2f, scaleUp = 1f;
    // Use this for initialization
    void Start ()
    {
        if (DayController.instance.season == SeasonObject.Season.Winter)
            Destroy(gameObject);

        startColor = renderer.color;
        StartCoroutine(fadeSizeRipples());
    }

    IEnumerator fadeSizeRipples()
    {
        renderer.enabled = true;
        renderer.color = startColor;
        float startTime = Time.time;
        while (Time.time < startTime + rippleTime)
        {
            // t runs from 0 toward 1; with rippleTime 1.5, after 0.75 s t is 0.5, giving half the
            // starting alpha and a scale of 0.6 with the default sizes.
            float t = (Time.time - startTime) / rippleTime;
            renderer.color = Color.Lerp(startColor, new Color(startColor.r, startColor.g, startColor.b, 0f), t);
            transform.localScale = Vector3.Lerp(new Vector3(scaleDown, scaleDown, scaleDown), new Vector3(scaleUp, scaleUp, scaleUp), t);
            yield return null;
        }

        Destroy(gameObject);
    }
}
