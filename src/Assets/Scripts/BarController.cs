/*
 * Draws value as a row of segment sprites, each worth barValue, refreshed every frame; modifyValue
 * adds a change and clamps the result to 0..maxValue.
 */
using UnityEngine;

public class BarController : MonoBehaviour
{
	public Transform[] items;

	public float maxValue;
	public float value;
	public float barValue;

	public Sprite[] bars;
	
	// Update is called once per frame
	void Update()
	{
		showBars();
	}

	private void showBars() {
		for (int i = 0; i < items.Length; i++) {
			// Segment i shows once value reaches i*barValue and gets bars[0] if value falls inside
			// it or it is the final segment. With barValue 10 and value 25, segments 0 to 2 show
			// and segment 2 uses bars[0].
			if(value >= i*barValue) {
				showSprite(items[i], true, value < (i+1)*barValue || (i+1)*barValue == maxValue);
			} else {
				showSprite(items[i], false, false);
			}
		}
	}

	public void setMaxValue(float maxValue) {
		this.maxValue = maxValue;
	}

	public void modifyValue(float change) {
		value += change;
		if(value<0) {
			value = 0;
		}
		if(value>maxValue) {
			value = maxValue;
		}
	}

	public void showSprite(Transform sprite, bool active, bool last) {
		SpriteRenderer renderer = sprite.GetComponent<SpriteRenderer> ();
		if(renderer!=null) {
			renderer.enabled = active;
			renderer.sprite = bars[last?0:1];
		}
	}

}
