using UnityEngine;

/// <summary>
/// The game's tuning values, set in the Inspector. Distances are in world units, times in seconds and
/// speeds in units per physics step.
/// </summary>
public class Values : MonoBehaviour
{
    public static Values instance = null;

    //Fleets
    public int InitialShipCountInAFleet = 10;
    public float CoolDown = 1f;
    public int ShipScoreValue = 1;
    public float FleetSpeed = 0.1f;
    public float GhostModeTime = 3f;

    //Map
    public float AreaSize = 60f;
    public float OutOfMapTolerance = 10f;
    public float OutOfMapTimer = 5f;
    public float SpawningZoneRadius = 20f;

    //Formation
    public float FormationRebuildRate = 1f;
    public float FormationRandomRate = 2f;
    public float FormationRandomCircleRadius = 0.2f;
    public float FormationRandomAngle = 30f;

    //AI
    public float AIPerceptionLookUpTimer = 0.5f;
    public float AIPerceptionLookUpTimerRandomPart = 0.5f;
    public float AIDirectionLerpTimer = 0.05f;
    public float SteeringForce = 1f;
    public float AIAddShipTimer = 3f;
    public float PlayerKillerChaseTimer = 5f;
    public float PlayerKillerFleeTimer = 3f;
    public float PerceptionRadius = 15f;

    //Bullets
    public float BulletLifeTime = 1f;
    public float BulletHitRadius = 0.6f;

    //UI
    public float Scale = 1f;
    public float WaitForExitTime = 2f;
    public float MessageTimer = 2f;
    public RatePopupValues rate = new RatePopupValues();
    public RatePopupValues laterRate = new RatePopupValues();

    void Awake()
    {
        if (instance == null) instance = this;
        else Destroy(this.gameObject);
    }
}
