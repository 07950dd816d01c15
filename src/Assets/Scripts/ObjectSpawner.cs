using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class ObjectSpawner : MonoBehaviour
{
    /// <summary>
    /// Picked at random for each flower in a patch; a saved Flower stores a 1-based index into this
    /// array.
    /// </summary>
    public Transform[] flowers;
    public Transform[] rocks;
    public Transform player;
    public HUDController hudController;
    public DayController dayController;
    /// <summary>
    /// Cell size in world units, and also the divisor that turns world coordinates into cell
    /// indices in Update, hasSpawned and spawnTreeRoutine.
    /// </summary>
    public int width = 40;
    public int height = 40;
    public int batchNumber = 50; //How many objects will be spawned in each coroutine
    public int batchNumberContinue = 500; //How many objects will be spawned in each coroutine if we are continuing
    /// <summary>
    /// Order matters: spawnObjects maps TreeA to TreeD onto indices 0 to 3, and amountOfTrees[j] is
    /// the per-cell count for treePrefab[j], so it needs at least as many entries.
    /// </summary>
    public Transform[] treePrefab;
    public float[] amountOfTrees;
    public Transform berryBushPrefab;
    /// <summary>
    /// Like the other amountOf values passed to spawnTransforms: 1 or more is a per-cell count,
    /// below 1 is the chance of a single object in the cell.
    /// </summary>
    public float amountOfBerryBush;
    public Transform bunnyHolePrefab;
    public float amountOfBunnyHole;
    public Transform grassClumpPrefab;
    public float amountOfGrassClump;
    public Transform fallenTreePrefab;
    public float amountOfFallenTree;
    public Transform butterflyPrefab;
    public float amountOfButterfly;
    public Transform bigRockPrefab;
    public float amountOfRock;
    public Transform foxPrefab;
    public float amountOfFox;
    public Transform squirrelPrefab;
    public float amountOfSquirrel;
    public Transform fireWeedPrefab;
    public float amountOfFireWeed;
    public Transform trapPrefab;
    public Transform snarePrefab;
    public Transform flintRockPrefab;
    /// <summary>
    /// Not a count: the chance, compared against Random.value, of one flint rock in each flower
    /// patch.
    /// </summary>
    public float amountOfFlintRock;
    /// <summary>
    /// Indexed by (int)season, so it needs an entry for every season value that changeSeason
    /// receives.
    /// </summary>
    public Color[] seasonColors;


    /// <summary>
    /// Patch attempts per cell; an attempt is skipped when getPoint finds no free point.
    /// </summary>
    public int totalPatchs = 50;
    public float patchSize = 1f;
    /// <summary>
    /// The range is rounded and passed to the int Random.Range, whose max is exclusive, so (5, 10)
    /// gives 5 to 9 flowers and the rock range (1, 3) gives 1 or 2 rocks.
    /// </summary>
    public Vector2 patchFlowerRange = new Vector2(5f, 10f);
    public Vector2 patchRockRange = new Vector2(1f, 3f);

    /// <summary>
    /// Cell indices, not world positions, of cells whose generation has begun or that were restored
    /// from a save.
    /// </summary>
    public List<Vector2> grid = new List<Vector2>();
    /// <summary>
    /// World-space centers of queued cells; the head is the cell being generated and stays here
    /// until it is finished.
    /// </summary>
    public List<Vector2> todoGrid = new List<Vector2>();
    public bool loading = true;

    void Start()
    {
        Debug.Log("Spawning Objects");
        // A Load preference of 0 means a new game, so only the origin cell is generated here and
        // Update adds its neighbours.
        if(PlayerPrefs.GetInt("Load") == 0){
            spawnTrees(0, 0);
        }else{
            // Null when no save file exists, which falls through to fresh generation at the final
            // else.
            SaveContainer loadContainer = loadSaveContainer();
            if (loadContainer != null)
            {
                Debug.Log(loadContainer.hunger);
                dayController.hunger.value = loadContainer.hunger;
                dayController.fatigue.value = loadContainer.fatigue;
                // A negative saved fatigue returns before the day, camp or inventory are restored
                // and before any cell is queued; grid is then empty, so Update queues the eight
                // neighbours next frame.
                if (loadContainer.fatigue < 0f)
                {
                    Debug.Log("You are dead!");
                    return;
                }
                else
                {
                    dayController.passedJourney = true;
                    Debug.Log("Say you passed the journey!");
                }
                dayController.dayNumber = loadContainer.dayNumber;
                // The save keeps only a winter flag, so any season other than Winter reloads as
                // Summer.
                dayController.season = loadContainer.winter?SeasonObject.Season.Winter: SeasonObject.Season.Summer;
                // Needs a scene object named FirePit with a FireController; GameObject.Find yields
                // null otherwise and the chained call throws.
                FireController firePit = GameObject.Find("FirePit").transform.GetComponent<FireController>();
                // Camp data is keyed by the current level name; null means this level has no saved
                // camp and it is generated fresh.
                SaveCamp loadCamp = loadContainer.getCampId(Application.loadedLevelName);
                if(loadCamp != null)
                {
                    firePit.totalLogs = loadCamp.fire;
                    firePit.onFire = loadCamp.onFire;
                    firePit.onEmbers = loadCamp.onEmbers;
                    for(int i=0;i< loadCamp.droppedItems.Count; i++)
                    {
                        hudController.createDroppedItem(new InventoryItem((InventoryItem.Item)loadCamp.droppedItems[i].itemId, loadCamp.droppedItems[i].total), loadCamp.droppedItems[i].getPosition());
                    }
                    for (int i = 0; i < loadCamp.gridItems.Count; i++)
                    {
                        // Saved cells are added as-is, so they must be cell indices like those
                        // spawnTreeRoutine stores; this keeps Update from generating over the
                        // restored objects.
                        grid.Add(new Vector2(loadCamp.gridItems[i].x, loadCamp.gridItems[i].y));
                    }
                    StartCoroutine(spawnObjects(loadCamp.objects));
                }
                else
                {
                    spawnTrees(0, 0);
                }
                // Inventory slots are copied by position, so hudController.items must have at
                // least as many slots as the save lists.
                for (int i = 0; i < loadContainer.inventoryItems.Count; i++)
                {
                    hudController.items[i] = new InventoryItem((InventoryItem.Item)loadContainer.inventoryItems[i].itemId, loadContainer.inventoryItems[i].total);
                }
            }
            else {
                spawnTrees(0, 0);
            }
        }
        
    }
    public void changeSeason(SeasonObject.Season season)
    {
        dayController.season = season;
        Camera.main.backgroundColor = seasonColors[(int)season];
        SeasonObject[] seasonObjects = FindObjectsOfType<SeasonObject>();
        for( int i=0;i < seasonObjects.Length; i++)
        {
            seasonObjects[i].setSeasonSprite(season);
        }
    }
    //Flips between summer and winter
    public void flipSeason()
    {
        SeasonObject.Season newseason;
        // Any season other than Summer, not only Winter, flips to Summer.
        if(dayController.season == SeasonObject.Season.Summer)
        {
            newseason = SeasonObject.Season.Winter;
        }
        else
        {
            newseason = SeasonObject.Season.Summer;
        }
        changeSeason(newseason);
    }

    //Loads an xml file with the save, can be implemented into buttons easily
    public static SaveContainer loadSaveContainer()
    {
        bool exists = false;
        Debug.Log(Application.persistentDataPath+SaveContainer.CONTINUE_GAME_FILE);
        // The path is built by plain concatenation, with no separator added here.
        exists = File.Exists(Application.persistentDataPath + SaveContainer.CONTINUE_GAME_FILE);
        if (!exists)
        {
            return null;
        }
        XmlSerializer serializer = new XmlSerializer(typeof(SaveContainer));
        using (FileStream stream = new FileStream(Application.persistentDataPath + SaveContainer.CONTINUE_GAME_FILE, FileMode.Open))
        {
            // Malformed XML makes Deserialize throw; the as cast yields null if the result is not
            // a SaveContainer.
            return serializer.Deserialize(stream) as SaveContainer;
        }
    }
    void Update()
    {
        // Rounding makes cell i span i*width plus or minus width/2: with width 40, x = 61 gives
        // 1.525, which rounds to 2, the cell centered on 80 that covers 60 to 100.
        int middleX = Mathf.RoundToInt((player.transform.position.x) / width);
        int middleY = Mathf.RoundToInt((player.transform.position.y) / height);

        if (!hasSpawned((middleX + 1),(middleY))){
            spawnTrees(width * (middleX + 1), height * (middleY));
        }
        if (!hasSpawned((middleX + 1), (middleY + 1)))
        {
            spawnTrees(width * (middleX + 1), height * (middleY + 1));
        }
        if (!hasSpawned((middleX + 1), (middleY - 1)))
        {
            spawnTrees(width * (middleX + 1), height * (middleY - 1));
        }
        if (!hasSpawned((middleX), (middleY + 1)))
        {
            spawnTrees(width * (middleX), height * (middleY + 1));
        }
        if (!hasSpawned((middleX), (middleY - 1)))
        {
            spawnTrees(width * (middleX), height * (middleY - 1));
        }
        if (!hasSpawned((middleX - 1), (middleY)))
        {
            spawnTrees(width * (middleX - 1), height * (middleY ));
        }
        if (!hasSpawned((middleX - 1), (middleY + 1)))
        {
            spawnTrees(width * (middleX - 1), height * (middleY + 1));
        }
        if (!hasSpawned((middleX - 1), (middleY - 1)))
        {
            spawnTrees(width * (middleX - 1), height * (middleY - 1));
        }
    }
    public bool hasSpawned(int x, int y)
    {
        for(int i=0; i < grid.Count; i++)
        {
            if(Vector2.Distance(new Vector2(x,y),grid[i]) < 0.2)
            {
                return true;
            }
        }
        for (int i = 0; i < todoGrid.Count; i++)
        {
            Vector2 newGridVector = new Vector2(Mathf.RoundToInt(todoGrid[i].x / width), Mathf.RoundToInt(todoGrid[i].y / height));
            if (Vector2.Distance(new Vector2(x, y), newGridVector) < 0.2)
            {
                return true;
            }
        }
        return false;
    }
    //Creates a trees on the given cords
    public void spawnTrees(float midX, float midY)
    {
        todoGrid.Add(new Vector2(midX,midY));
        if(todoGrid.Count == 1)
        {
            StartCoroutine(spawnTreeRoutine());
        }
    }
    IEnumerator spawnTreeRoutine()
    {
        do {
            // Each cell starts on a later frame than the one that queued it.
            yield return null;
            float midX = todoGrid[0].x;
            float midY = todoGrid[0].y;
            // The cell is recorded before any object exists, so hasSpawned reports it as done from
            // here on.
            grid.Add(new Vector2(Mathf.RoundToInt((midX) / width), Mathf.RoundToInt((midY) / height)));
            // Left and bottom edges of the cell: midX 80 with width 40 gives 60. width / 2 is
            // integer division, so a width of 41 would give 20.
            float startX = (midX - width / 2);
            float startY = (midY - height / 2);
            loading = true;
            // A rough cost counter: once it passes batchNumber the routine waits a frame and
            // resets, so with 50 it yields after the 51st unit.
            float total = 0;
            for(int j =0; j < treePrefab.Length; j++)
            {
                // Float bound: an amount of 2.5 still spawns 3 trees (i = 0, 1, 2).
                for (int i = 0; i < amountOfTrees[j]; i++)
                {
                    spawnTransforms(1f, treePrefab[j], startX, startY);
                    total++;
                    if (total > batchNumber)
                    {
                        total = 0;
                        yield return null;
                    }
                }
            }
            // Each single spawnTransforms call places its whole count within one frame; the budget
            // is checked only afterwards.
            spawnTransforms(amountOfBerryBush, berryBushPrefab, startX, startY);
            total += amountOfBerryBush;
            if (total > batchNumber)
            {
                total = 0;
                yield return null;
            }
            for (int i = 0; i < amountOfGrassClump; i++)
            {
                spawnTransforms(1f, grassClumpPrefab, startX, startY);
                // Each grass clump counts as 4 units toward the frame budget.
                total += 4;
                if (total > batchNumber)
                {
                    total = 0;
                    yield return null;
                }
            }
            spawnTransforms(amountOfFallenTree, fallenTreePrefab, startX, startY);
            total += amountOfFallenTree;
            if (total > batchNumber)
            {
                total = 0;
                yield return null;
            }
            spawnTransforms(amountOfButterfly, butterflyPrefab, startX, startY);
            total += amountOfButterfly;
            if (total > batchNumber)
            {
                total = 0;
                yield return null;
            }
            spawnTransforms(amountOfRock, bigRockPrefab, startX, startY);
            total += amountOfRock;

            if (total > batchNumber)
            {
                total = 0;
                yield return null;
            }
            spawnTransforms(amountOfSquirrel, squirrelPrefab, startX, startY);
            total += amountOfSquirrel;
            if (total > batchNumber)
            {
                total = 0;
                yield return null;
            }
            spawnTransforms(amountOfFox, foxPrefab, startX, startY);
            total += amountOfFox;
            if (total > batchNumber)
            {
                total = 0;
                yield return null;
            }
            spawnTransforms(amountOfBunnyHole, bunnyHolePrefab, startX, startY);
            total += amountOfBunnyHole;
            if (total > batchNumber)
            {
                total = 0;
                yield return null;
            }
            spawnTransforms(amountOfFireWeed, fireWeedPrefab, startX, startY);
            total += amountOfFireWeed;
            if (total > batchNumber)
            {
                total = 0;
                yield return null;
            }
            for (int i = 0; i < totalPatchs; i++)
            {

                // The patch center comes from getPoint, but the flowers and rocks scattered around
                // it are not checked against no-spawn areas.
                Vector2 position = getPoint(startX, startY);
                if (position != Vector2.zero)
                {
                    int totalFlowers = Random.Range(Mathf.RoundToInt(patchFlowerRange.x), Mathf.RoundToInt(patchFlowerRange.y));
                    int totalRocks = Random.Range(Mathf.RoundToInt(patchRockRange.x), Mathf.RoundToInt(patchRockRange.y));
                    for (int j = 0; j < totalFlowers; j++)
                    {
                        //Flowers
                        Vector2 offset = Random.insideUnitCircle;
                        // The offset lies inside a circle of radius patchSize around the patch
                        // point.
                        float xOffset = offset.x * patchSize;
                        float yOffset = offset.y * patchSize;
                        Transform newFlower = Instantiate(flowers[Random.Range(0, flowers.Length)], new Vector3(position.x + xOffset, position.y + yOffset, 0), Quaternion.identity) as Transform;
                        newFlower.parent = this.transform;
                        // Depth from height: lower objects draw on top. y = 2.34 gives -23, and y
                        // = -1 gives 10.
                        newFlower.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newFlower.position.y * -10);
                        total++;
                        if (total > batchNumber)
                        {
                            total = 0;
                            yield return null;
                        }
                    }


                    for (int j = 0; j < totalRocks; j++)
                    {
                        //Rocks
                        Vector2 offset = Random.insideUnitCircle;
                        float xOffset = offset.x * patchSize;
                        float yOffset = offset.y * patchSize;
                        Transform newRock = Instantiate(rocks[Random.Range(0, rocks.Length)], new Vector3(position.x + xOffset, position.y + yOffset, 0), Quaternion.identity) as Transform;
                        newRock.parent = this.transform;
                        newRock.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newRock.position.y * -10);
                        total++;
                        if (total > batchNumber)
                        {
                            total = 0;
                            yield return null;
                        }
                    }

                    // At most one flint rock per patch.
                    if(Random.value < amountOfFlintRock)
                    {
                        Vector2 offset = Random.insideUnitCircle;
                        float xOffset = offset.x * patchSize;
                        float yOffset = offset.y * patchSize;
                        Transform newRock = Instantiate(flintRockPrefab, new Vector3(position.x + xOffset, position.y + yOffset, 0), Quaternion.identity) as Transform;
                        newRock.parent = this.transform;
                        newRock.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newRock.position.y * -10);
                        total++;
                        if (total > batchNumber)
                        {
                            total = 0;
                            yield return null;
                        }
                    }

                }
            }
            yield return null;
            // The head is removed only after its cell is fully built, which keeps spawnTrees from
            // starting a second routine mid-cell; cells queued meanwhile are handled by the next
            // loop pass.
            todoGrid.RemoveAt(0);
        } while (todoGrid.Count>0);
        // The season is applied once, after the whole queue drains, and only then does loading
        // clear.
        changeSeason(dayController.season);
        loading = false;

    }

    //Gets point on the grid
    public Vector2 getPoint(float startX, float startY)
    {
        // Picks a uniform random point in the cell rectangle starting at startX and startY.
        float x = startX + width * Random.value;
        float y = startY + height * Random.value;
        int attemps = 0;
        while (isInNoSpawn(new Vector2(x, y)) && attemps<5)
        {
            attemps++;
            x = startX + width * Random.value;
            y = startY + height * Random.value;

        }
        // Vector2.zero is the failure value. It comes back once five rerolls have been made,
        // whatever the last reroll hit, and callers skip any zero result.
        if (attemps >= 5)
        {
            return Vector2.zero;

        }
        else
        {
            return new Vector2(x, y);
        }
    }
    public void updateSorting(Transform obj)
    {
        // Colors the object's own sprite, or, if it has none, every direct child sprite using the
        // parent's height; deeper descendants are left alone.
        if (obj.GetComponent<SpriteRenderer>() == null)  {
            for(int i=0;i< obj.childCount; i++)
            {
                if(obj.GetChild(i).GetComponent<SpriteRenderer>()!= null)
                {
                    obj.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(obj.position.y * -10);
                }
            }
        }
        else
        {
            obj.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(obj.position.y * -10);
        }
    }
    //Spawn objects from coordinates
    public void spawnTransforms(float times, Transform prefab, float startX, float startY)
    {
        
        // Counts of 1 or more loop on a float bound, so 2.5 gives 3 attempts. Below 1, one object
        // appears with probability times, so 0 or a negative value spawns nothing. Any attempt is
        // dropped when getPoint fails.
        if (times >= 1)
        {
            for (int i = 0; i < times; i++)
            {
                Vector2 point = getPoint(startX, startY);
                if (point != Vector2.zero)
                {
                    Transform newObject = Instantiate(prefab, new Vector3(point.x, point.y, 0), Quaternion.identity) as Transform;
                    newObject.parent = this.transform;
                    updateSorting(newObject);
                }
            }

        }
        else
        {
            if (Random.value < times)
            {
                Vector2 point = getPoint(startX, startY);
                if (point != Vector2.zero)
                {
                    Transform newObject = Instantiate(prefab, new Vector3(point.x, point.y, 0), Quaternion.identity) as Transform;
                    newObject.parent = this.transform;
                    updateSorting(newObject);
                }
            }

        }
    }
    //Checks to see if we are in no spawn
    public bool isInNoSpawn(Vector2 point)
    {
        // Every NoSpawnController in the scene is searched for on each call, and that means on
        // each point getPoint tests.
        NoSpawnController[] spawns = FindObjectsOfType<NoSpawnController>();
        // A zero-length ray gathers every 2D collider overlapping the point; the same hits are
        // handed to each controller, and the first that claims the point ends the search.
        RaycastHit2D[] hits = Physics2D.RaycastAll(point, Vector2.zero);
        for (int i = 0; i < spawns.Length; i++)
        {
            if(spawns[i].GetComponent<NoSpawnController>().isInNoSpawn(point, hits))
            {
                return true;
            }
        }
        return false;
    }
    IEnumerator spawnObjects(List<SaveObject> objects)
    {
        loading = true;
        int spawning = 0;
        while (spawning < objects.Count)
        {
            SaveObject obj = objects[spawning];
            Transform newObject = null;
            switch ((SaveObject.Object)obj.objectId)
            {
                case SaveObject.Object.TreeA:
                    newObject = Instantiate(treePrefab[0], obj.getPosition(), Quaternion.identity) as Transform;
                    // A saved attribute of false turns the tree into a stump.
                    if (!obj.getAttribute1Bool(true))
                    {
                        newObject.transform.GetComponent<TreeController>().changeToStump(false);
                    }
                    break;
                case SaveObject.Object.TreeB:
                    newObject = Instantiate(treePrefab[1], obj.getPosition(), Quaternion.identity) as Transform;
                    if (!obj.getAttribute1Bool(true))
                    {
                        newObject.transform.GetComponent<TreeController>().changeToStump(false);
                    }
                    break;
                case SaveObject.Object.TreeC:
                    newObject = Instantiate(treePrefab[2], obj.getPosition(), Quaternion.identity) as Transform;
                    if (!obj.getAttribute1Bool(true))
                    {
                        newObject.transform.GetComponent<TreeController>().changeToStump(false);
                    }
                    break;
                case SaveObject.Object.TreeD:
                    newObject = Instantiate(treePrefab[3], obj.getPosition(), Quaternion.identity) as Transform;
                    if (!obj.getAttribute1Bool(true))
                    {
                        newObject.transform.GetComponent<TreeController>().changeToStump(false);
                    }
                    break;
                case SaveObject.Object.BerryBush:
                    newObject = Instantiate(berryBushPrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    if (!obj.getAttribute1Bool(true))
                    {
                        newObject.transform.GetComponent<BerryController>().takeBerries();
                    }
                    break;
                case SaveObject.Object.BunnyHole:
                    newObject = Instantiate(bunnyHolePrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    // The same saved number sets both the limit and the current count, so a
                    // restored hole starts full at that count.
                    newObject.transform.GetComponent<BunnyHoleController>().maxBunnies = obj.getAttribute1Int(0);
                    newObject.transform.GetComponent<BunnyHoleController>().totalBunniesInHole = obj.getAttribute1Int(0);
                    newObject.transform.GetComponent<BunnyHoleController>().newHole = false;
                    
                    break;
                case SaveObject.Object.GrassClump:
                    newObject = Instantiate(grassClumpPrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    break;
                case SaveObject.Object.FallenTree:
                    newObject = Instantiate(fallenTreePrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    break;
                case SaveObject.Object.Butterfly:
                    newObject = Instantiate(butterflyPrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    newObject.transform.GetComponent<ButterflyController>().type = obj.getAttribute1Int(0);
                    break;
                case SaveObject.Object.BigRock:
                    newObject = Instantiate(bigRockPrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    break;
                case SaveObject.Object.Fox:
                    newObject = Instantiate(foxPrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    break;
                case SaveObject.Object.Squirrel:
                    newObject = Instantiate(squirrelPrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    break;
                case SaveObject.Object.Flower:
                    // Saved flower and rock variants are 1-based, hence the minus one.
                    newObject = Instantiate(flowers[obj.getAttribute1Int(1) - 1], obj.getPosition(), Quaternion.identity) as Transform;
                    break;
                case SaveObject.Object.Rock:
                    newObject = Instantiate(rocks[obj.getAttribute1Int(1) - 1], obj.getPosition(), Quaternion.identity) as Transform;
                    break;
                case SaveObject.Object.Trap:
                    newObject = Instantiate(trapPrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    newObject.GetComponent<TrapController>().setState(obj.getAttribute1Int(0));
                    break;
                case SaveObject.Object.Fireweed:
                    newObject = Instantiate(fireWeedPrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    newObject.GetComponent<FireweedController>().setState(obj.getAttribute1Int(0));
                    break;
                case SaveObject.Object.Snare:
                    newObject = Instantiate(snarePrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    newObject.GetComponent<SnareController>().setState(obj.getAttribute1Int(0));
                    break;
                case SaveObject.Object.FlintRock:
                    newObject = Instantiate(flintRockPrefab, obj.getPosition(), Quaternion.identity) as Transform;
                    break;
            }
            // An object id with no case above leaves newObject null, and this line then throws.
            newObject.parent = this.transform;
            // Same depth rule as updateSorting: the object's own sprite, or else its direct
            // children, at -10 times y.
            if (newObject.GetComponent<SpriteRenderer>() == null)
            {
                for (int i = 0; i < newObject.childCount; i++)
                {
                    if (newObject.GetChild(i).GetComponent<SpriteRenderer>() != null)
                    {
                        newObject.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newObject.position.y * -10);
                    }
                }
            }
            else
            {
                newObject.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(newObject.position.y * -10);
            }
            // Yields after every batchNumberContinue-th object: with 500, after indices 499, 999
            // and so on.
            if (spawning % batchNumberContinue == (batchNumberContinue-1))
            {
                yield return null;
            }
            spawning++;
        }
        loading = false;
        // Reapplies the loaded season so restored objects show the right sprites.
        changeSeason(dayController.season);
    }
}
