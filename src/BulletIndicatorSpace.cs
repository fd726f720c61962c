using UnityEngine;

/// <summary>
/// The pool of bullet indicators: one shows the path of each volley a fleet fires.
/// </summary>
public class BulletIndicatorSpace : MonoBehaviour
{
    public static BulletIndicatorSpace instance = null;

    public GameObject indicatorPrefab;

    void Awake()
    {
        if (instance == null) instance = this;
        else Destroy(this.gameObject);
    }

    /// <summary>
    /// The indicator moves like a bullet for a bullet's life and hits nothing.
    /// </summary>
    public void CreateBullet(Transform owner, Vector2 position, Vector2 direction, float speed)
    {
        Bullet.Take(this.transform, indicatorPrefab).Fire(null, position, direction, speed);
    }
}
