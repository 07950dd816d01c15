using UnityEngine;

public class SortOrderController : MonoBehaviour {
    private SpriteRenderer spriteRenderer;

    // Use this for initialization
    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update () {
        // Lower objects draw in front; y = 1.5 gives sorting order -30.
        spriteRenderer.sortingOrder = Mathf.RoundToInt(transform.position.y * -20f);
    }
}
