using System;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Engine state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads scene 0 as the start does, on clean settings and a fixed seed, and keeps what the game logs.
/// </summary>
static class Play
{
    public static StringWriter log;

    public static void Reset()
    {
        PlayerPrefs.DeleteAll();
        GameAnalytics.events.Clear();
        UnityEngine.Random.InitState(7);
        Console.SetOut(log = new StringWriter());
    }

    /// <summary>
    /// Loads the scene with that many AI fleets and runs its first frame.
    /// </summary>
    public static GameManager Load(int ais = 0)
    {
        Host.RegisterScenes(SceneBuilder.Build);
        SceneManager.LoadScene(0);
        GameManager.instance.afs.count = ais;
        Host.Frame();
        return GameManager.instance;
    }

    public static GameManager Start(int ais = 0)
    {
        Reset();
        return Load(ais);
    }

    /// <summary>
    /// Starts a run from the first screen.
    /// </summary>
    public static PlayerFleet Run(int ais = 0)
    {
        GameManager gm = Start(ais);
        Tap("Play");
        Host.Frame();
        return gm.playerFleet;
    }

    /// <summary>
    /// Taps the button in the next frame, as the start does.
    /// </summary>
    public static void Tap(string button) => Host.Frame(SceneBuilder.buttons[button].onClick.Invoke);

    /// <summary>
    /// The first component of that type on the canvas's children.
    /// </summary>
    public static T OnCanvas<T>()
    {
        for (int i = 0; i < SceneBuilder.canvas.childCount; i++)
        {
            T found = SceneBuilder.canvas.GetChild(i).GetComponent<T>();
            if (found != null) return found;
        }
        return default;
    }

    public static void MoveFleet(Fleet fleet, Vector2 position)
    {
        fleet.fh.transform.position = position;
        fleet.transform.GetChild(1).position = position;
    }

    public static void MoveAstroids(Func<int, Vector2> position)
    {
        Transform astroids = GameManager.instance.astroidSpace.transform;
        for (int i = 0; i < astroids.childCount; i++) astroids.GetChild(i).position = position(i);
    }

    /// <summary>
    /// Gives the AI fleet exactly these AIType flags.
    /// </summary>
    public static void Flags(AIFleet ai, params AIFleet.AIType[] on)
    {
        for (int t = 0; t < ai.types.Length; t++) ai.types[t] = on.Contains((AIFleet.AIType)t);
    }

    public static void Kill(Fleet victim, Fleet killer)
    {
        foreach (Ship ship in victim.fh.shipsList.ToArray()) ShipSpace.instance.RemoveShip(ship, killer);
    }
}
