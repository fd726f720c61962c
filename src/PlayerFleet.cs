using System.Collections;
using UnityEngine;

/// <summary>
/// The human player's fleet: the left stick steers it and the right stick, or AutoShoot, fires.
/// It lives from DelayRespawn until its death, which saves the stats and returns to the main menu.
/// </summary>
public class PlayerFleet : Fleet
{
    public delegate void PlayerMapAction(bool state);
    public static event PlayerMapAction OnPlayerOnBorder;
    public static event PlayerMapAction OnPlayerOutOfMap;

    public int shipsDestroyed;
    public int maxShipCount;

    void OnEnable()
    {
        AnalogController.OnAnalogstickValueChange += AnalogController_OnAnalogstickValueChange;
    }

    void OnDisable()
    {
        AnalogController.OnAnalogstickValueChange -= AnalogController_OnAnalogstickValueChange;
    }

    private void AnalogController_OnAnalogstickValueChange(AnalogType type, AnalogData data)
    {
        if (GameManager.instance.isPlayerDead) return;

        // A released stick sends zero axes, so the fleet keeps its heading.
        if (type == AnalogType.L_CONTROL && data.axes != Vector2.zero)
        {
            ChangeDirection(data.axes);
        }
        else if (type == AnalogType.R_CONTROL && data.isActive)
        {
            Shoot();
        }
    }

    public void DelayRespawn(bool delay)
    {
        StartCoroutine(Respawn(delay));
    }

    IEnumerator Respawn(bool delay)
    {
        if (delay) yield return new WaitForSeconds(1f);

        GameManager gm = GameManager.instance;
        gm.isPlayerDead = false;
        name = gm.PlayerName;
        playerColor = gm.colorList[PlayerPrefs.GetInt(GameManager.prefsColor)];
        AutoAddShips = gm.AutoAdd;
        shipsDestroyed = 0;
        outOfMapCounter = Values.instance.OutOfMapTimer;

        RandomRespawn();
        maxShipCount = fh.shipsList.Count;

        gm.PurgeAIsAndSpawnAstroidsAroundPlayerRespawn(transform.GetChild(1).position);
        gm.playSessionTimeStart = Time.time;
        gm.PlayerStartGameAnalytics();
        UIScreenController.instance.ChangeScreen(UIScreenType.Map);
    }

    public override void RandomRespawn()
    {
        if (!GameManager.instance.isPlayerDead) base.RandomRespawn();
    }

    protected override void FixedUpdate()
    {
        if (GameManager.instance.isPlayerDead) return;

        bool wasOnBorder = isOnBorder;
        bool wasOutOfMap = isOutOfMap;
        TrackMapState();
        RaiseMapEvents(wasOnBorder, wasOutOfMap);

        if (GameManager.instance.AutoShoot)
        {
            Shoot();
        }

        base.FixedUpdate();

        fh.HandlerPosition();
        fh.RearrangeShips();

        maxShipCount = Mathf.Max(maxShipCount, fh.shipsList.Count);
    }

    /// <summary>
    /// Tells the UI when the border or out-of-map state has changed.
    /// </summary>
    void RaiseMapEvents(bool wasOnBorder, bool wasOutOfMap)
    {
        if (wasOnBorder != isOnBorder && OnPlayerOnBorder != null) OnPlayerOnBorder(isOnBorder);
        if (wasOutOfMap != isOutOfMap && OnPlayerOutOfMap != null) OnPlayerOutOfMap(isOutOfMap);
    }

    protected override void Update()
    {
        if (GameManager.instance.isPlayerDead) return;

        if (fh.timeStamp < Time.time && fh.needFormation)
        {
            fh.Form();
        }
        if (fh.randomTimeStamp < Time.time && Vector2.Angle(fh.moveDirection, moveDirection) > Values.instance.FormationRandomAngle)
        {
            fh.FormRandomize();
        }

        base.Update();
    }

    /// <summary>
    /// Saves the run's stats, tells the notifier who killed the player, pays the killer and returns
    /// to the main menu, offering the rate popup when it is due.
    /// </summary>
    protected override void DieEvents()
    {
        GameManager gm = GameManager.instance;
        if (gm.isPlayerDead) return;

        float sessionTime = Time.time - gm.playSessionTimeStart;
        gm.UpdateStats(score, killCount, shipsDestroyed, maxShipCount, sessionTime);

        if (lastHitter != null)
            SendKillEvent(lastHitter.name, name, 0, lastHitter.rankNo, rankNo, false);
        else
            SendKillEvent(null, name, 0, 0, rankNo, false);

        gm.isPlayerDead = true;
        base.DieEvents();

        // A dead fleet is neither on the border nor out of the map.
        bool wasOnBorder = isOnBorder;
        bool wasOutOfMap = isOutOfMap;
        isOnBorder = false;
        isOutOfMap = false;
        RaiseMapEvents(wasOnBorder, wasOutOfMap);

        UIScreenController.instance.ChangeScreen(UIScreenType.MainMenu);
        if (RatePopup.instance.CanShowRate(sessionTime))
        {
            RatePopup.instance.ShowPopup();
        }
    }
}
