/*
 * Pins down the rules that the game's jobs rest on, calling fleet, formation, stats, bullet and AI
 * methods directly with chosen inputs. Each test starts from Play.Start or Play.Run, so prefs,
 * analytics events and the random seed are reset and scene 0 is freshly built. It then sets fields
 * such as counters, scores, flags or positions and reads the result straight back. Host frames are
 * stepped only where a timer, a queue or an Update has to run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void EachTierCostsItsUnitsAndDecreaseCounterStepsBack()
    {
        PlayerFleet player = Play.Run();
        // Each pair is a counter tier and the pending units one ship costs there: a tempCounter
        // equal to the cost buys nothing, one more buys a ship.
        foreach ((int counter, int cost) in new[] { (15, 2), (25, 3), (40, 4), (60, 6), (100, 8), (130, 10) })
        {
            int ships = player.fh.shipsList.Count;
            player.counter = counter;
            player.tempCounter = cost;
            Assert.Equal(0, player.HowManyShipsICanGet());
            player.AddShipsFromCounter();
            Assert.Equal(ships, player.fh.shipsList.Count);

            player.tempCounter = cost + 1;
            Assert.Equal(1, player.HowManyShipsICanGet());
            player.AddShipsFromCounter();
            Assert.Equal(ships + 1, player.fh.shipsList.Count);
            // Buying moves the counter up by the cost and leaves the one spare unit; for example
            // counter 15 with 3 pending becomes 17 with 1. DecreaseCounter then steps back to the
            // tier.
            Assert.Equal((counter + cost, 1), (player.counter, player.tempCounter));
            player.DecreaseCounter();
            Assert.Equal(counter, player.counter);
        }

        player.counter = 8;
        player.tempCounter = 3;
        // Below the first tier each ship costs one unit: counter 8 with 3 pending buys 2 ships,
        // leaving counter 10 and 1 unit.
        Assert.Equal(2, player.HowManyShipsICanGet());
        player.AddShipsFromCounter();
        Assert.Equal((10, 1), (player.counter, player.tempCounter));
        player.counter = 5;
        player.DecreaseCounter();
        Assert.Equal(4, player.counter);
        // From 5 the counter steps back by one to 4, while from 0 it goes to 1.
        player.counter = 0;
        player.DecreaseCounter();
        Assert.Equal(1, player.counter);
    }

    [Fact]
    public void KillScoreIsFlatBelowFiftyAndMultipliedByTheVictimsRank()
    {
        PlayerFleet player = Play.Run();
        // Each case is victim score, victim rank and expected gain. A victim under 50 pays 5 and
        // one with 300 pays 30. Rank 1 multiplies that by 5, ranks 3 and 5 by 2, and ranks 6 and 9
        // leave it as it is.
        var cases = new[] { (49, 9, 5), (300, 9, 30), (300, 1, 150), (300, 5, 60), (300, 6, 30), (49, 1, 25) };
        foreach ((int score, int rank, int expected) in cases) Assert.Equal(expected, player.AddKillScore(score, rank));
        // Every call counts a kill, adds its gain to the score and refreshes the score plate.
        Assert.Equal(cases.Length, player.killCount);
        Assert.Equal(cases.Sum(c => c.Item3), player.score);
        Assert.Equal(player.score.ToString(), player.scorePlate.text);
    }

    [Fact]
    public void FormationsGrowInRingsAroundTheLeadSlot()
    {
        Play.Start();
        FormationBuilder builder = FormationBuilder.instance;
        Assert.Null(builder.CreateFormation(0));
        Assert.Single(builder.CreateFormation(1));

        List<FormationBuilder.FormationPosition> slots = builder.CreateFormation(10);
        // Ten ships get 25 slots: the lead slot at the origin, then rings 1.1 units apart, with
        // slot 9 starting the second ring at (2.2, 0).
        Assert.Equal(25, slots.Count);
        Assert.Equal(Vector2.zero, slots[0].localPosition);
        Assert.Equal(new Vector2(1.1f, 0), slots[1].localPosition);
        Assert.Equal(2.2f, slots[9].localPosition.x, 4);
        Assert.Equal(0, slots[9].localPosition.y, 4);
        // No two slots share a position once rounded to three decimals.
        Assert.Equal(slots.Count, slots.Select(s => (System.Math.Round(s.localPosition.x, 3), System.Math.Round(s.localPosition.y, 3))).Distinct().Count());
    }

    [Fact]
    public void FleetAndBulletSpeedsStopRisingBelowThreeShips()
    {
        PlayerFleet player = Play.Run();
        var speeds = new List<(float, float)>();
        foreach (int count in new[] { 10, 3, 2, 1 })
        {
            while (player.fh.shipsList.Count > count) ShipSpace.instance.RemoveShip(player.fh.shipsList[0], null);
            player.fh.FleetSpeedCalc();
            speeds.Add((player.fh.fleetSpeed, player.fh.BulletSpeedCalc()));
        }
        // Both speeds rise as the fleet shrinks from 10 to 3 ships, then stay the same at 2 and 1.
        Assert.True(speeds[0].Item1 < speeds[1].Item1 && speeds[0].Item2 < speeds[1].Item2);
        Assert.Equal(speeds[1], speeds[2]);
        Assert.Equal(speeds[1], speeds[3]);
    }

    [Fact]
    public void TheBorderIsTheBandBeyondTheAreaAndOutOfMapIsPastIt()
    {
        PlayerFleet player = Play.Run();
        float area = Values.instance.AreaSize, tolerance = Values.instance.OutOfMapTolerance;
        var places = new[] { new Vector2(area - 1, 0), new Vector2(0, -area - 1), new Vector2(area + tolerance + 1, 0), new Vector2(3, -area - tolerance - 1) };
        var found = places.Select(p =>
        {
            player.fh.transform.position = p;
            return (player.fh.isOnBorder(), player.fh.isOutOfMap());
        });
        // One unit inside the area is neither; one unit past it is on the border; more than the
        // tolerance past it is out of map only, so the two checks never hold together.
        Assert.Equal(new[] { (false, false), (true, false), (false, true), (false, true) }, found);
    }

    [Fact]
    public void KillMessagesShowTheRankBonusEachForTheMessageTimerInTurn()
    {
        PlayerFleet player = Play.Run();
        UIMessage message = Play.OnCanvas<UINotifier>().normalMessage;
        float timer = Values.instance.MessageTimer;
        var shown = new List<string>();
        player.SendKillEvent("Ace", "Bob", 50, 1, 1, true);
        Host.Run(timer / 4);
        player.SendKillEvent("Ace", "Cy", 20, 1, 3, true);
        player.SendKillEvent("Ace", "Di", 7, 1, 9, true);
        player.SendKillEvent(null, "Ace", 0, 0, 2, false);
        // Samples every half MessageTimer, starting a quarter in, so each queued message is seen
        // twice in turn before the box clears. The last message has no killer, so its title is
        // empty.
        for (int i = 0; i < 9; i++, Host.Run(timer / 2)) shown.Add(message.title.text + " " + message.description.text);
        // Bob at rank 1 pays +10x5, Cy at rank 3 +10x2, and Di at rank 9 gets the plain +7.
        var expected = new[] { "You killed Bob! +10x5", "You killed Cy! +10x2", "You killed Di! +7", " You are annihilated!" };
        Assert.Equal(expected.SelectMany(m => new[] { m, m }).Append(" "), shown);
        Assert.False(message.title.gameObject.activeSelf);
    }

    /// <summary>
    /// Compares within 0.001 to allow for float rounding.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);

    [Fact]
    public void TheStickIsClampedToItsRimAndSendsOneEventAfterRelease()
    {
        PlayerFleet player = Play.Run();
        var sent = new List<AnalogData>();
        AnalogController.AnalogStickAction listener = (type, data) => { if (type == AnalogType.L_CONTROL) sent.Add(data); };
        AnalogController.OnAnalogstickValueChange += listener;

        TouchScreen.Stick(true, -300, -400);
        Host.Frame();
        // A drag of (-300, -400), length 500, is clamped to the 100-unit rim: the knob sits at
        // (-60, -80) and the axes read (-0.6, -0.8).
        Near(new Vector2(-60, -80), SceneBuilder.leftStick.transform.localPosition);
        Near(new Vector2(-0.6f, -0.8f), sent.Last().axes);
        TouchScreen.Stick(true, 30, 40);
        Host.Frame();
        Near(new Vector2(0.3f, 0.4f), sent.Last().axes);

        TouchScreen.Release(true);
        int count = sent.Count;
        Host.Run(1);
        AnalogController.OnAnalogstickValueChange -= listener;
        // Release sends its inactive event at once and nothing follows in the next second.
        Assert.Equal(count, sent.Count);
        Assert.False(sent.Last().isActive);
        Assert.Equal(Vector3.zero, SceneBuilder.leftStick.transform.localPosition);
        // The knob recentres, but the heading keeps the last drag (30, 40) normalised to (0.6,
        // 0.8).
        Near(new Vector2(0.6f, 0.8f), player.moveDirection);
    }

    [Fact]
    public void UpdateStatsAddsTotalsAndKeepsOnlyBetterBests()
    {
        GameManager gm = Play.Start();
        // Arguments are score, kills, ships destroyed, max fleet size and session time, as the
        // totals and bests below show.
        gm.UpdateStats(100, 3, 10, 20, 30.5f);
        gm.UpdateStats(50, 5, 4, 25, 12f);
        // Totals add up: kills 3 + 5, ships destroyed 10 + 4, and play time 30.5 + 12.
        Assert.Equal((8, 14, 42.5f), (gm.totalKills, gm.totalShipsDestroyed, gm.totalPlayTime));
        Assert.Equal((100, 5, 10, 25, 30.5f), (gm.bestScore, gm.bestKills, gm.bestShipsDestroyed, gm.bestMaxFleetSize, gm.bestSessionTime));
        // The last score is the latest 50, and the best survival time shows 30.5 cut to "30".
        Assert.Equal(("50", "100", "30"), (gm.lastScoreText.text, gm.bestScoreText.text, gm.bestSurvivalTimeText.text));
        // A best is posted only when it improves, so the second call adds just BestKill 5.
        Assert.Equal(new[] { "Highscore 100", "BestKill 3", "ShipDestroyed 10", "SurvivalTime 30", "BestKill 5" }, SocialPlatformsManager.instance.posted);
    }

    [Fact]
    public void BulletsRemoveEnemyShipsPassThroughGhostsAndBreakAsteroids()
    {
        PlayerFleet player = Play.Run(ais: 1);
        GameManager gm = GameManager.instance;
        AIFleet ai = gm.afs.fleets[0];
        Play.MoveAstroids(i => new Vector2(1000, 1000));
        Ship target = ai.fh.shipsList[0];
        Vector2 at = target.transform.position;

        // Ghost ships let the player's bullet pass, and the AI's own bullet leaves its ship too.
        // PurgeBulletsInSpawningZone clears each leftover bullet before the next shot.
        ai.fh.shipsList.ForEach(ship => ship.GhostMode(true));
        gm.bs.CreateBullet(player, at, Vector2.right, 0.01f);
        Host.Frame();
        Assert.Contains(target, ai.fh.shipsList);
        gm.bs.PurgeBulletsInSpawningZone(at);
        target.GhostMode(false);
        gm.bs.CreateBullet(ai, at, Vector2.right, 0.01f);
        Host.Frame();
        Assert.Contains(target, ai.fh.shipsList);
        gm.bs.PurgeBulletsInSpawningZone(at);
        gm.bs.CreateBullet(player, at, Vector2.right, 0.01f);
        Host.Frame();
        Assert.DoesNotContain(target, ai.fh.shipsList);
        // A real hit removes the ship, records the player as last hitter and counts one ship
        // destroyed.
        Assert.Same(player, ai.lastHitter);
        Assert.Equal(1, player.shipsDestroyed);

        Transform astroid = gm.astroidSpace.transform.GetChild(0);
        astroid.position = new Vector2(500, 500);
        int score = player.score;
        gm.bs.CreateBullet(player, new Vector2(500, 500), Vector2.right, 0.01f);
        Host.Frame();
        Assert.Equal(score + Values.instance.ShipScoreValue, player.score);
        // A broken asteroid pays ShipScoreValue and is put back within the area.
        Assert.True(astroid.position.x <= Values.instance.AreaSize);
    }

    [Fact]
    public void PerceptionHeadsHomeFromTheBorderFleesChasesAndPrefersEnemies()
    {
        GameManager gm = Play.Start(ais: 2);
        AIFleet ai = gm.afs.fleets[0], other = gm.afs.fleets[1];
        Perception perception = ai.transform.GetChild(1).GetComponent<Perception>();
        Play.MoveAstroids(i => i == 0 ? new Vector2(0, -5) : new Vector2(1000, 1000));
        Play.MoveFleet(ai, Vector2.zero);
        Play.MoveFleet(other, new Vector2(50, 50));

        // With the other fleet out of range, the direction points at the nearest asteroid and no
        // enemy is set.
        Assert.Equal(new Vector2(0, -5), perception.GetDirection());
        Assert.Null(perception.closestEnemy);
        Play.MoveFleet(other, new Vector2(6, 0));
        // An enemy 6 units off wins over the asteroid 5 units off. Fleeing flips the direction,
        // and chasing points at the enemy again.
        Assert.Equal(new Vector2(6, 0), perception.GetDirection());
        Assert.Same(other.transform.GetChild(1).GetComponent<Pivot>(), perception.closestEnemy);
        ai.flee = true;
        Assert.Equal(new Vector2(-6, 0), perception.GetDirection());
        ai.flee = false;
        ai.chasePK = true;
        Assert.Equal(new Vector2(6, 0), perception.GetDirection());
        Play.Tap("Play");
        Play.MoveFleet(ai, Vector2.zero);
        Play.MoveFleet(gm.playerFleet, new Vector2(0, 3));
        ai.flee = false;
        // Once a run starts, the player 3 units away is chosen over the AI 6 units away.
        Assert.Equal(new Vector2(0, 3), perception.GetDirection());
        Play.MoveFleet(ai, new Vector2(Values.instance.AreaSize + 2, 0));
        // Past the border the direction points straight back to the origin.
        Assert.Equal(new Vector2(-Values.instance.AreaSize - 2, 0), perception.GetDirection());
    }

    [Fact]
    public void PlayerKillersChaseThenFleeThePlayer()
    {
        PlayerFleet player = Play.Run(ais: 1);
        AIFleet ai = GameManager.instance.afs.fleets[0];
        Play.Flags(ai, AIFleet.AIType.PlayerKiller);
        player.ChangeDirection(Vector2.zero);
        Play.MoveFleet(ai, (Vector2)player.fh.transform.position + new Vector2(8, 0));

        Host.Frame();
        // A player killer 8 units from the player chases first, then flees after
        // PlayerKillerChaseTimer.
        Assert.True(ai.chasePK && !ai.flee);
        Host.Run(Values.instance.PlayerKillerChaseTimer + 0.1f);
        Assert.True(ai.flee && !ai.chasePK);
    }

    [Fact]
    public void ManualAddersTurnPendingUnitsIntoShipsOnTheirTimer()
    {
        GameManager gm = Play.Start(ais: 1);
        AIFleet ai = gm.afs.fleets[0];
        Play.Flags(ai, AIFleet.AIType.ManualShipAdder);
        Play.MoveFleet(ai, Vector2.zero);
        Play.MoveAstroids(i => new Vector2(1000, 1000));
        // Initialize turns off AutoAddShips for a manual adder.
        ai.Initialize(Vector2.right);
        Assert.False(ai.AutoAddShips);
        Host.Frame();

        int ships = ai.fh.shipsList.Count;
        ai.counter = 5;
        ai.tempCounter = 0;
        // Raising the counter does not add a ship at once; it appears only within 0.2 seconds
        // either side of AIAddShipTimer.
        ai.IncreaseCounter();
        Assert.Equal(ships, ai.fh.shipsList.Count);
        Host.Run(Values.instance.AIAddShipTimer - 0.2f);
        Assert.Equal(ships, ai.fh.shipsList.Count);
        Host.Run(0.4f);
        Assert.Equal(ships + 1, ai.fh.shipsList.Count);
    }

    [Fact]
    public void AGhostRespawnsInViewBlinkingWithItsNewName()
    {
        GameManager gm = Play.Start(ais: 1);
        AIFleet ai = gm.afs.fleets[0];
        Play.Flags(ai, AIFleet.AIType.Ghost);
        Play.MoveFleet(ai, Vector2.zero);
        // The ghost time is shortened so the respawn ghost mode ends within this test.
        Values.instance.GhostModeTime = 0.3f;
        Host.Run(0.6f);

        Play.Kill(ai, null);
        Host.Frame();
        // The ghost respawns in the camera's view with its name on the plate and the initial ship
        // count, all in ghost mode.
        Assert.True(FollowingCamera.instance.IsInsideOfLOD(ai.fh.transform.position));
        Assert.Equal(ai.name, ai.namePlate.text);
        Assert.Equal(Values.instance.InitialShipCountInAFleet, ai.fh.shipsList.Count);
        Assert.True(ai.ghostMode);
        Assert.All(ai.fh.shipsList, ship => Assert.True(ship.isGhost));
        Host.Run(0.1f);
        // A tenth of a second later at least one ship is drawn at half alpha.
        Assert.Contains(0.5f, ai.fh.shipsList.Select(ship => ship.spriteRenderer.color.a));

        Host.Run(0.3f);
        Assert.False(ai.ghostMode);
        Assert.All(ai.fh.shipsList, ship => Assert.False(ship.isGhost));
        Assert.DoesNotContain("Exception", Play.log.ToString());
    }

    [Fact]
    public void FleetsAreRankedByScoreAndTheSpawnZoneIsPurged()
    {
        GameManager gm = Play.Start(ais: 3);
        for (int i = 0; i < 3; i++) gm.afs.fleets[i].score = 1000 * i;
        Host.Run(1.1f);
        // Ranks follow score from the top, so the fleet with 2000 is first and the one with 0
        // third.
        Assert.Equal(new[] { 3, 2, 1 }, gm.afs.fleets.Select(ai => ai.rankNo));

        Play.Flags(gm.afs.fleets[0]);
        Play.MoveFleet(gm.afs.fleets[0], new Vector2(3, 3));
        // The purge around the origin moves the flagless fleet at (3, 3) out of the spawning
        // radius.
        gm.PurgeAIsAndSpawnAstroidsAroundPlayerRespawn(Vector2.zero);
        gm.bs.CreateBullet(gm.afs.fleets[1], new Vector2(-5, -5), Vector2.right, 0);
        Host.Frame();
        Assert.True(((Vector2)gm.afs.fleets[0].fh.transform.position).magnitude > Values.instance.SpawningZoneRadius);
        Transform bullets = gm.bs.transform;
        // Even a bullet created after the purge call at (-5, -5) is inactive after the next frame.
        Assert.DoesNotContain(Enumerable.Range(0, bullets.childCount).Select(bullets.GetChild), b => b.gameObject.activeSelf && ((Vector2)b.position - new Vector2(-5, -5)).magnitude < 1);
    }
}
