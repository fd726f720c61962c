/*
 * Keeps a fleet's ships in formation around this object and moves it. Start builds a slot list
 * from FormationBuilder; Form rebuilds slots and random offsets when needFormation is set,
 * RearrangeShips eases each ship toward its slot around the handler, and HandlerPosition advances
 * the handler along the fleet's heading. Fleet and bullet speeds come from the ship count, and the
 * border tests compare the position with the square play area.
 */
using System.Collections.Generic;
using UnityEngine;


public class FormationHandler : MonoBehaviour {

    /// <summary>
    /// formation holds the generated slots; localPositions is a copy whose entries gain per-ship
    /// random offsets and is indexed in step with shipsList.
    /// </summary>
    private List<FormationBuilder.FormationPosition> formation;
    private List<FormationBuilder.FormationPosition> localPositions;
    public List<Ship> shipsList;

    public int formationMaxSupport;
    public Vector3 moveDirection;
    public float moveDegree;
    public bool needFormation;
    public Vector2 positionBefore;
    public float timeStamp;
    public float randomTimeStamp;
    public Fleet fleet;

    float outOfMapTolerance;
    float areaSize;
    float formationBuildRate;
    float formationRandomRate;
    public float fleetSpeed;
    Vector2 targetPositionTemp;
    Vector2 tempCurrentPosition;
    Vector2 shipBasePosition;
    Vector2 tempFinalPosition;

    Ship shipToBeArranged;
    private Vector2 dieVec;

    /// <summary>
    /// Registers itself as the parent Fleet's handler.
    /// </summary>
    void Awake () {
        fleet = transform.parent.gameObject.GetComponent<Fleet>();
        fleet.fh = this;
        shipsList = new List<Ship>();
    }

    void Start() {
        // A request for 100 slots yields 121, since the builder completes whole rings.
        formationMaxSupport = 100;
        formation = FormationBuilder.instance.CreateFormation(formationMaxSupport);
        this.localPositions = new List<FormationBuilder.FormationPosition>(this.formation);
        this.moveDirection = fleet.moveDirection;
        this.moveDegree = fleet.moveDegree;
        this.needFormation = true;
        timeStamp = Time.time;
        randomTimeStamp = Time.time;
        outOfMapTolerance = Values.instance.OutOfMapTolerance;
        areaSize = Values.instance.AreaSize;
        formationBuildRate = Values.instance.FormationRebuildRate;
        formationRandomRate = Values.instance.FormationRandomRate;
    }

    /// <summary>
    /// Speed falls with the log of the ship count, counted as at least 3: the multiplier is
    /// 1.5574049 - 0.24597701 ln n, about 1.287 for 3 ships and 0.821 for 20.
    /// </summary>
    public void FleetSpeedCalc()
    {
        if(shipsList.Count < 3)
        {
            fleetSpeed = Values.instance.FleetSpeed * ((Mathf.Log(3) * -0.24597701f) + 1.5574049f);
        }
        else
        {
            fleetSpeed = Values.instance.FleetSpeed * ((Mathf.Log(shipsList.Count) * -0.24597701f) + 1.5574049f);
        }
    }

    /// <summary>
    /// Bullets follow the same curve shape: 0.28 times (2.3379116 - 0.35068187 ln n), about 0.547
    /// for 3 or fewer ships.
    /// </summary>
    public float BulletSpeedCalc()
    {
        if (shipsList.Count < 3)
        {
            return 0.28f * ((Mathf.Log(3) * -0.35068187f) + 2.3379116f);
        }
        return 0.28f * ((Mathf.Log(shipsList.Count) * -0.35068187f) + 2.3379116f);
    }

    public void Form()
    {
        // Grows the slot list to twice the ship count once ships exceed the supported number, e.g.
        // 130 ships request 260 slots.
        if (formationMaxSupport < shipsList.Count)
        {
            formationMaxSupport = shipsList.Count * 2;
            formation = FormationBuilder.instance.CreateFormation(formationMaxSupport);
            this.localPositions = new List<FormationBuilder.FormationPosition>(this.formation);
        }

        // Slot 0 belongs to the leader and never gets a random offset.
        this.localPositions[0] = new FormationBuilder.FormationPosition(this.formation[0].localPosition);

        for (int i = 1; i < shipsList.Count; i++)
        {
            this.localPositions[i] = new FormationBuilder.FormationPosition(this.formation[i].localPosition, this.localPositions[i].randomFactor);
        }

        // Draws fresh offsets for all other slots, replacing those kept above.
        FormRandomize();

        needFormation = false;
        timeStamp = Time.time+ formationBuildRate;
        randomTimeStamp = Time.time + formationRandomRate;
        FleetSpeedCalc();
    }

    public void FormRandomize()
    {
        this.localPositions[0] = new FormationBuilder.FormationPosition(this.formation[0].localPosition);

        var formationRandomCircleRadius = Values.instance.FormationRandomCircleRadius;

        for (int i = 1; i < shipsList.Count; i++)
        {
            // Each ship slot is shifted by a random point within FormationRandomCircleRadius.
            this.localPositions[i] = new FormationBuilder.FormationPosition(this.formation[i].localPosition, UnityEngine.Random.insideUnitCircle * formationRandomCircleRadius);
        }

        randomTimeStamp = Time.time + formationRandomRate;
    }

    public void RearrangeShips()
    {
        shipBasePosition = this.transform.position;
        for (int i = 0; i < shipsList.Count; i++)
        {
            shipToBeArranged = shipsList[i];

            targetPositionTemp = this.localPositions[i].localPosition + this.localPositions[i].randomFactor;

            tempCurrentPosition = shipToBeArranged.previousPositionInformation;
            if (tempCurrentPosition != targetPositionTemp)
            {

                // t is the time since this ship last moved toward its target, divided by half a
                // second, and Lerp clamps it to 1; at a 0.02 second step a ship covers 4% of the
                // remaining gap each call.
                var t = (Time.time - shipToBeArranged.localLerpTimer) / 0.5f;
                tempCurrentPosition = TweenLocalPosition(tempCurrentPosition, targetPositionTemp, t, shipToBeArranged);
            }

            shipToBeArranged.previousPositionInformation = tempCurrentPosition;

            // The world position is eased halfway from the ship's current spot to the handler plus
            // its offset; offsets are not rotated with the heading.
            tempFinalPosition = Vector2.Lerp(shipToBeArranged.transform.position, shipBasePosition + tempCurrentPosition, 0.5f);


            shipToBeArranged.rigidbody.MovePosition(tempFinalPosition);
            // Every ship takes the fleet's heading angle.
            shipToBeArranged.rigidbody.MoveRotation(moveDegree);
        }
    }

    /// <summary>
    /// Copies the heading from the fleet, then steps by moveDirection times fleetSpeed per call,
    /// not scaled by frame time; positionBefore keeps the previous spot.
    /// </summary>
    public Vector2 HandlerPosition()
    {
        this.moveDirection = fleet.moveDirection;
        this.moveDegree = fleet.moveDegree;
        this.positionBefore = this.transform.position;
        this.transform.position += this.moveDirection * fleetSpeed;
        return this.transform.position;
    }

    /// <summary>
    /// True when either absolute coordinate lies strictly between areaSize and areaSize plus
    /// tolerance; e.g. with areaSize 50 and tolerance 5, x = -52 counts as border and x = 56 does
    /// not.
    /// </summary>
    public bool isOnBorder()
    {
        dieVec = this.transform.position;
        dieVec.x = (dieVec.x > 0) ? dieVec.x : -dieVec.x;
        dieVec.y = (dieVec.y > 0) ? dieVec.y : -dieVec.y;

        if ((dieVec.x > areaSize && dieVec.x < areaSize + outOfMapTolerance) || (dieVec.y > areaSize && dieVec.y < areaSize + outOfMapTolerance))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True once either absolute coordinate passes areaSize plus tolerance.
    /// </summary>
    public bool isOutOfMap()
    {
        dieVec = this.transform.position;
        dieVec.x = (dieVec.x > 0) ? dieVec.x : -dieVec.x;
        dieVec.y = (dieVec.y > 0) ? dieVec.y : -dieVec.y;

        if (dieVec.x > areaSize + outOfMapTolerance || dieVec.y > areaSize + outOfMapTolerance)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same test as isOutOfMap, but asks the fleet to die at once with no timer.
    /// </summary>
    public void DieCheck() {
        dieVec = this.transform.position;
        dieVec.x = (dieVec.x > 0) ? dieVec.x : -dieVec.x;
        dieVec.y = (dieVec.y > 0) ? dieVec.y : -dieVec.y;

        if (dieVec.x > areaSize + outOfMapTolerance || dieVec.y > areaSize + outOfMapTolerance) {
            this.fleet.Die();
        }
    }

    public void AddShip(Ship s)
    {
        this.shipsList.Add(s);
    }

    /// <summary>
    /// Removes the first match and does nothing if the ship is absent.
    /// </summary>
    public void RemoveShip(Ship s) {
        this.shipsList.Remove(s);
    }

    /// <summary>
    /// Stamps the ship's timer so the next call's t measures only the time since this one.
    /// </summary>
    private Vector2 TweenLocalPosition(Vector2 start, Vector2 end, float t, Ship s)
    {
        s.localLerpTimer = Time.time;
        return Vector2.Lerp(start, end, t);
    }
}
