using UnityEngine;

/// <summary>
/// The pool of bullets that ships fire; its children are the bullets.
/// </summary>
public class BulletSpace : MonoBehaviour
{
    public static BulletSpace instance = null;

    public GameObject bulletPrefab;

    void Awake()
    {
        if (instance == null) instance = this;
        else Destroy(this.gameObject);
    }

    public void CreateBullet(Fleet owner, Vector2 position, Vector2 direction, float speed)
    {
        Bullet.Take(this.transform, bulletPrefab).Fire(owner, position, direction, speed);
    }

    /// <summary>
    /// Ends the bullets within the spawning zone around center.
    /// </summary>
    public void PurgeBulletsInSpawningZone(Vector2 center)
    {
        float radius = Values.instance.SpawningZoneRadius;

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform bullet = transform.GetChild(i);
            if (((Vector2)bullet.position - center).sqrMagnitude < radius * radius)
            {
                bullet.gameObject.SetActive(false);
            }
        }
    }
}
