/*
 * Picks the heading for an AI fleet each time GetDirection is called. It records the nearest other
 * fleet's Pivot and the nearest asteroid within PerceptionRadius of the formation handler. It then
 * chooses one target by a fixed priority: map edge, flee, chase the player, enemy, asteroid, then
 * the current heading.
 */
using UnityEngine;

/// <summary>
/// What an AI fleet sees within PerceptionRadius of its formation, and where it wants to head.
/// </summary>
public class Perception : MonoBehaviour
{
    public GameObject closestAstroid;
    public Pivot closestEnemy;

    AIFleet fleet;

    void Awake()
    {
        // The component sits on the Pivot, so its parent is the fleet object.
        fleet = transform.parent.GetComponent<AIFleet>();
    }

    public Vector2 GetDirection()
    {
        Vector2 position = fleet.fh.transform.position;
        // Squared distances are compared, so no square root is needed; the radius is squared to
        // match.
        float closest = Values.instance.PerceptionRadius * Values.instance.PerceptionRadius;

        closestEnemy = null;
        foreach (Fleet other in GameManager.instance.afs.AllFleets())
        {
            Pivot otherPivot = other.transform.GetChild(1).GetComponent<Pivot>();
            float distance = ((Vector2)otherPivot.transform.position - position).sqrMagnitude;
            // The own fleet is measured but skipped, so an AI never targets its own Pivot.
            if (other != fleet && distance < closest)
            {
                closest = distance;
                closestEnemy = otherPivot;
            }
        }

        // Reset for the asteroid search, so the nearest enemy's distance does not limit it.
        closest = Values.instance.PerceptionRadius * Values.instance.PerceptionRadius;
        closestAstroid = null;
        Transform astroids = AstroidSpace.instance.transform;
        for (int i = 0; i < astroids.childCount; i++)
        {
            float distance = ((Vector2)astroids.GetChild(i).position - position).sqrMagnitude;
            if (distance < closest)
            {
                closest = distance;
                closestAstroid = astroids.GetChild(i).gameObject;
            }
        }

        if (fleet.fh.isOnBorder() || fleet.fh.isOutOfMap())
        {
            // Pointing from the position back to the origin heads toward the map's center.
            return -position;
        }
        if (fleet.flee && closestEnemy != null)
        {
            return position - (Vector2)closestEnemy.transform.position;
        }
        if (fleet.chasePK && !GameManager.instance.isPlayerDead)
        {
            return (Vector2)GameManager.instance.playerFleet.fh.transform.position - position;
        }
        if (closestEnemy != null)
        {
            return (Vector2)closestEnemy.transform.position - position;
        }
        if (closestAstroid != null)
        {
            return (Vector2)closestAstroid.transform.position - position;
        }
        // If nothing is in range, the fleet keeps its heading.
        return fleet.moveDirection;
    }
}
