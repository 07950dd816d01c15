/*
 * Runs the title screen. Start checks for a continue save, writes default volumes on first launch
 * and plays two splash fades one after the other. Update takes pointer hover and click through a
 * raycast, steps the selection with the vertical axis and highlights the chosen entry. Items 0 to
 * 4 start a new game, continue, open settings, quit or prompt for the map pack. New and continue
 * games fade to black and hand over to MapMapController: a new game opens the map without scene
 * loading and then plays the cutscene, while continue opens the map at the saved camp.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Color selectedColor, unselectedColor;

    /// <summary>
    /// Indexes both text and arrows, so those arrays must be the same length; index 1 is Continue
    /// and 4 is the map-pack entry.
    /// </summary>
    [HideInInspector]
    public int selectedIndex;
    public Transform[] text;
    public SpriteRenderer[] arrows;

    public Camera menuCamera, cutsceneCamera;

    public Stage stage = Stage.Menu;
    public SpriteRenderer blackMenuFade, blackCutSceneFade;
    public CutSceneTreeSpawner cutSceneTreeSpawner;

    /// <summary>
    /// Starts far in the past so the first held keyboard step is accepted immediately.
    /// </summary>
    private float lastTick = -10f;
    /// <summary>
    /// Seconds between repeated selection steps while the vertical input is held.
    /// </summary>
    public float tickSpeed = 0.4f;
    public float fadeLengthOut = 1f, fadeLengthIn = 2f;

    public float splashTime = 1.5f, splashFadeTime = 0.5f;

    public Transform menuObject, settingObject, backButton;
    public SpriteRenderer[] beachSpriteRenderers, ixriNiaSpriteRenderers;

    public bool continueExist = false;

    /// <summary>
    /// Only Menu accepts pointer input and starting a game; startFadeToCutScene moves through
    /// Fading and CutScene.
    /// </summary>
    public enum Stage
    {
        Menu,
        StartFade,
        Fading,
        CutScene
    }

    // Use this for initialization
    void Start ()
    {
        Debug.Log(Application.persistentDataPath + SaveContainer.CONTINUE_GAME_FILE);
        // The save file merely existing decides whether Continue can be selected.
        continueExist = File.Exists(Application.persistentDataPath + SaveContainer.CONTINUE_GAME_FILE);

        // GetInt returns 0 for a missing key, so the volume defaults are written only on the first
        // launch.
        if (PlayerPrefs.GetInt("firstLoad") == 0)
        {
            PlayerPrefs.SetInt("firstLoad", 1);

            PlayerPrefs.SetFloat("FXVolume", 1f);
            PlayerPrefs.SetFloat("MusicVolume", 1f);
        }

        cutsceneCamera.enabled = false;
        Debug.Log("Starting Splash Screen!");
        StartCoroutine(splashScreen());
        GoogleAnalytics.logScreen("Menu");
    }

    IEnumerator splashScreen()
    {
        Debug.Log("Splash Screen!");

        yield return new WaitForSeconds(splashTime);

        float startTime = Time.time;
        // percent goes from 0 to 1; with splashFadeTime 0.5, after 0.25 s alpha is 0.5. The loop
        // after it sets alpha to exactly 0, since the last frame can stop short.
        while (Time.time - startTime < splashFadeTime)
        {
            float percent = (Time.time - startTime) / splashFadeTime;

            for (int i = 0; i < beachSpriteRenderers.Length; i ++)
                beachSpriteRenderers[i].color = new Color(1, 1, 1, 1f - percent);

            yield return null;
        }

        for (int i = 0; i < beachSpriteRenderers.Length; i++)
            beachSpriteRenderers[i].color = new Color(1, 1, 1, 0);

        // The second splash starts only after the first has fully faded.
        StartCoroutine(splashIxriNiaScreen());
    }

    IEnumerator splashIxriNiaScreen()
    {
        Debug.Log("Splash Screen!");

        yield return new WaitForSeconds(splashTime);

        float startTime = Time.time;
        while (Time.time - startTime < splashFadeTime)
        {
            float percent = (Time.time - startTime) / splashFadeTime;

            for (int i = 0; i < ixriNiaSpriteRenderers.Length; i++)
                ixriNiaSpriteRenderers[i].color = new Color(1, 1, 1, 1f - percent);

            yield return null;
        }

        for (int i = 0; i < ixriNiaSpriteRenderers.Length; i++)
            ixriNiaSpriteRenderers[i].color = new Color(1, 1, 1, 0);
    }

    // Update is called once per frame
    void Update ()
    {
        // thie is all display text
        text[4].gameObject.SetActive(!IAPController.instance.hasMapPack());

        // mouse input
        if (stage == Stage.Menu)
        {
            // Pointer input is read only in the Menu stage while the main pointer is active.
            if (InputController.instance.displayInput.main.active)
            {
                // A raycast with zero direction returns the collider lying under that world point.
                var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero);

                // Reset every frame and highlighted again below only while hovered.
                backButton.GetComponent<TextMesh>().color = unselectedColor;

                if (hit.collider != null &&
                    hit.collider.transform.tag == "MenuButton")
                {
                    for (int j = 0; j < text.Length; j++)
                    {
                        if (text[j].transform == hit.collider.transform)
                        {
                            // Continue can't be hovered or chosen without a save; releasing over
                            // an item activates it.
                            if(!(j == 1 && !continueExist))
                            {
                                selectedIndex = j;
                                if(InputController.instance.displayInput.main.onUp)
                                    selectedMenuItem(selectedIndex);
                            }
                        }
                    }

                    if(backButton.transform == hit.collider.transform)
                    {
                        backButton.GetComponent<TextMesh>().color = selectedColor;

                        if (InputController.instance.displayInput.main.onUp)
                        {
                            menuObject.gameObject.SetActive(true);
                            settingObject.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        // Highlights are redrawn every frame from selectedIndex, whatever input changed it.
        for (int i = 0; i < text.Length; i ++)
        {
            if (selectedIndex == i)
            {
                text[i].GetComponent<TextMesh>().color = selectedColor;
                arrows[i].enabled = true;
            }
            else
            {
                text[i].GetComponent<TextMesh>().color = unselectedColor;
                arrows[i].enabled = false;
            }
        }

        // keyboard controls
        if (InputController.instance.vertical.held &&
            Time.time > lastTick + tickSpeed)
        {
            lastTick = Time.time;

            if (InputController.instance.vertical.value > 0)
            {
                selectedIndex--;

                // With the map pack owned its entry is hidden, so wrapping up from the top lands
                // on the entry before last; with five entries that is 3, Quit.
                if (selectedIndex < 0)
                    selectedIndex = text.Length - 1 - (IAPController.instance.hasMapPack()?1:0);

                // Skipping Continue upward goes from 1 to 0; the second wrap check covers any case
                // that falls below 0.
                if (selectedIndex == 1 && !continueExist)
                {
                    selectedIndex--;
                    if (selectedIndex < 0)
                        selectedIndex = text.Length - 1 - (IAPController.instance.hasMapPack() ? 1 : 0);
                }
            }
            else
            {
                selectedIndex++;

                // The same hidden-entry limit applies moving down: with the pack owned, stepping
                // past 3 wraps to 0.
                if (selectedIndex >= text.Length - (IAPController.instance.hasMapPack() ? 1 : 0))
                    selectedIndex = 0;

                if (selectedIndex == 1 && !continueExist)
                {
                    selectedIndex++;
                    if (selectedIndex >= text.Length - (IAPController.instance.hasMapPack() ? 1 : 0))
                        selectedIndex = 0;
                }
            }
        }

        // Enter works in any stage; selectedMenuItem itself checks the stage only for items 0 and
        // 1.
        if (InputController.instance.enter.onDown)
            selectedMenuItem(selectedIndex);
    }

    public void selectedMenuItem(int item)
    {
        SoundController.instance.makeClickSound();
        Debug.Log("Selected Item: " + item);
        if (item == 0)
        {
            if (stage == Stage.Menu)
            { 
                GoogleAnalytics.logScreen("New Game");
                // The Load preference records whether this is a new game (0) or a continued one
                // (1).
                PlayerPrefs.SetInt("Load", 0);
                StartCoroutine(startFadeToCutScene(true));
            }
        }
        else if (item == 1)
        {
            if (stage == Stage.Menu && continueExist)
            {
                GoogleAnalytics.logScreen("Continue Game");
                PlayerPrefs.SetInt("Load", 1);
                StartCoroutine(startFadeToCutScene(false));
            }
        }
        else if (item == 2)
        {
            menuObject.gameObject.SetActive(false);
            settingObject.gameObject.SetActive(true);
        }
        else if (item == 3)
        {
            Application.Quit();
        }
        else if (item == 4)
        {
            IAPController.instance.promptForMapPack();
        }
    }

    IEnumerator startFadeToCutScene(bool playAnimation)
    {
        stage = Stage.Fading;

        float fadeStart = Time.time;
        while (Time.time < fadeStart + fadeLengthOut)
        {
            // Alpha rises from 0 to 1 over fadeLengthOut; halfway through it is 0.5.
            blackMenuFade.color = new Color(1, 1, 1, 1f - ((fadeStart + fadeLengthOut) - Time.time) / fadeLengthOut);
            yield return null;
        }

        if (playAnimation)
        {
            // -1 means no current camp; with loadMap false, picking camp 0 only closes the map,
            // which is what the loop below waits for.
            MapMapController.openMap(-1, false, true);

            while (MapMapController.getOpen())
                yield return null;

            menuCamera.enabled = false;
            cutsceneCamera.enabled = true;

            fadeStart = Time.time;
            stage = Stage.CutScene;

            cutSceneTreeSpawner.startMountains();

            while (Time.time < fadeStart + fadeLengthIn)
            {
                // Alpha falls from 1 to 0 over fadeLengthIn, revealing the cutscene camera.
                blackCutSceneFade.color = new Color(1, 1, 1, (fadeStart + fadeLengthIn - Time.time) / fadeLengthIn);
                yield return null;
            }
        }
        else
        {
            // Without a save container the map opens with default arguments. Otherwise it opens at
            // the saved campOn with scene loading on and travel to adjacent camps off.
            if (ObjectSpawner.loadSaveContainer() == null)
                MapMapController.openMap();
            else
                MapMapController.openMap(ObjectSpawner.loadSaveContainer().campOn, true, false);
        }
    }

    /// <summary>
    /// Loads a scene asynchronously, logging before and after.
    /// </summary>
    IEnumerator loadLevel(string levelName)
    {
        Debug.Log("Starting Load");
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        yield return async;
        Debug.Log("Loading complete");
    }
}
