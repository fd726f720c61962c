/*
 * Drives the game end to end through the scene that Play loads, with one test per job. Most tests
 * begin with Play.Reset, Play.Start or Play.Run. These clear prefs and the analytics event list,
 * seed the random generator, capture the console and build scene 0. The tests then tap buttons,
 * move the touch sticks or step Host frames, and read back texts, prefs, fleets, logged lines and
 * GameAnalytics.events. GameManager.instance, SceneBuilder lookups and the event lists are static
 * and shared, so the tests run one at a time and each starts by resetting or reloading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using SecretIO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job the game does, through the scene as the start builds it.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Counts the active children of a pool transform, which these tests read as the number of
    /// bullets or indicators currently in flight.
    /// </summary>
    static int Flying(Transform pool) => Enumerable.Range(0, pool.childCount).Count(i => pool.GetChild(i).gameObject.activeSelf);

    [Fact]
    public void StartShowsTheStoredStatsTheSavedNameAndAIsNamedFromTheList()
    {
        // Reset comes first because Play.Load alone keeps prefs, so the values set next are what
        // the start reads.
        Play.Reset();
        PlayerPrefs.SetInt("Best Score", 42);
        PlayerPrefs.SetFloat("Last Session Time", 59.9f);
        PlayerPrefs.SetString("Player Name", "Zed");
        // Load sets the AI count after the scene is built but before its first frame, which is why
        // three fleets exist when checked below.
        GameManager gm = Play.Load(ais: 3);

        Assert.Equal("42", gm.bestScoreText.text);
        // A stored 59.9 seconds shows as "59", so the survival time is cut to whole seconds, not
        // rounded.
        Assert.Equal("59", gm.lastSurvivalTimeText.text);
        Assert.Equal("Zed", SceneBuilder.inputs["NameInput"].text);
        // Every AI nameplate must be one line of the nick-name file copied beside the test binary.
        string[] names = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "nickNames.txt"));
        Assert.Equal(3, gm.afs.fleets.Count);
        Assert.All(gm.afs.fleets, ai => Assert.Contains(ai.namePlate.text, names));
    }

    [Fact]
    public void PlaySavesTheNameAndSpawnsTheFleetInAClearedZone()
    {
        GameManager gm = Play.Start(ais: 12);
        // The colour index is written after the start but before Play is tapped, so the fleet
        // picks it up when it spawns.
        PlayerPrefs.SetInt(GameManager.prefsColor, 3);
        SceneBuilder.inputs["NameInput"].text = "Ace";
        // Tap only runs the click inside a frame, so a further frame is stepped before the new
        // fleet is read.
        Play.Tap("Play");
        Host.Frame();

        PlayerFleet player = gm.playerFleet;
        // The spawn point is the fleet's second child, which Play.MoveFleet keeps in step with the
        // handler.
        Vector2 spawn = player.transform.GetChild(1).position;
        float zone = Values.instance.SpawningZoneRadius;
        Assert.Equal("Ace", gm.PlayerName);
        Assert.Equal("Ace", player.namePlate.text);
        Assert.Equal(10, player.fh.shipsList.Count);
        Assert.All(player.fh.shipsList, ship => Assert.Equal(gm.colorList[3], ship.spriteRenderer.color));
        // Ghosts respawn in view of the camera, so only the others stay out of the zone.
        Assert.All(gm.afs.fleets.Where(ai => !ai.types[(int)AIFleet.AIType.Ghost]), ai => Assert.True(((Vector2)ai.fh.transform.position - spawn).magnitude > zone));
        Transform astroids = gm.astroidSpace.transform;
        // At least fillCount asteroids must lie within the spawning radius of the player's spawn
        // point.
        Assert.True(Enumerable.Range(0, astroids.childCount).Count(i => ((Vector2)astroids.GetChild(i).position - spawn).magnitude <= zone) >= gm.astroidSpace.fillCount);
        Assert.Equal(UIScreenType.Map, UIScreenController.instance.current);
        Assert.Contains("UI_Button_MM_Play", GameAnalytics.events);
    }

    [Fact]
    public void TheLeftStickSteersAndAReleasedStickKeepsTheHeading()
    {
        PlayerFleet player = Play.Run();
        // The first argument picks the stick: false is the right, shooting stick and true the
        // left, steering one.
        TouchScreen.Stick(false, 30, 0);
        TouchScreen.Stick(true, 60, 0);
        Vector2 handler = player.fh.transform.position;
        Vector2 ship = player.fh.shipsList[0].transform.position;
        // After one second the handler must have moved more than 4 units right with under 0.2 of
        // vertical drift. The pivot child stays within about 0.32 units of it, and the lead ship
        // has moved more than 3 units.
        Host.Run(1);
        Assert.Equal(Vector2.right, player.moveDirection);
        Vector2 moved = (Vector2)player.fh.transform.position - handler;
        Assert.True(moved.x > 4 && Math.Abs(moved.y) < 0.2f);
        Assert.True((player.fh.transform.position - player.transform.GetChild(1).position).sqrMagnitude < 0.1f);
        Assert.True(player.fh.shipsList[0].transform.position.x - ship.x > 3);

        // Releasing the left stick must not reset the heading to zero.
        TouchScreen.Release(true);
        Host.Run(0.5f);
        Assert.Equal(Vector2.right, player.moveDirection);
    }

    [Fact]
    public void TheRightStickAndAutoShootFireOneBulletPerShipEachCoolDown()
    {
        PlayerFleet player = Play.Run();
        Transform bullets = GameManager.instance.bs.transform;
        // Asteroids are moved far away so no bullet stops early on one and changes the count.
        Play.MoveAstroids(i => new Vector2(1000, 1000));

        TouchScreen.Stick(false, 30, 0);
        // A single press fires at once: ten bullets, one per starting ship, and one bullet
        // indicator.
        Assert.Equal(10, Flying(bullets));
        Assert.Equal(1, Flying(BulletIndicatorSpace.instance.transform));
        // Still exactly ten after half a second, so no second volley has come yet and the first is
        // still flying.
        Host.Run(0.5f);
        Assert.Equal(10, Flying(bullets));
        TouchScreen.Release(false);
        Host.Run(1);
        // One second after release, every bullet has expired.
        Assert.Equal(0, Flying(bullets));

        GameManager.instance.AutoShoot = true;
        Host.Frame();
        Assert.Equal(10, Flying(bullets));
        Host.Run(0.5f);
        Assert.Equal(10, Flying(bullets));
    }

    [Fact]
    public void BrokenAsteroidsAddScoreAndShipsOrWaitForAutoGrow()
    {
        GameManager gm = Play.Start();
        // With AutoAdd off, points pile up in the counter instead of becoming ships, so the fleet
        // stays at ten.
        gm.AutoAdd = false;
        Play.Tap("Play");
        Host.Frame();
        PlayerFleet player = gm.playerFleet;
        player.ChangeDirection(Vector2.right);
        Vector2 at = player.fh.transform.position;
        // Lays the asteroids in a grid ahead of the fleet. i/20 picks a column 0.5 apart from 6
        // units ahead and i%20 a row 0.5 apart from 5 below. For example, i = 21 lands at (6.5,
        // -4.5) from the fleet.
        Play.MoveAstroids(i => at + new Vector2(6 + i / 20 * 0.5f, i % 20 * 0.5f - 5));

        player.Shoot();
        Host.Run(1);
        Assert.True(player.score >= 3);
        Assert.Equal(player.score, player.tempCounter);
        Assert.Equal(10, player.fh.shipsList.Count);

        // The expected size is taken before AutoGrow is tapped, from what the pending units can
        // buy.
        int expected = 10 + player.HowManyShipsICanGet();
        Play.Tap("AutoGrow");
        Assert.True(expected > 10);
        Assert.Equal(expected, player.fh.shipsList.Count);
    }

    [Fact]
    public void AFleetEmptiedByThePlayerDiesPaysItsKillerAndRespawns()
    {
        PlayerFleet player = Play.Run(ais: 1);
        AIFleet ai = GameManager.instance.afs.fleets[0];
        // Flags with no types clears every AIType flag, so the fleet has none of the special
        // behaviours.
        Play.Flags(ai);
        Play.MoveFleet(ai, (Vector2)player.fh.transform.position + new Vector2(0, 5));
        Host.Run(0.6f);

        string victim = ai.name;
        int ships = ai.fh.shipsList.Count;
        int before = player.score;
        // Victim score 300 at rank 3 pays 30 times 2, which is the +60 and the "+30x2" text
        // checked below.
        ai.score = 300;
        ai.rankNo = 3;
        Play.Kill(ai, player);
        Host.Frame();

        Assert.Equal(before + 60, player.score);
        Assert.Equal(1, player.killCount);
        Assert.Equal(ships, player.shipsDestroyed);
        UINotifier notifier = Play.OnCanvas<UINotifier>();
        Assert.Equal("You killed " + victim + "!", notifier.normalMessage.title.text);
        Assert.Equal("+30x2", notifier.normalMessage.description.text);
        // The emptied fleet has respawned with ships of its own.
        Assert.True(ai.fh.shipsList.Count > 0);
        Assert.DoesNotContain("Exception", Play.log.ToString());
    }

    [Fact]
    public void LeavingTheFieldWarnsCountsDownAndKills()
    {
        PlayerFleet player = Play.Run();
        UINotifier notifier = Play.OnCanvas<UINotifier>();
        // The player starts one unit inside the area edge, heading outwards.
        Play.MoveFleet(player, new Vector2(Values.instance.AreaSize - 1, 0));
        player.ChangeDirection(Vector2.right);

        Host.Run(0.5f);
        Assert.Equal("Warning! Return The Field", notifier.warningMessage.title.text);
        while (!notifier.dangerMessage.title.gameObject.activeSelf) Host.Frame();
        Assert.False(notifier.warningMessage.title.gameObject.activeSelf);
        Assert.Equal("Danger! Return The Field!", notifier.dangerMessage.title.text);

        // Back on the border, then out again before the first countdown ends: only the new one runs.
        Play.MoveFleet(player, new Vector2(Values.instance.AreaSize + 1, 0));
        // Stepping out again hides the danger message at once, before a fresh countdown shows it
        // again.
        Host.Frame();
        Assert.False(notifier.dangerMessage.title.gameObject.activeSelf);
        while (!notifier.dangerMessage.title.gameObject.activeSelf) Host.Frame();

        // With half a second left the description reads "0.5 sec"; 0.6 seconds more pass the end
        // and kill the player.
        Host.Run(Values.instance.OutOfMapTimer - 0.5f);
        Assert.Equal("Danger! Return The Field!", notifier.dangerMessage.title.text);
        Assert.Equal("0.5 sec", notifier.dangerMessage.description.text);
        Assert.False(GameManager.instance.isPlayerDead);
        Host.Run(0.6f);
        Assert.True(GameManager.instance.isPlayerDead);
        Assert.Equal("You are annihilated!", notifier.normalMessage.description.text);
    }

    [Fact]
    public void DeathSavesTheStatsPostsTheBestsNamesTheKillerAndAPauseEndsTheRun()
    {
        GameManager gm = Play.Start(ais: 1);
        Play.Tap("Play");
        // Three seconds of play make the saved survival time read "3".
        Host.Run(3);
        PlayerFleet player = gm.playerFleet;
        AIFleet ai = gm.afs.fleets[0];
        player.score = 120;
        player.killCount = 2;
        player.shipsDestroyed = 7;
        int aiKills = ai.killCount;
        UINotifier notifier = Play.OnCanvas<UINotifier>();
        // One unit past the area in y is on the border, which raises the warning.
        Play.MoveFleet(player, new Vector2(0, Values.instance.AreaSize + 1));
        Host.Frame();
        Assert.True(notifier.warningMessage.title.gameObject.activeSelf);

        Play.Kill(player, ai);
        Host.Frame();
        // Death hides the border warning that was showing.
        Assert.False(notifier.warningMessage.title.gameObject.activeSelf);
        Assert.True(gm.isPlayerDead);
        Assert.Equal(UIScreenType.MainMenu, UIScreenController.instance.current);
        Assert.Equal(ai.name + " killed you!", notifier.normalMessage.description.text);
        Assert.Equal(aiKills + 1, ai.killCount);
        Assert.Equal("120", gm.bestScoreText.text);
        Assert.Equal("7", gm.lastShipsDestroyedText.text);
        Assert.Equal("3", gm.lastSurvivalTimeText.text);
        // The posts come in this order: score, kills, ships destroyed, then survival time.
        Assert.Equal(new[] { "Highscore 120", "BestKill 2", "ShipDestroyed 7", "SurvivalTime 3" }, SocialPlatformsManager.instance.posted);
        Assert.Contains("GD_PlaySession_Score 120", GameAnalytics.events);

        Play.Tap("MenuPlay");
        Host.Frame();
        Assert.False(gm.isPlayerDead);
        // Pausing during a run ends it, and the last score is the fresh run's 0.
        Host.Pause(true);
        Host.Frame();
        Assert.True(gm.isPlayerDead);
        Assert.Equal("0", gm.lastScoreText.text);
        int events = GameAnalytics.events.Count;
        // A second pause while already dead logs no further events.
        Host.Pause(true);
        Host.Frame();
        Assert.Equal(events, GameAnalytics.events.Count);
    }

    [Fact]
    public void AIFleetsInViewChaseAsteroidsAndShootWhileFarOnesSleep()
    {
        GameManager gm = Play.Start(ais: 2);
        AIFleet near = gm.afs.fleets[0], far = gm.afs.fleets[1];
        Play.Flags(near);
        Play.Flags(far);
        Play.MoveFleet(near, Vector2.zero);
        Play.MoveFleet(far, new Vector2(Values.instance.AreaSize - 5, Values.instance.AreaSize - 5));
        // Only asteroid 0 stays in play, 8 units above the near fleet; the rest are moved far off.
        Play.MoveAstroids(i => i == 0 ? new Vector2(0, 8) : new Vector2(-1000, -1000));
        int score = near.score;

        Host.Run(1.5f);
        Assert.False(near.isSleeping);
        Assert.True(near.score > score);
        // The near fleet has scored and moved upward toward the asteroid.
        Assert.True(near.fh.transform.position.y > 1);
        Assert.True(far.isSleeping);
        Vector3 farStays = far.fh.transform.position;
        Host.Run(1);
        // The far fleet sleeps: it has not moved in a second and its ship sprites are turned off.
        Assert.Equal(farStays, far.fh.transform.position);
        Assert.All(far.fh.shipsList, ship => Assert.False(ship.spriteRenderer.enabled));
    }

    [Fact]
    public void AutoShootAutoAddAndColourPersistAndReportOnlyChanges()
    {
        GameManager gm = Play.Start();
        Assert.False(gm.AutoShoot);
        Assert.True(gm.AutoAdd);
        Play.Tap("AutoShoot");
        Play.Tap("AutoAdd");
        // Setting AutoShoot to true when a tap already turned it on adds no event, so only real
        // changes are reported.
        gm.AutoShoot = true;
        Assert.Equal(new[] { "UI_GP_AutoShoot_ON", "UI_GP_AutoGrow_OFF" }, GameAnalytics.events);

        // The colour preview is found through the ColorSelection on the parent of the NextColor
        // button.
        Image colour = SceneBuilder.buttons["NextColor"].transform.parent.GetComponent<ColorSelection>().pColorImage.GetComponent<Image>();
        // With prefs cleared, PrevColor wraps to index 12, and two NextColor taps from there land
        // on 1, so the index wraps from 12 back to 0.
        Play.Tap("PrevColor");
        Assert.Equal(12, PlayerPrefs.GetInt(GameManager.prefsColor));
        Assert.Equal(gm.colorList[12], colour.color);
        Play.Tap("NextColor");
        Play.Tap("NextColor");
        Assert.Equal(1, PlayerPrefs.GetInt(GameManager.prefsColor));

        // Load without Reset keeps prefs, so the toggles and the colour are restored on the next
        // start.
        gm = Play.Load();
        Assert.True(gm.AutoShoot);
        Assert.False(gm.AutoAdd);
        Assert.Equal(gm.colorList[1], SceneBuilder.buttons["NextColor"].transform.parent.GetComponent<ColorSelection>().pColorImage.GetComponent<Image>().color);
    }

    [Fact]
    public void TheRatePopupComesWhenDueAndItsButtonsDecideWhatFollows()
    {
        Play.Reset();
        PlayerPrefs.SetInt("Session Count", 1);
        GameManager gm = Play.Load();
        // With one stored session the popup is allowed after 61 seconds of play but not after 59.
        Assert.True(RatePopup.instance.CanShowRate(61));
        Assert.False(RatePopup.instance.CanShowRate(59));

        Play.Tap("Play");
        // Moves the session start 100 seconds back so the dying run counts as long enough for the
        // popup.
        gm.playSessionTimeStart -= 100;
        gm.playerFleet.Die();
        Host.Frame();
        Assert.Equal("Show", RatePopup.instance.popupAnim.state);

        Play.Tap("Later");
        Assert.Equal("Hide", RatePopup.instance.popupAnim.state);
        Assert.True(SceneBuilder.buttons["RateMenu"].gameObject.activeSelf);
        for (int i = 0; i < 3; i++) Play.Load();
        // After Later, three more loads are still not enough; an old remind date is what allows
        // the popup again.
        Assert.False(RatePopup.instance.CanShowRate(100));
        RatePopup.instance.RemindDate = "1/1/2000";
        Assert.True(RatePopup.instance.CanShowRate(100));

        Play.Tap("No");
        Assert.False(SceneBuilder.buttons["RateMenu"].gameObject.activeSelf);
        Assert.False(RatePopup.instance.CanShowRate(100));
        // After No, the rate button stays hidden for five loads and returns on the sixth.
        for (int i = 0; i < 5; i++) Play.Load();
        Assert.False(SceneBuilder.buttons["RateMenu"].gameObject.activeSelf);
        Play.Load();
        Assert.True(SceneBuilder.buttons["RateMenu"].gameObject.activeSelf);

        Play.Tap("RateMenu");
        Assert.Equal(RatePopup.RatePopupStatus.Showed, RatePopup.instance.RateStatus);
        Assert.False(SceneBuilder.buttons["RateMenu"].gameObject.activeSelf);
        Play.Tap("Rate");
        // Rate logs the store page it opens for this app's identifier.
        Assert.Contains("OpenURL: market://details?id=" + Application.identifier, Play.log.ToString());
        Assert.Equal(new[] { "RateMyApp_PopupRate_Later", "RateMyApp_PopupRate_No", "RateMyApp_FromMainMenu", "RateMyApp_PopupRate_Yes" }, GameAnalytics.events.Where(e => e.StartsWith("RateMyApp")));
    }

    [Fact]
    public void OnlyTheCurrentScreenShowsAndButtonsPulse()
    {
        Play.Start();
        UIScreen[] screens = Enumerable.Range(0, 3).Select(i => SceneBuilder.canvas.GetChild(i).GetComponent<UIScreen>()).ToArray();
        Assert.Equal(new[] { true, false, false }, screens.Select(s => s.isSelected));
        UIScreenController.instance.ChangeScreen(UIScreenType.MainMenu);
        Assert.Equal(new[] { false, true, false }, screens.Select(s => s.isSelected));
        // ChangeScreen plays Hide on the old screen and Show on the new one, and leaves the third
        // screen's animator untouched.
        Assert.Equal(new[] { "Hide", "Show", null }, screens.Select(s => s.screenAnim.state));

        AnimatorInfo info = new AnimatorInfo { anim = screens[2].screenAnim };
        info.Show();
        info.anim.Play("Other");
        // A second Show while already shown does not replay, so the state set in between survives;
        // Hide twice ends on Hide.
        info.Show();
        Assert.Equal("Other", info.anim.state);
        info.Hide();
        info.Hide();
        Assert.Equal("Hide", info.anim.state);

        Transform play = SceneBuilder.buttons["Play"].transform;
        List<float> scales = new List<float>();
        for (int i = 0; i < 60; i++)
        {
            Host.Frame();
            scales.Add(play.localScale.x);
            Assert.Equal(play.localScale.x, play.localScale.y);
        }
        Assert.InRange(scales.Max(), 1.1f, 1.11f);
        // The Play button pulses with equal x and y scale, peaking between 1.1 and 1.11, never
        // dropping below 0.99, and already shrinking by the sixtieth frame.
        Assert.True(scales.Last() < scales.Max() && scales.Min() >= 0.99f);
        play.gameObject.SetActive(false);
        // Deactivating the button resets its scale to one.
        Assert.Equal(Vector3.one, play.localScale);
    }

    [Fact]
    public void TheBackKeyShowsTheToastThenQuitsOnASecondPress()
    {
        Play.Start();
        CanvasGroup toast = Play.OnCanvas<ExitToast>().toast;
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(1, toast.alpha);
        // The toast fades fully once WaitForExitTime has passed, without quitting.
        Host.Run(Values.instance.WaitForExitTime + 0.1f);
        Assert.Equal(0, toast.alpha);
        Assert.False(Host.quitting);

        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        // Two presses inside the wait window quit. Every press logs a hardware-back event, and the
        // quit logs one more.
        Host.PressKey(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.quitting);
        Assert.Equal(new[] { "APP_HardwareBack", "APP_HardwareBack", "APP_HardwareBack", "APP_Quit" }, GameAnalytics.events);
    }

    [Fact]
    public void TheFPSLabelShowsTheFrameTime()
    {
        Play.Start();
        Host.Run(2);
        // A frame time of 20.0 ms is shown with 1000 / 20 = 50 fps, in a single label.
        Assert.Equal(new[] { "20.0 ms (50 fps)" }, Host.labels);
    }

    [Fact]
    public void PushNotificationsAreLoggedAndAnOpenedOneIsReported()
    {
        Play.Start();
        OneSignal.Deliver("Come back!", new Dictionary<string, object> { ["gift"] = 5 });
        Assert.Contains("HandleNotificationReceived: Come back!", Play.log.ToString());
        // The received notification's extra data is logged as JSON.
        Assert.Contains("additionalData: {\"gift\":5}", Play.log.ToString());
        OneSignal.Open();
        Assert.Equal(new[] { "ApplicationOpenedWithNotification" }, GameAnalytics.events);
    }

    [Fact]
    public void TheMenuAdButtonRequestsAnInterstitial()
    {
        Play.Start();
        Play.Tap("Ad");
        Assert.Contains("interstitial ad requested", Play.log.ToString());
        Assert.Equal(new[] { "AD_Interstitial" }, GameAnalytics.events);
    }

    [Fact]
    public void DirectionButtonsPassZeroToFiveAndReloadRebuildsTheScene()
    {
        GameManager gm = Play.Start();
        List<int> clicked = new List<int>();
        UIEventManager.DirectionButtonClickEvent listener = clicked.Add;
        // The event is static, so the listener is removed again to keep it out of later tests.
        UIEventManager.OnDirectionButtonClick += listener;
        UIEventManager uiEvents = gm.GetComponent<UIEventManager>();
        // Only directions 0 to 5 are passed on; -1 and 6 are dropped.
        foreach (int direction in new[] { -1, 0, 5, 6 }) uiEvents.ClickDirectionButton(direction);
        UIEventManager.OnDirectionButtonClick -= listener;
        Assert.Equal(new[] { 0, 5 }, clicked);

        Play.Tap("Play");
        Play.Tap("Reload");
        Host.Frame();
        // After Reload, the old GameManager compares equal to null, and a new one exists on the
        // first screen with the session count raised to 2.
        Assert.True(gm == null);
        Assert.NotNull(GameManager.instance);
        Assert.True(GameManager.instance.isPlayerDead);
        Assert.Equal(UIScreenType.First, UIScreenController.instance.current);
        Assert.Equal(2, Utils.instance.SessionCount);
    }

    [Fact]
    public void TheTestImageGetsItsOwnRedMaterial()
    {
        Play.Reset();
        Host.RegisterScenes(SceneBuilder.Build);
        // LoadScene is called directly so no frame runs before the shared material is captured.
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Image image = Play.OnCanvas<Test>().test;
        Material shared = image.material;
        Host.Frame();
        // After the first frame the image has its own material tinted red, while the shared one
        // stays white.
        Assert.NotSame(shared, image.material);
        Assert.Equal(Color.white, shared.color);
        Assert.Equal(Color.red, image.material.color);
    }

    [Fact]
    public void RotateTurnsCounterClockwise()
    {
        // Rotating (1, 0) by 90 gives (0, 1), so the angle is in degrees and positive turns
        // counter-clockwise.
        Vector2 turned = GameManager.Rotate(new Vector2(1, 0), 90);
        Assert.Equal(0, turned.x, 5);
        Assert.Equal(1, turned.y, 5);
    }
}
