/*
 * Runs a walking cutscene in which trees appear near this object's position, grow and slide down
 * and outward to suggest perspective, and are destroyed once they have moved far enough down.
 * spawnTrees first pre-simulates a batch of trees with head-start times so the scene opens already
 * populated, then spawns trees at random intervals. startMountains raises the mountain and slides
 * the clouds, and near the end of that animation it spawns the cabin. When the cabin passes
 * cabinGoTo it clears animationActive, the flag every loop here checks; that freezes all trees and
 * ends spawning, then the player's animation stops, the screen fades and the Woodland scene loads.
 */
using UnityEngine;
using System.Collections;

public class CutSceneTreeSpawner : MonoBehaviour {
	public Vector2 xTreePos = new Vector2(-10f, 10f);
    public Transform treePrefab;
    public Sprite[] treeSprites;
    public float fullSize = 6f;
    public float growAmount = 1f;
    public float length = 2f;
    public float walkSpeed = 2f;
    public float perspectiveSpeed = 0.5f;
    public float startSize = 0.3f;
    public float bufferSeconds;
    public Vector2 spawnRate=new Vector2(0.1f,0.3f);
    public float perspectiveScale=2;
    public float verticalScale = 6;
    public float speedOffset=0.3f;
    public bool scaleOffset = true;
    public float bufferInterval = 0.1f;
    public float animationLength = 10f;
    public Transform mountain;
    public Transform clouds;
    public Vector2 mountainHeight=new Vector2(0,0);
    public Vector2 cloudX=new Vector2(-6,6);
    public Vector2 noSpawn = new Vector2(-0.05f,0.05f);
    public Transform cabinPrefab;
    public bool animationActive=true;
    public float cabinAnimationLength = 3f;
    public float cabinGoTo;
    public Transform player;
    public float fadeLengthOut = 5f;
    public SpriteRenderer blackFade;


	// Use this for initialization
	void Start () {
        StartCoroutine(spawnTrees());
	}
    /// <summary>
    /// Pre-fill phase: each tree gets a shrinking head start, e.g. bufferSeconds 3 with spawnRate
    /// 0.1 to 0.3 gives trees starting at 3, then about 2.8, 2.6 and so on down to zero. The loop
    /// yields a frame only after the buffer has dropped by more than bufferInterval, which spreads
    /// the spawning over several frames.
    /// </summary>
    IEnumerator spawnTrees() {
        float totalBuffer = bufferSeconds;
        float startBuffer = totalBuffer;
        while (totalBuffer > 0) {
			StartCoroutine (spawnTree (totalBuffer));
            totalBuffer -= Random.Range(spawnRate.x,spawnRate.y);
            if(startBuffer-totalBuffer>bufferInterval) {
                startBuffer=totalBuffer;
                yield return null;
            }
        }
        // Steady phase: one live tree per random wait, until startCabin clears animationActive.
        while(animationActive) {
            StartCoroutine (spawnTree (0));
            yield return new WaitForSeconds(Random.Range(spawnRate.x,spawnRate.y));
        }
    }

	/// <summary>
	/// bufferTime is the number of seconds of movement to simulate at once, so a pre-filled tree
	/// appears already partway along its path.
	/// </summary>
	IEnumerator spawnTree(float bufferTime) {
        float startBuffer = bufferTime;
		Vector3 spawnPos = transform.position;
		spawnPos.x += Random.Range(xTreePos.x, xTreePos.y);
        // Rerolls while the tree falls inside the noSpawn band around the centre, keeping the
        // middle clear. Each reroll adds to the current offset rather than replacing it.
        while(spawnPos.x>=transform.position.x+noSpawn.x && spawnPos.x<= transform.position.x+noSpawn.y) {
            spawnPos.x += Random.Range(xTreePos.x, xTreePos.y);
        }
		Transform tree = Instantiate (treePrefab, spawnPos, Quaternion.identity)as Transform;
        tree.GetComponent<SpriteRenderer>().sprite = treeSprites[Random.Range(0,treeSprites.Length)];
        tree.parent = transform;
		tree.localScale = new Vector3(startSize, startSize,startSize);
        // lastSize records the collider's half-height so each step can compensate for growth.
        float lastSize = tree.GetComponent<Collider2D>().bounds.extents.y;
        // The step is a fixed one sixtieth of a second in both simulated and live frames, so live
        // motion is per frame rather than per real second.
        float delta = 0.0166666666666667f;
		// Runs until the tree is fullSize*length below the spawner (6*2 = 12 units by default) or
		// the cutscene ends.
		while (tree.transform.position.y > transform.position.y - (fullSize*length) && animationActive) {
            // Growth follows the distance below the spawner. With fullSize 6, growAmount 1 and
            // startSize 0.3, a tree 3 units down gets diff 0.5 and scale 0.8. From 6 units down
            // the scale caps at 1.3.
            float diff = Mathf.Abs (tree.transform.position.y - transform.position.y);
			diff = diff / fullSize;
			diff = diff * growAmount;
			if (diff > growAmount) {
				diff = growAmount;
			}
			float scale = startSize + diff;
			tree.localScale = new Vector3 (scale, scale, scale);
            if(tree.childCount>0) {
                tree.GetChild(0).localScale = new Vector3 (scale, scale, scale);            

            }
			// Downward speed rises with distance. At 3 units down it is -2*(1/60)*(3.3/6), about
			// -0.018 per step. speedOffset keeps a tree moving at the spawn point, where the
			// distance is zero.
			float moveSpeed = -walkSpeed * delta * ((Mathf.Abs(tree.transform.position.y - transform.position.y) + speedOffset) / verticalScale);
			// Horizontal drift pushes the tree away from the centre line in proportion to its
			// distance from it, so trees fan outward as they approach.
			if (tree.transform.position.x > transform.position.x) {
                tree.transform.Translate(new Vector3(((Mathf.Abs(tree.transform.position.x - transform.position.x))/perspectiveScale)*perspectiveSpeed*delta, moveSpeed, 0));
            }
            else {
                tree.transform.Translate(new Vector3(-((Mathf.Abs(tree.transform.position.x - transform.position.x))/perspectiveScale)*perspectiveSpeed*delta, moveSpeed, 0));
            }
            // Moves the tree up by however much its collider half-height grew since the last step,
            // offsetting the vertical shift caused by scaling.
            if(scaleOffset) {
                tree.Translate(new Vector3(0,tree.GetComponent<Collider2D>().bounds.extents.y-lastSize,0));
                lastSize = tree.GetComponent<Collider2D>().bounds.extents.y;
            }
            // Live trees yield every frame. Buffered trees use up bufferTime in fixed steps and
            // yield once per bufferInterval of simulated time, then switch to per-frame once the
            // buffer reaches zero.
            if(bufferTime<=0) {
                yield return null;
            } else {
                delta=0.0166666666666667f;
                bufferTime-=delta;
                if(startBuffer-bufferTime>bufferInterval) {
                    startBuffer=bufferTime;
                    yield return null;
                }
            }


        }
        // Trees are destroyed only when they finish normally; once animationActive is false they
        // stay where they stopped.
        if(animationActive) {
            Destroy(tree.gameObject);
        }
		
    }
   
    /// <summary>
    /// Public entry point that starts the landscape rise.
    /// </summary>
    public void startMountains() {
        StartCoroutine( raiseTheWorld());
    }

    IEnumerator raiseTheWorld() {
        float startTime = Time.time;
        bool spawnedCabin = false;
        while(Time.time < startTime+animationLength&&animationActive) {
            // progress runs from 0 to 1 over animationLength. With 10 seconds and 4 elapsed it is
            // 1-6/10 = 0.6, giving the mountain y = mountainHeight.x + 0.6*mountainHeight.y. The
            // clouds' x is derived the same way from cloudX.
            float progress = 1-(Mathf.Abs(startTime+animationLength - Time.time))/animationLength;
			mountain.transform.localPosition = new Vector3(0,mountainHeight.x+(progress*mountainHeight.y),0); 
            clouds.transform.localPosition = new Vector3(cloudX.x+(progress*cloudX.y),clouds.transform.localPosition.y,0); 
            // The cabin starts once fewer than cabinAnimationLength seconds remain; spawnedCabin
            // prevents a second cabin.
            if(Mathf.Abs(startTime+animationLength - Time.time) < cabinAnimationLength && !spawnedCabin) {
                spawnedCabin=true;
                StartCoroutine( startCabin());
            }
            yield return null;
        }
        yield return null;

    }   

    IEnumerator startCabin() {

		// The cabin uses the same growth and descent formulas as the trees, but with
		// Time.deltaTime and no sideways drift.
		Transform cabin = Instantiate (cabinPrefab, transform.position, Quaternion.identity)as Transform;
        cabin.parent = transform;
		cabin.localScale = new Vector3(startSize, startSize,startSize);
        float lastSize = cabin.GetComponent<Collider2D>().bounds.extents.y;
        
        while(animationActive) {
            float diff = Mathf.Abs (cabin.transform.position.y - transform.position.y);
			diff = diff / fullSize;
			diff = diff * growAmount;
			if (diff > growAmount) {
				diff = growAmount;
			}
			float scale = startSize + diff;
			cabin.localScale = new Vector3 (scale, scale, scale);
            if(cabin.childCount>0) {
                cabin.GetChild(0).localScale = new Vector3 (scale, scale, scale);            

            }
			float moveSpeed = -walkSpeed * Time.deltaTime * ((Mathf.Abs(cabin.transform.position.y - transform.position.y) + speedOffset) / verticalScale);
			cabin.transform.Translate(new Vector3(0, moveSpeed, 0));

            if(scaleOffset) {
                cabin.Translate(new Vector3(0,cabin.GetComponent<Collider2D>().bounds.extents.y-lastSize,0));
                lastSize = cabin.GetComponent<Collider2D>().bounds.extents.y;
            }
            // Dropping below world y cabinGoTo clears the shared flag, which ends this loop, every
            // tree loop, the spawn loop and raiseTheWorld.
            if(cabin.transform.position.y<cabinGoTo) {
                animationActive=false;
            }
            yield return null;

        }
        // Requires the player to carry a SpriteAnimationController.
        player.GetComponent<SpriteAnimationController>().animating=false;
        yield return new WaitForSeconds(3f);
        float fadeStart = Time.time;
        while(Time.time < fadeStart+fadeLengthOut) {
            // Alpha rises from 0 to 1 over fadeLengthOut; 2 seconds into a 5-second fade gives
            // 1-3/5 = 0.4.
            blackFade.color = new Color(1f,1f,1f,1f-(fadeStart+fadeLengthOut-Time.time)/fadeLengthOut);
            yield return null;
        }
        Debug.Log("Start New Camp Level!");
        StartCoroutine(loadLevel("Woodland"));
    }
    /// <summary>
    /// Loads the named scene asynchronously and logs once loading has finished.
    /// </summary>
    IEnumerator loadLevel(string levelName) {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
        yield return async;
        Debug.Log("Loading complete");
    }
}
