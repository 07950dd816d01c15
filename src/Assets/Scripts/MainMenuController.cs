/*
 * Runs the in-game pause menu and its sub-screens: settings, controls pages, and a cabin menu. One
 * flag per screen tracks what is open, and Update handles whichever is active. Items are chosen by
 * clicking labels on layer 9 tagged "MenuButton" or by pressing Enter on the highlighted index.
 * Opening the main menu sets Time.timeScale to 0 and closing it restores 1. Leaving the scene or
 * quitting saves through DayController first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    /// <summary>
    /// The order of these labels must match the case numbers in selectedMenuItem.
    /// </summary>
    public Transform[] textMenu;

    public SpriteRenderer sortingLayerId;
    public Transform mainMenuObject;
    public bool     menuOpen;
    /// <summary>
    /// Shared by the main and cabin menus; each resets it to 0 when it opens.
    /// </summary>
    public int      index;

    public Color    unselectedColor;
    public Color    selectedColor;

    public Transform[] textSetting;
    public HUDController hudController;

    public bool settingOpen;
    public Transform settingMenuObject;
    public Transform backButton;

    public Transform controlsObject;
    public bool controlsOpen;
    public int controlScreen;
    public Sprite[] controlScreensTouch;
    public Sprite[] controlScreensMouse;
    public SpriteRenderer controlRenderer;

    /// <summary>
    /// Set in Start, so other scripts can reach the menu through MainMenuController.instance.
    /// </summary>
    public static MainMenuController instance;

    public Transform[] textCabin;

    public bool cabinMenuOpen;
    public Transform cabinMenuObject;

    void Start()
    {
        instance = this;
        for (int i = 0; i < textMenu.Length; i++)
        {
            // Puts each label on the same sorting layer as the referenced renderer, at order 1.
            textMenu[i].transform.GetComponent<TextMesh>().GetComponent<Renderer>().sortingLayerID = sortingLayerId.sortingLayerID;
            textMenu[i].transform.GetComponent<TextMesh>().GetComponent<Renderer>().sortingOrder = 1;
        }

        for (int i = 0; i < textSetting.Length; i++)
        {
            textSetting[i].transform.GetComponent<TextMesh>().GetComponent<Renderer>().sortingLayerID = sortingLayerId.sortingLayerID;
            textSetting[i].transform.GetComponent<TextMesh>().GetComponent<Renderer>().sortingOrder = 1;

            textSetting[i].GetComponent<TextMesh>().color = unselectedColor;
        }

        for (int i = 0; i < textCabin.Length; i++)
        {
            textCabin[i].transform.GetComponent<TextMesh>().GetComponent<Renderer>().sortingLayerID = sortingLayerId.sortingLayerID;
            textCabin[i].transform.GetComponent<TextMesh>().GetComponent<Renderer>().sortingOrder = 1;

            textCabin[i].GetComponent<TextMesh>().color = unselectedColor;
        }

        // Starts the scene with the menu hidden and time running.
        closeMenu();
    }



    void Update()
    {
        if (InputController.instance.getButton("MainMenu").onUp)
        {
            // The MainMenu button toggles the pause menu only when nothing is open or the pause
            // menu itself is open. It is ignored while settings, controls or the cabin menu are
            // showing.
            if (!isMenuOpen() || menuOpen)
            {
                if (menuOpen)
                {
                    closeMenu();
                }
                else
                {
                    openMenu();
                }
            }
        }

        if (menuOpen)
        {
            for (int i = 0; i < textMenu.Length; i++)
            {
                if (i == index)
                {
                    textMenu[i].GetComponent<TextMesh>().color = selectedColor;
                }
                else
                {
                    textMenu[i].GetComponent<TextMesh>().color = unselectedColor;
                }
            }

            //click selection
            if (InputController.instance.displayInput.main.active)
            {
                //using a raycast to make sure these hit the right layer
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero, 0, 1 << 9);
                // With a zero direction and zero distance the raycast tests a single point under
                // the pointer, and the 1 << 9 mask limits it to layer 9. Hovering a label moves
                // the highlight, and releasing over it selects it.
                if (hit.collider != null && hit.transform.tag == "MenuButton")
                {
                    for(int i = 0; i < textMenu.Length; i++)
                    {
                        if(textMenu[i].transform == hit.collider.transform)
                        {
                            index = i;
                            //select this
                            if (InputController.instance.displayInput.main.onUp)
                            {
                                selectedMenuItem(i);
                            }
                        }
                    }
                }
            }

            // Enter selects whichever label is highlighted, whether by hover or by default.
            if (InputController.instance.enter.onDown)
            {
                selectedMenuItem(index);
            }
        }

        if(settingOpen)
        {
            // Reset every frame, and turned back to the selected colour only while the pointer is
            // over the button.
            backButton.GetComponent<TextMesh>().color = unselectedColor;

            //click selection
            if (InputController.instance.displayInput.main.active)
            {
                //using a raycast to make sure these hit the right layer
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero, 0, 1 << 9);
                if (hit.collider != null && hit.transform.tag == "MenuButton")
                {
                    if (backButton.transform == hit.collider.transform)
                    {

                        backButton.GetComponent<TextMesh>().color = selectedColor;

                        if (InputController.instance.displayInput.main.onUp)
                        {
                            onBackButton();
                        }
                    }
                }
            }
        }

        if(controlsOpen)
        {
            // Each release advances one page; after the last page the main menu returns. Both
            // arrays are indexed up to the touch array's length.
            if (InputController.instance.displayInput.main.onUp)
            {
                SoundController.instance.makeClickSound();

                controlScreen++;
                if (controlScreen < controlScreensTouch.Length)
                {
                    if (InputController.instance.input == InputController.InputType.Touch)
                    {
                        controlRenderer.sprite = controlScreensTouch[controlScreen];
                    }
                    else
                    {
                        controlRenderer.sprite = controlScreensMouse[controlScreen];
                    }
                }
                else
                {
                    controlsOpen = false;
                    menuOpen = true;
                    mainMenuObject.gameObject.SetActive(true);
                    controlsObject.gameObject.SetActive(false);
                }
            }
        }

        if(cabinMenuOpen)
        {
            for (int i = 0; i < textCabin.Length; i++)
            {
                if (i == index)
                {
                    textCabin[i].GetComponent<TextMesh>().color = selectedColor;
                }
                else
                {
                    textCabin[i].GetComponent<TextMesh>().color = unselectedColor;
                }
            }

            //click selection
            if (InputController.instance.displayInput.main.active)
            {
                //using a raycast to make sure these hit the right layer
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(InputController.instance.displayInput.point), Vector2.zero, 0, 1 << 9);
                if (hit.collider != null && hit.transform.tag == "MenuButton")
                {
                    for (int i = 0; i < textCabin.Length; i++)
                    {
                        if (textCabin[i].transform == hit.collider.transform)
                        {
                            index = i;
                            //select this
                            if (InputController.instance.displayInput.main.onUp)
                            {
                                selectedCabinItem(i);
                            }
                        }
                    }
                }
            }

            if (InputController.instance.enter.onDown)
            {
                selectedCabinItem(index);
            }
        }
    }



    /// <summary>
    /// Case 2 only plays the click sound.
    /// </summary>
    public void selectedMenuItem(int selected)
    {
        SoundController.instance.makeClickSound();
        switch (selected)
        {
            case 0: //continue play
                closeMenu();
                break;
            case 1: //go to main menu
                closeMenu();
                // closeMenu runs first, so time is running again before the load starts.
                StartCoroutine(loadLevel("MainMenu"));
                break;
            case 2: //go to tutorial
                break;
            case 3: //settings
                openSettings();
                break;
            case 4: //quit game
                closeMenu();

                // Saves with the current fatigue value before quitting.
                DayController.instance.saveGame(DayController.instance.fatigue.value);
                Application.Quit();
                break;
            case 5: //controls
                openTutorial(true);
                break;
        }
    }



    public void closeMenu()
    {
        menuOpen = false;
        mainMenuObject.gameObject.SetActive(false);

        Time.timeScale = 1;

        // Time.timeScale goes back to 1 here, undoing the pause set in openMenu.
        hudController.stopPerformingAction(false);
    }

    public void openMenu()
    {
        hudController.closeInventory();

        menuOpen = true;
        mainMenuObject.gameObject.SetActive(true);
        index = 0;
        // Pauses scaled time and also closes the cabin menu.
        Time.timeScale = 0;
        closeCabinMenu();
    }

    public bool isMenuOpen()
    {
        return menuOpen || settingOpen || controlsOpen || cabinMenuOpen;
    }



    public void openSettings()
    {
        settingOpen = true;
        menuOpen = false;
        mainMenuObject.gameObject.SetActive(false);
        settingMenuObject.gameObject.SetActive(true);
    }

    public void onBackButton()
    {
        SoundController.instance.makeClickSound();

        settingOpen = false;
        mainMenuObject.gameObject.SetActive(true);
        settingMenuObject.gameObject.SetActive(false);
        menuOpen = true;
    }



    public void openTutorial(bool onClick)
    {
        controlsOpen = true;
        menuOpen = false;
        mainMenuObject.gameObject.SetActive(false);
        controlsObject.gameObject.SetActive(true);
        // With onClick, the page counter starts at -1 while page 0 is shown. The same release that
        // picked "controls" is seen again by the controlsOpen block in that frame, which raises
        // the counter to 0 and keeps page 0 on screen.
        controlScreen = onClick ? -1 : 0;

        if (InputController.instance.input == InputController.InputType.Touch)
        {
            controlRenderer.sprite = controlScreensTouch[controlScreen + (onClick ? 1 : 0)];
        }
        else
        {
            controlRenderer.sprite = controlScreensMouse[controlScreen + (onClick ? 1 : 0)];
        }
    }



    public void closeCabinMenu()
    {
        cabinMenuOpen = false;
        cabinMenuObject.gameObject.SetActive(false);

        hudController.stopPerformingAction(false);
    }

    public void openCabinMenu()
    {
        hudController.closeInventory();

        cabinMenuOpen = true;
        cabinMenuObject.gameObject.SetActive(true);
        index = 0;

        // Resets the third cabin label each time the cabin menu opens.
        textCabin[2].GetComponent<TextMesh>().text = "Open Map";
    }

    public void selectedCabinItem(int selected)
    {
        // Cabin choices are ignored while the map is open.
        if (MapMapController.getOpen())
            return;

        SoundController.instance.makeClickSound();
        switch (selected)
        {
            case 0: //close cabin menu
                closeCabinMenu();
                break;
            case 1: //sleep
                closeCabinMenu();
                DayController.instance.goToBedEarly();
                break;
            case 2: //open map
                // Saves before opening the map.
                DayController.instance.saveGame(DayController.instance.fatigue.value);
                MapMapController.openMap();
                break;
            case 3:
                // Saves, then closes the cabin menu.
                DayController.instance.saveGame(DayController.instance.fatigue.value);

                closeCabinMenu();
                break;
        }
    }

    /// <summary>
    /// Saves, starts the asynchronous scene load, and waits for it to finish.
    /// </summary>
    IEnumerator loadLevel(string levelName)
    {
        DayController.instance.saveGame(DayController.instance.fatigue.value);

        AsyncOperation async = Application.LoadLevelAsync(levelName);

        // wait until the level finished loading
        yield return async;

        Debug.Log("Loading complete");
    }
}
