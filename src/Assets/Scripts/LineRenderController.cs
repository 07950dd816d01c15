/*
 * Keeps a two-point LineRenderer stretched between the from and to transforms, refreshing it at
 * Start and every Update, with both ends at depth z = -2.
 */
using UnityEngine;

public class LineRenderController : MonoBehaviour {
    public Transform from;
    public Transform to;
    public LineRenderer lr;
    // Use this for initialization
    void Start () {
        updateLines();
    }
    void Update() {
        updateLines();
    }
   
    public void updateLines() {
        lr.SetVertexCount(2);
        Vector3 fromPos = from.transform.position;
        Vector3 toPos = to.transform.position;
        fromPos.z=-2;
        toPos.z=-2;
        lr.SetPosition(0,fromPos);
        lr.SetPosition(1,toPos);
    }

}
