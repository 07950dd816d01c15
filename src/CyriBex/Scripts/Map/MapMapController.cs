/*
 * Runs the camp-travel map overlay through a static instance set in Start, so the static openMap
 * and getOpen calls only work after Start. openMap picks the current camp, marks it with the
 * compass sprite and shows its panel. UI buttons call onOpenCamp to preview a camp, tryToGoToCamp
 * to travel and confirmTravel to answer the warning dialog. The loadLevel coroutine then waits on
 * that answer, charges fatigue and hunger for the trek (eating food through the HUD when needed),
 * animates a dotted line and loads the scene. waitingForResponse and confirmed are shared by these
 * three methods.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MapMapController : MonoBehaviour {

    public Transform menus;

    /// <summary>
    /// Index of the player's camp; -1 means none of the known camp scenes, as when opened from the
    /// main menu.
    /// </summary>
    private int currentCamp = 0;

    private static MapMapController instance;
    public Image[] campDots;

    public Sprite dotSprite, compassSprite;

    private bool open = false;

    /// <summary>
    /// options and goToCamp are indexed by camp and looped together up to options.Length, so
    /// goToCamp must be at least as long.
    /// </summary>
    public Transform[] options;
    public Transform[] goToCamp;

    /// <summary>
    /// One entry per leg between neighbouring camps, indexed by the lower camp number; trekFatigue
    /// and trekEnergy use the same index.
    /// </summary>
    public CreateDottedLine[] dottedLines;

    public Transform warningDialog;

    private bool waitingForResponse = false;
    private bool confirmed = false;

    public float[] trekFatigue;
    public float[] trekEnergy;

    /// <summary>
    /// loadMap false makes a confirmed choice just close the map without loading a scene; canTravel
    /// false limits the player to the current camp.
    /// </summary>
    private bool loadMap = true, canTravel = true;

    /// <summary>
    /// The go button appears only for camps whose index is at most this value.
    /// </summary>
    public int campCompleted = 1;


    // Use this for initialization
    void Start () {
        instance = this;
        // closeMenu reads instance, so instance must be assigned before this call.
        closeMenu();
    }

    public static bool getOpen()
    {
       if (instance == null)
            return false;
       
        return instance.open;
    }

    public static void openMap()
    {
        openMap(-2, true, true);
    }
	
	// Update is called once per frame
	void Update () {
        // Keeps the map centred on the main camera each frame while keeping its own z.
        if (Camera.main != null)
        {
            Vector3 position = Camera.main.transform.position;
            position.z = transform.position.z;
            transform.position = position; 
        }
	}

    public static void openMap(int camp, bool loadMap, bool canTravel)
    {
        if (instance != null)
        {
            instance.open = true;

            instance.loadMap = loadMap;
            instance.canTravel = canTravel;

            // -2 means work out the camp from the loaded scene: Woodland is 0, WoodlandLake is 1,
            // and any other scene is -1.
            if (camp == -2)
            {
                instance.currentCamp = -1;

                if (Application.loadedLevelName.Equals("Woodland"))
                    instance.currentCamp = 0;

                if (Application.loadedLevelName.Equals("WoodlandLake"))
                    instance.currentCamp = 1;
            }
            else
                instance.currentCamp = camp;

            for (int i = 0; i < instance.campDots.Length; i ++)
            {
                instance.campDots[i].sprite = i == instance.currentCamp ? instance.compassSprite : instance.dotSprite;
            }

            instance.menus.gameObject.SetActive(true);
            // With no current camp, camp 0's panel is shown first.
            instance.onOpenCamp(instance.currentCamp == -1 ? 0 : instance.currentCamp);

            instance.warningDialog.gameObject.SetActive(false);
        }
    }

    public void closeMenu()
    {
        open = false;

        for (int i = 0; i < options.Length; i ++)
        {
            options[i].gameObject.SetActive(false);
            goToCamp[i].gameObject.SetActive(false);
        }

        menus.gameObject.SetActive(false);

        instance.warningDialog.gameObject.SetActive(false);
    }

    public void onOpenCamp(int camp)
    {
        if (waitingForResponse)
            return;

        for (int i = 0; i < options.Length; i ++)
        {
            options[i].gameObject.SetActive(i == camp);
            goToCamp[i].gameObject.SetActive(false);
            // The go button shows for the selected camp only if campCompleted reaches it and the
            // camp is the current one, or an adjacent one when canTravel is set. For example, with
            // currentCamp -1 and canTravel true, camp 0 is one step away, so its button shows.
            if (i == camp && campCompleted >= i)
                goToCamp[i].gameObject.SetActive((Mathf.Abs(camp - currentCamp) == 0) || (canTravel && Mathf.Abs(camp - currentCamp) == 1));
        }
    }

    public void tryToGoToCamp(int camp)
    {
        if (waitingForResponse)
            return;

        // Camps above 0 need the map pack; without it only the purchase prompt appears.
        if(camp > 0 && !IAPController.instance.hasMapPack())
        {
            IAPController.instance.promptForMapPack();
            return;
        }

        Debug.Log("Try To Go To: " + camp + "," + currentCamp);

        switch (camp)
        {
            case 0:
                if ((Mathf.Abs(camp - currentCamp) == 0) || (canTravel && Mathf.Abs(camp - currentCamp) == 1))
                {
                    // Moving to an adjacent camp from a real camp raises the warning and makes
                    // loadLevel wait for confirmTravel. Staying put, or starting from -1, is
                    // confirmed at once.
                    if (canTravel && Mathf.Abs(camp - currentCamp) == 1 && currentCamp != -1)
                    {
                        warningDialog.gameObject.SetActive(true);
                        waitingForResponse = true;
                        confirmed = false;
                    }
                    else
                    {
                        waitingForResponse = false;
                        confirmed = true;
                    }

                    StartCoroutine(loadLevel("Woodland", currentCamp, camp));
                }

                break;
            case 1:
                if ((Mathf.Abs(camp - currentCamp) == 0) || (canTravel && Mathf.Abs(camp - currentCamp) == 1))
                {
                    if (canTravel && Mathf.Abs(camp - currentCamp) == 1 && currentCamp != -1)
                    {
                        warningDialog.gameObject.SetActive(true);
                        waitingForResponse = true;
                        confirmed = false;
                    }
                    else
                    {
                        waitingForResponse = false;
                        confirmed = true;
                    }

                    StartCoroutine(loadLevel("WoodlandLake", currentCamp, camp));
                }

                break;
            case 2:
                break;
            case 3:
                break;
        }
    }

    /// <summary>
    /// Called from the warning dialog; it releases the wait in loadLevel, and false makes loadLevel
    /// reopen the map.
    /// </summary>
    public void confirmTravel(bool confirm)
    {
        confirmed = confirm;
        waitingForResponse = false;
        warningDialog.gameObject.SetActive(false);
    }

    IEnumerator loadLevel(string levelName, int from, int to)
    {
        // Hides every panel and go button so nothing can be clicked while the coroutine waits or
        // travels.
        for(int i = 0; i < options.Length; i ++)
        {
            options[i].gameObject.SetActive(false);
            goToCamp[i].gameObject.SetActive(false);
        }

        while (waitingForResponse)
            yield return null;

        if (confirmed)
        {
            if (loadMap)
            {
                // Already in the target scene means nothing to load, and the map just closes.
                if (!Application.loadedLevelName.Equals(levelName))
                {
                    // The trek is charged only when moving between two different real camps.
                    if (from != to && from != -1)
                    {
                        Debug.Log(from + "," + to);

                        bool forward = to > from;
                        // lower picks the leg: going from 1 to 0 gives lower 0 and forward false.
                        int lower = to > from ? from : to;

                        float fatigue = DayController.instance.fatigue.value;
                        float energy = DayController.instance.hunger.value;

                        float trekF = trekFatigue[lower];
                        float trekE = trekEnergy[lower];

                        fatigue -= trekF;
                        energy -= trekE;

                        // While fatigue is at or below 19% of its maximum, energy above the 20%
                        // mark is moved into fatigue, topping it up to 20%; food is eaten when
                        // there is no surplus. With both maximums at 100, fatigue 10 and energy 50
                        // leave a surplus of 30, of which 10 is needed, ending at energy 40 and
                        // fatigue 20.
                        while (fatigue <= DayController.instance.fatigue.maxValue * 0.19f &&
                              (HUDController.instance.hasFood() || energy > DayController.instance.hunger.maxValue * 0.2f))
                        {
                            if (energy > DayController.instance.fatigue.maxValue * 0.2f)
                            {
                                float totalExternalEnergy = energy - (DayController.instance.fatigue.maxValue * 0.2f);
                                if (totalExternalEnergy < (DayController.instance.fatigue.maxValue * 0.2f) - fatigue)
                                {
                                    fatigue += totalExternalEnergy;
                                    energy -= totalExternalEnergy;
                                }
                                else
                                {
                                    energy -= (DayController.instance.fatigue.maxValue * 0.2f) - fatigue;
                                    fatigue = (DayController.instance.fatigue.maxValue * 0.2f);
                                }
                            }
                            else
                            {
                                energy += HUDController.instance.consumeFoodItem();
                            }
                        }


                        // Eats more food until energy reaches 20% of the hunger maximum or the
                        // food runs out.
                        while(energy < DayController.instance.hunger.maxValue * 0.2f &&
                              HUDController.instance.hasFood())
                        {
                            energy += HUDController.instance.consumeFoodItem();
                        }

                        float amountOfWay = 1.0f;
                        // With both values above 19%, the new values are stored and saved.
                        // Otherwise they are not written back: the shortfall divided by the total
                        // trek cost goes to the dotted line, and saveGame gets -10. For example,
                        // maximums of 100, energy 15, fatigue 17, trekE 10 and trekF 20 give 6/30
                        // = 0.2.
                        if (energy > DayController.instance.hunger.maxValue * 0.19f && fatigue > DayController.instance.fatigue.maxValue * 0.19f)
                        {
                            DayController.instance.hunger.value = energy;
                            DayController.instance.fatigue.value = fatigue;
                            DayController.instance.saveGame(fatigue);
                        }
                        else
                        {
                            float amount = (DayController.instance.hunger.maxValue * 0.19f - energy) +
                                           (DayController.instance.fatigue.maxValue * 0.19f - fatigue);

                            amountOfWay = amount / (trekE + trekF);

                            DayController.instance.saveGame(-10);
                        }

                        dottedLines[lower].startDottedLines(forward, amountOfWay);
                        // Waits for the dotted-line animation to finish, then pauses one more
                        // second before loading.
                        while (dottedLines[lower].traveling)
                        {
                            yield return null;
                        }

                        yield return new WaitForSeconds(1f);
                    }

                    Debug.Log("Starting Load");
                    AsyncOperation async = Application.LoadLevelAsync(levelName);

                    // Yielding the AsyncOperation resumes this coroutine once the scene load
                    // completes.
                    yield return async;

                    Debug.Log("Loading complete");
                }
            }

            closeMenu();
        }
        else
        {
            // Reopening with default arguments works out the camp from the scene name again and
            // sets loadMap and canTravel back to true.
            openMap();
        }
    }
}
