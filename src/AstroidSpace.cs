using UnityEngine;

/// <summary>
/// Holds the asteroids as its children, spread at random over the map. A broken asteroid reappears
/// somewhere else.
/// </summary>
public class AstroidSpace : MonoBehaviour
{
    public static AstroidSpace instance = null;

    public GameObject astroidPrefab;
    public int count;
    //How many asteroids are moved around a player's respawn point
    public int fillCount;

    void Awake()
    {
        if (instance == null) instance = this;
        else Destroy(this.gameObject);
    }

    void Start()
    {
        for (int i = 0; i < count; i++)
        {
            GameObject astroid = Instantiate(astroidPrefab, this.transform);
            astroid.SetActive(true);
            Break(astroid);
        }
    }

    /// <summary>
    /// Moves the asteroid to a random point of the map.
    /// </summary>
    public void Break(GameObject astroid)
    {
        float areaSize = Values.instance.AreaSize;
        astroid.transform.position = new Vector2(Random.Range(-areaSize, areaSize), Random.Range(-areaSize, areaSize));
    }

    public void FillAstroidsAroundRespawnPoint(Vector2 center)
    {
        for (int i = 0; i < fillCount && transform.childCount > 0; i++)
        {
            transform.GetChild(Random.Range(0, transform.childCount)).position = center + Random.insideUnitCircle * Values.instance.SpawningZoneRadius;
        }
    }
}
