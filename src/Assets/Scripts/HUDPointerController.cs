/*
 * Drives an edge-of-screen pointer toward a tracked transform. Each frame it sets the pointer's
 * transparency from the player–tracker distance. While it is visible, it moves to where the
 * player-to-tracker line crosses a rectangle inset from the screen edges, and rotates the pointer
 * child to face the tracker. The player is found in Start by the "Player" tag, so an object with
 * that tag must exist by then. intersectPoint, findTrackerPoint and findAngle are the geometry
 * helpers behind the position and rotation.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HUDPointerController : MonoBehaviour
{
    public Transform tracker;
    public Transform player;
    public Transform pointer;
    public SpriteRenderer pointerRenderer;
    public float distanceShow = 10;
    public float distanceSoft = 20;
    /// <summary>
    /// -1 turns off the far cutoff and also switches on the alphaMin floor below.
    /// </summary>
    public float distanceHidden = -1;
    public float alphaMax = 0.5f;

    /// <summary>
    /// Fraction of the viewport kept clear on each side: 0.1 keeps the pointer between 10% and 90%
    /// of the width and height.
    /// </summary>
    public float spacing = 0.1f;
    public float alphaMin = 0.1f;

    public float accuracyPoint = 70;
    public float accuracyStep = 4;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void Update()
    {
        //start
        float distance = Vector3.Distance(player.transform.position, tracker.transform.position);

        float alpha;
        // Hidden when beyond an enabled far cutoff or within distanceShow of the player.
        if (distance >= distanceHidden && distanceHidden != -1)
        {
            alpha = 0;
        }
        else if (distance <= distanceShow)
        {
            alpha = 0;
        }
        else
        {
            // With distanceShow 10, distanceSoft 20 and alphaMax 0.5: distance 20 gives
            // (20-10)/20*0.5 = 0.25, and distance 30 gives 0.
            alpha = ((distanceSoft - (distance - distanceShow)) / distanceSoft) * alphaMax;
            if (alpha > alphaMax)
            {
                alpha = alphaMax;
            }
            // The floor applies only when there is no far cutoff, so a distant tracker stays
            // faintly visible instead of fading out.
            if ((distanceHidden == -1 && alpha < alphaMin))
            {
                alpha = alphaMin;
            }
        }

        pointerRenderer.color = new Color(1, 1, 1, alpha);
        // The pointer child and this object's own renderer share one alpha.
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, alpha);

        // Position and rotation are only recomputed while the pointer can be seen.
        if (alpha > 0)
        {
            transform.position = findTrackerPoint();
            float angle = findAngle();
            pointer.eulerAngles = new Vector3(0, 0, angle);
        }
    }

    //it sees ur a and b as start sides and c and d as the end lines
    public static Vector3 intersectPoint(float Ax, float Ay, float Bx, float By, float Cx, float Cy, float Dx, float Dy)
    {
        // Finds where the infinite lines AB and CD cross. It moves A to the origin, rotates so AB
        // lies on the x axis, finds where CD meets that axis, then maps back. Returns (-1, -1, -1)
        // when a line has zero length or the lines are parallel; callers test z == -1. Example:
        // A(0,0), B(2,0), C(1,-1), D(1,1) gives cos 1 and sin 0, and ABpos = 1 + 0 = 1, so the
        // result is (1, 0, 0).
        if ((Ax == Bx && Ay == By) || (Cx == Dx && Cy == Dy))
        {
            return new Vector3(-1, -1, -1);
        }
        Bx -= Ax; By -= Ay;
        Cx -= Ax; Cy -= Ay;
        Dx -= Ax; Dy -= Ay;
        float distAB, theCos, theSin, newX, ABpos;
        distAB = Mathf.Sqrt(Bx * Bx + By * By);
        theCos = Bx / distAB; theSin = By / distAB;
        newX = Cx * theCos + Cy * theSin;
        Cy = Cy * theCos - Cx * theSin;
        Cx = newX;
        newX = Dx * theCos + Dy * theSin;
        Dy = Dy * theCos - Dx * theSin;
        Dx = newX;
        if (Cy == Dy) return new Vector3(-1, -1, -1);
        // Distance along AB where CD reaches y = 0, measured from A after the rotation.
        ABpos = Dx + (Cx - Dx) * Dy / (Dy - Cy);
        return new Vector3(Ax + ABpos * theCos, Ay + ABpos * theSin, 0);
    }

    /// <summary>
    /// Tries the top, bottom, left and right edges of the inset rectangle in that order. An edge is
    /// accepted only if the crossing lies strictly inside its span and the tracker is on that side
    /// of the player. When none match, for instance at an exact corner, it returns (0, 0, -15).
    /// </summary>
    public Vector3 findTrackerPoint()
    {
        Vector3 topLeft = Camera.main.ViewportToWorldPoint(new Vector2(spacing, 1 - spacing));
        // z is zeroed so the corners lie on the 2D plane rather than at the camera's depth.
        topLeft.z = 0;
        Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector2(1 - spacing, 1 - spacing));
        topRight.z = 0;
        Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector2(spacing, spacing));
        bottomLeft.z = 0;
        Vector3 bottomRight = Camera.main.ViewportToWorldPoint(new Vector2(1 - spacing, spacing));
        bottomRight.z = 0;

        //point a
        Vector3 pointA = intersectPoint(topLeft.x, topLeft.y, topRight.x, topRight.y, player.transform.position.x, player.transform.position.y, tracker.transform.position.x, tracker.transform.position.y);
        if (pointA.z != -1 && pointA.x > topLeft.x && pointA.x < topRight.x)
        {
            if (player.position.y < tracker.position.y)
            {
                return pointA;
            }
        }

        Vector3 pointB = intersectPoint(bottomLeft.x, bottomLeft.y, bottomRight.x, bottomRight.y, player.transform.position.x, player.transform.position.y, tracker.transform.position.x, tracker.transform.position.y);
        // The bottom edge's span is checked against the top corners' x values.
        if (pointB.z != -1 && pointB.x > topLeft.x && pointB.x < topRight.x)
        {
            if (player.position.y >= tracker.position.y)
            {
                return pointB;
            }
        }

        Vector3 pointC = intersectPoint(bottomLeft.x, bottomLeft.y, topLeft.x, topLeft.y, player.transform.position.x, player.transform.position.y, tracker.transform.position.x, tracker.transform.position.y);
        if (pointC.z != -1 && pointC.y > bottomLeft.y && pointC.y < topLeft.y)
        {
            if (player.position.x > tracker.position.x)
            {
                return pointC;
            }
        }

        Vector3 pointD = intersectPoint(bottomRight.x, bottomRight.y, topRight.x, topRight.y, player.transform.position.x, player.transform.position.y, tracker.transform.position.x, tracker.transform.position.y);
        if (pointD.z != -1 && pointD.y > bottomRight.y && pointD.y < topRight.y)
        {
            if (player.position.x <= tracker.position.x)
            {
                return pointD;
            }
        }

        //straight in front of
        return new Vector3(0, 0, -15);
    }

    /// <summary>
    /// Atan of dx/dy gives an angle within ±90°, which is then shifted by quadrant. Example: player
    /// (0,0) and tracker (1,1) give Atan(1) = 45°. The tracker is above and to the right, so the
    /// result is (270-45)+90 = 315.
    /// </summary>
    public float findAngle()
    {
        Vector2 dir = (v3To2(tracker.transform.position) - v3To2(player.transform.position)).normalized;
        float angle = Mathf.Atan(dir.x / dir.y) * Mathf.Rad2Deg;
        if (player.transform.position.y > tracker.transform.position.y)
        {
            if (player.transform.position.x > tracker.transform.position.x)
            {
                angle = 90 + (90 - angle);
            }
            else
            {
                angle = 180 - angle;
            }
        }
        else
        {
            if (player.transform.position.x > tracker.transform.position.x)
            {
                angle = -angle;
            }
            else
            {
                angle = (270 - angle) + 90;
            }
        }
        return angle;
    }

    public static Vector2 v3To2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }
}
