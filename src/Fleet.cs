/*
 * Manages one fleet: a group of Ship objects under child 0 whose size is bought with points, plus
 * its heading, shot cooldown, score, kill credit, ghost-mode blinking, death and respawn. Points
 * land in tempCounter through IncreaseCounter, and AddShipsFromCounter turns them into ships at a
 * cost that rises with counter. The ships come from ShipSpace and are registered in the
 * FormationHandler fh, which owns shipsList and the movement maths. Death has two steps: Die, or
 * an empty ship container, leads to DieEvents in FixedUpdate, which credits lastHitter, raises
 * OnFleetDied and respawns through RandomRespawn and Initialize.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class Fleet : MonoBehaviour {

    /// <summary>
    /// Raised from DieEvents with the dead fleet's Pivot, before the fleet respawns.
    /// </summary>
    public delegate void FleetDied(Pivot fleet);
    public static event FleetDied OnFleetDied;

    /// <summary>
    /// Raised through SendKillEvent only when the killer is the player fleet; acquiredScore is the
    /// value AddKillScore returned.
    /// </summary>
    public delegate void PlayerKillFleetAction(string killerName, string victimName, int acquiredScore, int killerRank, int victimRank, bool isPlayerTheKiller);
    public static event PlayerKillFleetAction OnPlayerKillFleet;

    public GameObject bulletIndicator;
    /// <summary>
    /// Earliest time the next Shoot may fire; after each volley it is set to Time.time plus
    /// CoolDown.
    /// </summary>
    protected float timeStamp;
    public Vector2 moveDirection;
    public float moveDegree;
    public bool goingToDie;
    public float FixedUpdateStamp;
    public Color playerColor;

    public FormationHandler fh;
    public Pivot pivot;

    /// <summary>
    /// counter is the point value already spent on ships and picks the current cost tier;
    /// tempCounter holds points not yet turned into ships.
    /// </summary>
    public int counter;
    public int tempCounter;
    public bool AutoAddShips;
    /// <summary>
    /// Scratch count that AddShipsFromCounter reuses for the number of ships to spawn in one call.
    /// </summary>
    private int shipsToBeAdded;
    public bool isSleeping;

    /// <summary>
    /// Fleet credited when this one dies with no ships left; Initialize clears it.
    /// </summary>
    public Fleet lastHitter;

    public string name;
    public int score;
    protected string endOfLine = "\n";

    public int killCount;
    public TextMeshPro namePlate;
    public TextMeshPro scorePlate;

    public bool ghostMode;
    public float ghostModeTimer;
    public float ghostModeAlphaTimer;

    public bool isAI;
    public int rankNo;

    protected Ship sremove;
    private bool deathFromOutOfMap = false;
    protected bool isOnBorder;
    protected bool isOutOfMap;
    /// <summary>
    /// Seconds left before an out-of-map fleet dies; reloaded from OutOfMapTimer each time the
    /// fleet enters the border band.
    /// </summary>
    protected float outOfMapCounter;
    private bool isAlpha;
    private Color blinkColor;

    /// <summary>
    /// Expects fh to be assigned before this runs and its first two children to carry the name and
    /// score labels; child 1 of this object carries the Pivot.
    /// </summary>
    void Awake () {
		pivot = this.transform.GetChild(1).GetComponent<Pivot>();
		namePlate = this.fh.transform.GetChild(0).GetComponent<TextMeshPro>();
		scorePlate = this.fh.transform.GetChild(1).GetComponent<TextMeshPro>();
		this.score = 0;
	}

    /// <summary>
    /// Restarts the fleet: the initial ship count goes in as pending points and is converted at
    /// once with counter at zero, so it is spent in the cheapest tier, e.g. 5 pending points become
    /// 5 ships. Score, kills and lastHitter are cleared, so any reward based on this fleet's score
    /// must be taken before this runs.
    /// </summary>
    public virtual void Initialize(Vector2 moveDirection)
    {
        this.tempCounter = Values.instance.InitialShipCountInAFleet;
        this.counter = 0;
        this.AddShipsFromCounter();
        this.ChangeDirection(moveDirection);
        this.timeStamp = Time.time;
        this.goingToDie = false;
        this.FixedUpdateStamp = Time.time;
        this.score = 0;
        this.killCount = 0;
        this.namePlate.text = this.name;
        this.scorePlate.text = this.score.ToString();
        this.lastHitter = null;
    }

    public void Shoot()
    {
        // Fires only after the cooldown and only while child 0 still holds ships, since the
        // indicator is placed at its first child.
        if (timeStamp < Time.time && this.transform.GetChild(0).childCount > 0)
        {
            // Computed once so the indicator and every ship use the same speed, which falls as the
            // fleet grows.
            float bulletSpeed = fh.BulletSpeedCalc();

            BulletIndicatorSpace.instance.CreateBullet(transform, this.transform.GetChild(0).GetChild(0).position, this.moveDirection, bulletSpeed);

            for (int i = 0; i < this.transform.GetChild(0).childCount; i++)
            {
                this.transform.GetChild(0).GetChild(i).GetComponent<Ship>().Shoot(bulletSpeed);
            }
            timeStamp = Time.time + Values.instance.CoolDown;
        }
    }

    public void ChangeDirection(Vector2 axes)
    {
        this.moveDirection = axes;
        // Atan2 ignores scale, so the angle is taken before normalizing; subtracting 90 makes
        // straight up read as 0 degrees, e.g. (0,1) gives 0 and (1,0) gives -90.
        this.moveDegree = Mathf.Rad2Deg * Mathf.Atan2(moveDirection.y, moveDirection.x) - 90;
        // A zero vector stays zero here, leaving the fleet without a moving heading.
        this.moveDirection.Normalize();
        

        // Pushes the unit direction to ships already in the formation; ships spawned later get
        // moveDirection through ReturnShip.
        for (int i = 0; i < fh.shipsList.Count; i++)
        {
            this.fh.shipsList[i].moveDirection = this.moveDirection;
        }
    }

    public virtual void IncreaseCounter()
    {
        // Each collected point adds score at once but only one pending point; AddShipsFromCounter
        // turns it into ships, and it runs here only when AutoAddShips is on.
        this.score += Values.instance.ShipScoreValue;
        this.tempCounter += 1;
        this.UpdateScoreText();
        
        if (AutoAddShips)
        {
            this.AddShipsFromCounter();
        }
    }

    /// <summary>
    /// Lowers counter by the step AddShipsFromCounter charges per ship in that range, e.g. 15 drops
    /// to 13 and 40 to 36; any value below 2, zero included, becomes 1.
    /// </summary>
    public virtual void DecreaseCounter()
    {
        if (this.counter < 2)
        {
            this.counter = 1;
        }
        else if (this.counter < 10)
        {
            this.counter -= 1;
        }
        else if (this.counter < 20)
        {
            this.counter -= 2;
        }
        else if (this.counter < 35)
        {
            this.counter -= 3;
        }
        else if (this.counter < 55)
        {
            this.counter -= 4;
        }
        else if (this.counter < 85)
        {
            this.counter -= 6;
        }
        else if (this.counter < 125)
        {
            this.counter -= 8;
        }
        else
        {
            this.counter -= 10;
        }
    }

    /// <summary>
    /// Turning auto-add on spends at once the points that piled up while it was off.
    /// </summary>
    public virtual void AutoAddShipToogle()
    {
        AutoAddShips = !AutoAddShips;

        if (AutoAddShips)
        {
            this.AddShipsFromCounter();
        }
    }

    /// <summary>
    /// Spends pending points one ship at a time; a ship costs 1 while counter is below 10, 2 below
    /// 20, 3 below 35, 4 below 55, 6 below 85, 8 below 125 and 10 beyond, and counter rises by that
    /// cost.
    /// </summary>
    public virtual void AddShipsFromCounter()
    {
        shipsToBeAdded = 0;

        // Above the first tier a ship is bought only when tempCounter exceeds its cost, so an
        // exact balance stays pending. Example: counter 8 and tempCounter 5 buy two 1-point ships
        // (counter 10, 3 left), then one 2-point ship (counter 12, 1 left), then stop with 3 ships
        // and 1 point pending.
        while (tempCounter > 0)
        {
            if (this.counter < 10)
            {
                this.shipsToBeAdded += 1;
                this.tempCounter -= 1;
                this.counter += 1;
            }
            else if (counter < 20)
            {
                if (tempCounter > 2)
                {
                    this.shipsToBeAdded += 1;
                    this.tempCounter -= 2;
                    this.counter += 2;
                }
                else
                {
                    break;
                }
            }
            else if (counter < 35)
            {
                if (tempCounter > 3)
                {
                    this.shipsToBeAdded += 1;
                    this.tempCounter -= 3;
                    this.counter += 3;
                }
                else
                {
                    break;
                }
            }
            else if (counter < 55)
            {
                if (tempCounter > 4)
                {
                    this.shipsToBeAdded += 1;
                    this.tempCounter -= 4;
                    this.counter += 4;
                }
                else
                {
                    break;
                }
            }
            else if (counter < 85)
            {
                if (tempCounter > 6)
                {
                    this.shipsToBeAdded += 1;
                    this.tempCounter -= 6;
                    this.counter += 6;
                }
                else
                {
                    break;
                }
            }
            else if (counter < 125)
            {
                if (tempCounter > 8)
                {
                    this.shipsToBeAdded += 1;
                    this.tempCounter -= 8;
                    this.counter += 8;
                }
                else
                {
                    break;
                }
            }
            else
            {
                if (tempCounter > 10)
                {
                    this.shipsToBeAdded += 1;
                    this.tempCounter -= 10;
                    this.counter += 10;
                }
                else
                {
                    break;
                }
            }
        }

        // Flags the handler to rebuild slot positions for the new ship count.
        if (shipsToBeAdded != 0)
        {
            this.fh.needFormation = true;

        }

        // Each ship is obtained from ShipSpace with both child transforms, the heading, fh and the
        // colour, then appended to fh.shipsList.
        while (shipsToBeAdded > 0)
        {
            this.fh.AddShip(
                ShipSpace.instance.ReturnShip(
                    this.transform.GetChild(0),
                    this.transform.GetChild(1),
                    moveDirection,
                    this.fh,
                    playerColor));
            shipsToBeAdded--;
        }
    }

    /// <summary>
    /// Dry run of AddShipsFromCounter on local copies: returns how many ships the pending points
    /// would buy without changing any state, so both loops must keep the same tiers.
    /// </summary>
    public int HowManyShipsICanGet()
    {
        int shipsToBeAdded = 0;
        int tempCounter = this.tempCounter;
        int counter = this.counter;

        while (tempCounter > 0)
        {
            if (counter < 10)
            {
                shipsToBeAdded += 1;
                tempCounter -= 1;
                counter += 1;
            }
            else if (counter < 20)
            {
                if (tempCounter > 2)
                {
                    shipsToBeAdded += 1;
                    tempCounter -= 2;
                    counter += 2;
                }
                else
                {
                    break;
                }
            }
            else if (counter < 35)
            {
                if (tempCounter > 3)
                {
                    shipsToBeAdded += 1;
                    tempCounter -= 3;
                    counter += 3;
                }
                else
                {
                    break;
                }
            }
            else if (counter < 55)
            {
                if (tempCounter > 4)
                {
                    shipsToBeAdded += 1;
                    tempCounter -= 4;
                    counter += 4;
                }
                else
                {
                    break;
                }
            }
            else if (counter < 85)
            {
                if (tempCounter > 6)
                {
                    shipsToBeAdded += 1;
                    tempCounter -= 6;
                    counter += 6;
                }
                else
                {
                    break;
                }
            }
            else if (counter < 125)
            {
                if (tempCounter > 8)
                {
                    shipsToBeAdded += 1;
                    tempCounter -= 8;
                    counter += 8;
                }
                else
                {
                    break;
                }
            }
            else
            {
                if (tempCounter > 10)
                {
                    shipsToBeAdded += 1;
                    tempCounter -= 10;
                    counter += 10;
                }
                else
                {
                    break;
                }
            }
        }

        return shipsToBeAdded;
    }

    /// <summary>
    /// Picks a point at least 2 units inside the area edge on each axis, moves children 1 and 2
    /// there, and restarts with a random heading from inside the unit circle, which ChangeDirection
    /// normalizes.
    /// </summary>
    public virtual void RandomRespawn()
    {
        var temporaryPosition = new Vector2(
           UnityEngine.Random.Range(-Values.instance.AreaSize + 2, Values.instance.AreaSize - 2),
           UnityEngine.Random.Range(-Values.instance.AreaSize + 2, Values.instance.AreaSize - 2));

        transform.GetChild(1).position = temporaryPosition;
        transform.GetChild(2).position = temporaryPosition;

        Initialize(UnityEngine.Random.insideUnitCircle);
    }

    protected virtual void FixedUpdate()
    {
        // Refreshed every physics step because ships can be added or lost at any time.
        fh.FleetSpeedCalc();
        // An empty ship container means the fleet was shot down; goingToDie covers deaths
        // requested through Die while ships remain.
        if (this.transform.GetChild(0).childCount == 0 || this.goingToDie)
        {
            DieEvents();
        }

        // The flag is cleared first so GhostMode takes its colour-restoring branch.
        if (ghostMode && Time.time > ghostModeTimer)
        {
            ghostMode = false;
            GhostMode();
        }
    }

    /// <summary>
    /// Only flags the death; DieEvents runs on the next FixedUpdate, so teardown happens inside the
    /// physics step.
    /// </summary>
    public void Die()
    {
        this.goingToDie = true;
    }

    /// <summary>
    /// Entering the border band clears the out flag and reloads the timer; leaving it asks the
    /// handler whether the fleet went outside or came back in. While outside, the timer counts down
    /// by Time.deltaTime, and once it drops below zero the fleet dies, e.g. with OutOfMapTimer 3 a
    /// fleet that crosses the band and stays out dies about 3 seconds later.
    /// </summary>
    protected void TrackMapState()
    {
        bool wasOnBorder = isOnBorder;
        isOnBorder = fh.isOnBorder();
        if (!isOnBorder && wasOnBorder)
        {
            isOutOfMap = fh.isOutOfMap();
        }
        else if (!wasOnBorder && isOnBorder)
        {
            isOutOfMap = false;
            outOfMapCounter = Values.instance.OutOfMapTimer;
        }
        if (isOutOfMap)
        {
            outOfMapCounter -= Time.deltaTime;
        }
        if (outOfMapCounter < 0)
        {
            Die();
        }
    }

    protected virtual void DieEvents()
    {
        var howManyShips = fh.shipsList.Count;

        // Ships left means the death was requested through Die, so each ship is handed back
        // through ShipSpace with lastHitter and no kill score is given.
        if (howManyShips > 0)
        {
            this.deathFromOutOfMap = true;

            // Walks from the end of shipsList so indices stay valid if RemoveShip shrinks the
            // list.
            for (var i = howManyShips; i > 0; i--)
            {
                ShipSpace.instance.RemoveShip(fh.shipsList[i - 1], lastHitter);
            }

        }
        else
        {
            // All ships lost: the last hitter is rewarded from this fleet's score, which must be
            // read before RandomRespawn zeroes it.
            if (lastHitter != null)
            {
                // Instance IDs pick out the player's fleet, whose kill is also announced through
                // OnPlayerKillFleet.
                if (lastHitter.gameObject.GetInstanceID() == GameManager.instance.playerFleet.gameObject.GetInstanceID())
                {
                    SendKillEvent(lastHitter.name, this.name, lastHitter.AddKillScore(score, this.rankNo), lastHitter.rankNo, this.rankNo, true);
                }
                else
                {
                    lastHitter.AddKillScore(score, this.rankNo);
                }
            }
        }



        // Listeners get the pivot while it still sits at the death spot, before the respawn moves
        // it.
        if (OnFleetDied != null) OnFleetDied(this.pivot);

        this.RandomRespawn();


        this.goingToDie = false;
    }

    protected void NotifyOnDead()
    {
        OnFleetDied(this.pivot);
    }

    /// <summary>
    /// The reward is 5 for a victim under 50 points, else a tenth of its score rounded down, then
    /// times 5 for rank 1 or times 2 for any other rank below 6; e.g. a rank-3 victim with 340
    /// points gives 34 x 2 = 68. Counts the kill and returns the amount added.
    /// </summary>
    public virtual int AddKillScore(int scoreOfTheDead, int rankOfDead)
    {
        int addScore = 0;
        this.killCount += 1;

        if (scoreOfTheDead < 50)
        {
            addScore = 5;
        }
        else
        {
            addScore = scoreOfTheDead / 10;
        }

        if (rankOfDead == 1)
        {
            addScore *= 5;
        }
        else if (rankOfDead < 6)
        {
            addScore *= 2;
        }

        score += addScore;
        UpdateScoreText();

        return addScore;
    }

    /// <summary>
    /// While ghosted, every 0.35 seconds toggles the first InitialShipCountInAFleet ships between
    /// half and full alpha of the player colour; ships beyond that count keep their colour.
    /// </summary>
    protected virtual void Update()
    {
        if (ghostMode)
        {
            if (this.ghostModeAlphaTimer < Time.time)
            {
                this.blinkColor = this.playerColor;
                if (this.isAlpha)
                {
                    this.blinkColor.a = 1;
                }
                else
                {
                    this.blinkColor.a = 0.5f;
                }

                for (var i = 0; i < Values.instance.InitialShipCountInAFleet && i < this.fh.shipsList.Count; i++)
                {
                    this.fh.shipsList[i].spriteRenderer.color = this.blinkColor;
                }
                this.isAlpha = !isAlpha;
                this.ghostModeAlphaTimer = Time.time + 0.35f;
            }
        }
    }

    /// <summary>
    /// Turning on sets the blink timer to now so Update starts blinking at once; turning off
    /// restores the full player colour on every ship. Either way each ship is told the new state.
    /// </summary>
    public void GhostMode()
    {
        if (ghostMode)
        {
            this.ghostModeAlphaTimer = Time.time;
        }
        else
        {
            this.blinkColor = this.playerColor;
            for (var i = 0; i < this.fh.shipsList.Count; i++)
            {
                this.fh.shipsList[i].spriteRenderer.color = this.playerColor;
            }
        }

        for (var i = 0; i < this.fh.shipsList.Count; i++)
        {
            this.fh.shipsList[i].GhostMode(ghostMode);
        }
    }

    /// <summary>
    /// Returns whether anyone was subscribed; with no listeners the event is dropped.
    /// </summary>
    public bool SendKillEvent(string killerName, string victimName, int acquiredScore, int killerRank, int victimRank, bool isPlayer)
    {
        if (OnPlayerKillFleet != null)
        {
            OnPlayerKillFleet(killerName, victimName, acquiredScore, killerRank, victimRank, isPlayer);

            return true;
        }
        else {
            return false;
        }
    }

    public virtual void UpdateScoreText()
    {
        this.scorePlate.text = this.score.ToString();
    }
}
