/*
 * Static helpers for 2D animal movement: a random wander target near a centre, a line-of-sight
 * test, and a flee direction that turns away from obstacles. Both the target choice and the flee
 * direction use Physics2D.RaycastAll and count only non-trigger colliders as blocking. The class
 * keeps no state.
 */
using UnityEngine;

public class AnimalController {
    public AnimalController()
    {

    }

    public static Vector2 getTargetPoint(Transform center, Transform you, float range)
    {
        return getTargetPoint(center.position, you, range);
    }

    public static Vector2 getTargetPoint(Vector3 center, Transform you, float range)
    {
        // Random.insideUnitCircle is a point inside the unit disc, so a range of 3 gives an offset
        // of up to 3 units from the centre; the centre's z is dropped.
        Vector2 point = v3To2(center) + Random.insideUnitCircle * range;

        // If a solid collider blocks the straight line to the point, the animal's own current
        // position is returned instead, so it stays where it is.
        if (canSee(you, point))
        {
            return point;
        }
        else
            return you.transform.position;
    }

    public static Vector2 v3To2(Vector3 v3)
    {
        return new Vector2(v3.x, v3.y);
    }

    public static bool canSee(Transform you, Vector2 point)
    {
        Vector2 dir = point - v3To2(you.transform.position);
        // The ray length is exactly the distance to the point, so colliders beyond the target
        // don't count.
        RaycastHit2D[] hitAll = Physics2D.RaycastAll(you.transform.position, dir, Vector2.Distance(point, you.transform.position));

        for (int i = 0; i < hitAll.Length; i ++)
        {
            if (!hitAll[i].collider.isTrigger) //something is in the way!
            {
                return false;
            }
        }

        return true;
    }

    public static Vector3 getRunDirectionInDirection(Vector3 baseVelocity, Transform animal, float distance)
    {
        return getRunDirectionInDirection(baseVelocity, baseVelocity, animal, 0, distance);
    }

    /// <summary>
    /// Recursive: times counts how many turns have been tried, starting at 0 from the
    /// three-argument overload.
    /// </summary>
    public static Vector3 getRunDirectionInDirection(Vector3 baseVelocity, Vector3 newVelocity, Transform animal, int times, float distance)
    {
        // Candidates for times 0 to 3 cover the base direction and its 90, 180 and 270 degree
        // turns; if the fourth is blocked too, the animal simply reverses baseVelocity.
        if(times == 4)
        {
            return -baseVelocity;
        }

        RaycastHit2D[] hitAll = Physics2D.RaycastAll(animal.position, newVelocity.normalized, distance);

        // The Scene view colours each attempt in turn: red, green, blue, then cyan.
        Debug.DrawRay(animal.position, newVelocity.normalized * distance, times == 0 ? Color.red : times == 1 ? Color.green : times == 2 ? Color.blue : Color.cyan);

        for (int i = 0; i < hitAll.Length; i ++)
        {
            if (!hitAll[i].collider.isTrigger) //something is in the way!
            {
                float magnitude = newVelocity.magnitude;
                // Crossing with +z gives a fixed clockwise 90 degree turn in the xy plane, for
                // example (1,0,0) becomes (0,-1,0); multiplying by magnitude keeps the original
                // speed.
                Vector3 randomRotate90 = Vector3.Cross(newVelocity.normalized, new Vector3(0, 0, 1f)).normalized;
                return getRunDirectionInDirection(baseVelocity, randomRotate90 * magnitude, animal, times + 1, distance);
            }
        }

        // No solid collider was hit, so the current candidate is clear and is returned with its
        // speed unchanged.
        return newVelocity;
    }
}
