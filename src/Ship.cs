using UnityEngine;

/// <summary>
/// One ship of a fleet. Its FormationHandler moves it into its slot through the rigidbody; it fires
/// its fleet's bullets along moveDirection.
/// </summary>
public class Ship : MonoBehaviour
{
    public Vector2 moveDirection;
    public SpriteRenderer spriteRenderer;
    public Rigidbody2D rigidbody;
    public Vector2 previousPositionInformation;
    public float localLerpTimer;
    public FormationHandler formationHandler;

    /// <summary>
    /// While on, bullets pass through the ship.
    /// </summary>
    public bool isGhost;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        rigidbody = GetComponent<Rigidbody2D>();
    }

    public void Shoot(float bulletSpeed)
    {
        BulletSpace.instance.CreateBullet(formationHandler.fleet, this.transform.position, moveDirection, bulletSpeed);
    }

    public void GhostMode(bool on)
    {
        isGhost = on;
    }

    /// <summary>
    /// A sleeping ship is not drawn.
    /// </summary>
    public void Sleep(bool sleep)
    {
        spriteRenderer.enabled = !sleep;
    }
}
