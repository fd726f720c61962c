// Stand-in for the leaderboard service: keeps and prints the posted values. No sign-in, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public class SocialPlatformsManager : MonoBehaviour
{
    public static SocialPlatformsManager instance;

    public readonly List<string> posted = new List<string>();

    void Awake()
    {
        instance = this;
    }

    public void SendHighscore(int score) => Post("Highscore", score);
    public void SendBestKill(int kills) => Post("BestKill", kills);
    public void SendShipDestroyed(int ships) => Post("ShipDestroyed", ships);
    public void SendSurvivalTime(int seconds) => Post("SurvivalTime", seconds);

    void Post(string leaderboard, int value)
    {
        posted.Add(leaderboard + " " + value);
        Debug.Log("Leaderboard " + leaderboard + ": " + value);
    }
}
