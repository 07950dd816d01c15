/*
 * Hides childDisplay at Start and shows it only when the text fetched from previewUrl parses as an
 * integer of at least equalOrBigger.
 */
using UnityEngine;
using System.Collections;

public class ShowIfPreview : MonoBehaviour
{
    public Transform childDisplay;

    private string previewUrl = "https://preview.example/showPreview.txt";

    public int equalOrBigger = 1;
    public bool previewWeb = true;

    // Use this for initialization
    void Start()
    {
        childDisplay.gameObject.SetActive(false);
        StartCoroutine(getStatus());
    }

    IEnumerator getStatus()
    {
        WWW www = new WWW(previewUrl);

        yield return www;

        int status;
        // A failed request or non-numeric text leaves the display hidden.
        if (int.TryParse(www.text, out status) && status >= equalOrBigger)
            childDisplay.gameObject.SetActive(true);
    }
}
