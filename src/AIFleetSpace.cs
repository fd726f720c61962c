using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts the AI fleets, each with random AIType flags, and ranks every fleet by score.
/// </summary>
public class AIFleetSpace : MonoBehaviour
{
    public GameObject aiFleetPrefab;
    public int count;
    //Chance of each AIType flag being set on a new AI fleet
    public float typeChance = 0.25f;
    public List<AIFleet> fleets = new List<AIFleet>();

    float rankTimeStamp;

    void Start()
    {
        float areaSize = Values.instance.AreaSize - 2;

        for (int i = 0; i < count; i++)
        {
            AIFleet fleet = Instantiate(aiFleetPrefab, this.transform).GetComponent<AIFleet>();
            Vector2 position = new Vector2(Random.Range(-areaSize, areaSize), Random.Range(-areaSize, areaSize));
            fleet.transform.GetChild(1).position = position;
            fleet.transform.GetChild(2).position = position;
            fleet.gameObject.SetActive(true);

            // AIFleet.Awake creates the flags, so they are set after activation and before Start.
            for (int t = 0; t < fleet.types.Length; t++)
            {
                fleet.types[t] = Random.value < typeChance;
            }
            fleets.Add(fleet);
        }
    }

    /// <summary>
    /// The AI fleets, and the player's fleet while it is alive.
    /// </summary>
    public List<Fleet> AllFleets()
    {
        List<Fleet> all = new List<Fleet>(fleets);
        if (!GameManager.instance.isPlayerDead)
        {
            all.Add(GameManager.instance.playerFleet);
        }
        return all;
    }

    void Update()
    {
        // About once a second the fleets are ranked 1, 2, ... from the highest score.
        if (rankTimeStamp < Time.time)
        {
            List<Fleet> all = AllFleets();
            all.Sort((a, b) => b.score.CompareTo(a.score));
            for (int i = 0; i < all.Count; i++)
            {
                all[i].rankNo = i + 1;
            }
            rankTimeStamp = Time.time + 1f;
        }
    }

    /// <summary>
    /// Every AI fleet in the spawning zone gives up its ships and respawns elsewhere.
    /// </summary>
    public void PurgeAIsInSpawningZone(Vector2 center)
    {
        float radius = Values.instance.SpawningZoneRadius;

        foreach (AIFleet fleet in fleets)
        {
            if (((Vector2)fleet.fh.transform.position - center).sqrMagnitude < radius * radius)
            {
                for (int i = fleet.fh.shipsList.Count; i > 0; i--)
                {
                    ShipSpace.instance.RemoveShip(fleet.fh.shipsList[i - 1], null);
                }
                fleet.RandomRespawn();
            }
        }
    }
}
