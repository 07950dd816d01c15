/*
 * Drag handle that stores a 0 to 1 value in PlayerPrefs under refString. Pressing on its own
 * collider grabs it, dragging maps the pointer's x to the value, and every frame the handle is
 * placed from the stored value.
 */
using UnityEngine;

public class SliderController : MonoBehaviour
{
    public string refString;

    private bool held = false;
    public Color unselectedColor, selectedColor;

    public float offset = 0.8f;

    // Update is called once per frame
    void Update ()
    {
        if(held && InputController.instance.displayInput.main.onUp)
        {
            held = false;
            SoundController.instance.makeClickSound();
        }

        if (InputController.instance.displayInput.main.onDown ||
            held)
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point);
            // A raycast with zero direction returns whatever collider lies under the pointer.
            if (Physics2D.Raycast(point, Vector3.zero).collider == GetComponent<Collider2D>())
            {
                held = true;
            }

            if (held)
            {
                // The track runs from -offset to +offset around the parent. With offset 0.8 and
                // the pointer 0.4 right of the parent, moveSpot is 1.2 and 0.75 is stored.
                float moveSpot = (point.x - transform.parent.transform.position.x) + offset;

                if (moveSpot < 0)
                    moveSpot = 0;
                if (moveSpot > offset * 2)
                    moveSpot = offset * 2;

                PlayerPrefs.SetFloat(refString, moveSpot / (offset * 2));
            }
        }

        // The reverse mapping: a value of 0.75 puts the handle at x 0.4.
        transform.localPosition = new Vector3(-offset + offset * 2 * getValue(), 0, 0);
        transform.GetComponent<SpriteRenderer>().color = held ? selectedColor : unselectedColor;

    }

    public float getValue()
    {
        return PlayerPrefs.GetFloat(refString);
    }


}
