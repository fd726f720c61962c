using UnityEngine;

/// <summary>
/// A shot in flight: it moves by direction × speed each physics step for BulletLifeTime seconds.
/// A bullet with an owner hits the first ship of another fleet or asteroid within BulletHitRadius;
/// an indicator has no owner and only shows the path.
/// </summary>
public class Bullet : MonoBehaviour
{
    public Fleet owner;
    public Vector2 direction;
    public float speed;
    float endTime;

    /// <summary>
    /// Takes an idle bullet from the pool, or adds one to it from the prefab.
    /// </summary>
    public static Bullet Take(Transform pool, GameObject prefab)
    {
        for (int i = 0; i < pool.childCount; i++)
        {
            if (!pool.GetChild(i).gameObject.activeSelf)
            {
                return pool.GetChild(i).GetComponent<Bullet>();
            }
        }
        return Instantiate(prefab, pool).GetComponent<Bullet>();
    }

    public void Fire(Fleet owner, Vector2 position, Vector2 direction, float speed)
    {
        this.owner = owner;
        this.direction = direction;
        this.speed = speed;
        this.endTime = Time.time + Values.instance.BulletLifeTime;
        this.transform.position = position;
        this.gameObject.SetActive(true);
    }

    void FixedUpdate()
    {
        this.transform.position += (Vector3)(direction * speed);

        if (Time.time > endTime || (owner != null && Hit()))
        {
            this.gameObject.SetActive(false);
        }
    }

    bool Hit()
    {
        float hitRadius = Values.instance.BulletHitRadius * Values.instance.BulletHitRadius;

        foreach (Fleet fleet in GameManager.instance.afs.AllFleets())
        {
            if (fleet == owner) continue;

            foreach (Ship ship in fleet.fh.shipsList)
            {
                if (!ship.isGhost && (ship.transform.position - this.transform.position).sqrMagnitude < hitRadius)
                {
                    ShipSpace.instance.RemoveShip(ship, owner);
                    return true;
                }
            }
        }

        Transform astroids = AstroidSpace.instance.transform;
        for (int i = 0; i < astroids.childCount; i++)
        {
            if ((astroids.GetChild(i).position - this.transform.position).sqrMagnitude < hitRadius)
            {
                AstroidSpace.instance.Break(astroids.GetChild(i).gameObject);
                owner.IncreaseCounter();
                return true;
            }
        }
        return false;
    }
}
