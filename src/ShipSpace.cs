using UnityEngine;

/// <summary>
/// The pool of ships: removed ships wait here, inactive, as its children until a fleet takes them.
/// </summary>
public class ShipSpace : MonoBehaviour
{
    public static ShipSpace instance = null;

    public GameObject shipPrefab;

    void Awake()
    {
        if (instance == null) instance = this;
        else Destroy(this.gameObject);
    }

    public Ship ReturnShip(Transform ships, Transform pivot, Vector2 moveDirection, FormationHandler fh, Color color)
    {
        GameObject shipObject = transform.childCount > 0 ? transform.GetChild(0).gameObject : Instantiate(shipPrefab);
        shipObject.transform.SetParent(ships);
        shipObject.transform.position = pivot.position;
        shipObject.SetActive(true);

        Ship ship = shipObject.GetComponent<Ship>();
        ship.moveDirection = moveDirection;
        ship.formationHandler = fh;
        ship.previousPositionInformation = Vector2.zero;
        ship.localLerpTimer = Time.time;
        ship.spriteRenderer.color = color;
        ship.GhostMode(false);
        ship.Sleep(false);
        return ship;
    }

    /// <summary>
    /// Takes the ship out of its fleet and records the killer as the fleet's lastHitter.
    /// </summary>
    public void RemoveShip(Ship ship, Fleet killer)
    {
        Fleet fleet = ship.formationHandler.fleet;
        ship.formationHandler.RemoveShip(ship);
        fleet.lastHitter = killer;

        if (killer == GameManager.instance.playerFleet)
        {
            GameManager.instance.playerFleet.shipsDestroyed++;
        }

        ship.gameObject.SetActive(false);
        ship.transform.SetParent(this.transform);
    }
}
