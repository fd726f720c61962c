using UnityEngine;

/// <summary>
/// Follows the player's formation while the player is alive. Fleets inside camBound are drawn and
/// simulated (LOD); fleets inside camBound grown by lod0Margin are checked for it (LOD0).
/// </summary>
public class FollowingCamera : MonoBehaviour
{
    public static FollowingCamera instance = null;

    public Bounds camBound;
    public float lod0Margin = 20f;

    Camera cam;

    void Awake()
    {
        if (instance == null) instance = this;
        else Destroy(this.gameObject);

        cam = GetComponent<Camera>();
        OrthographicBounds();
    }

    void LateUpdate()
    {
        if (!GameManager.instance.isPlayerDead)
        {
            Vector3 target = GameManager.instance.playerFleet.fh.transform.position;
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
        OrthographicBounds();
    }

    public Bounds OrthographicBounds()
    {
        float height = cam.orthographicSize * 2;
        camBound = new Bounds((Vector2)transform.position, new Vector3(height * cam.aspect, height, 0));
        return camBound;
    }

    public bool IsInsideOfLOD(Vector2 point)
    {
        return camBound.Contains(point);
    }

    public bool IsInsideOfLOD0(Vector2 point)
    {
        Bounds lod0 = camBound;
        lod0.Expand(lod0Margin);
        return lod0.Contains(point);
    }
}
