using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;
using TMPro;

public class GameManager : MonoBehaviour
{
    //For Singleton pattern
    public static GameManager instance = null;

    //Pad
    public GameObject RightPad;

    //Player
    public PlayerFleet playerFleet;

    //GamePlayCamera
    public Camera cam;

    /// <summary>
    /// Holds -1 while no finger is steering with the left pad; Awake sets it, so the Inspector
    /// value is never used.
    /// </summary>
    [HideInInspector]
    public int leftPadFingerId;

    //ColorList
    public List<Color> colorList;
    //The main skin color is the second color attached to player fleet and center pivot object of player fleet
    public List<Color> skinColors;

    //List of random names using for the AIs
    public List<string> names;

    //Player stats
    public int lastScore;
    public int lastKills;
    public int bestScore;
    public int bestKills;
    public int lastShipsDestroyed;
    public int bestShipsDestroyed;
    public int lastMaxFleetSize;
    public int bestMaxFleetSize;
    public float lastSessionTime;
    public float bestSessionTime;
    public int totalKills;
    public int totalShipsDestroyed;
    public float totalPlayTime;
    public int playSessionCount;

    //GameAnalytics Design Event Strings
    const string gameAnalyticsSessionScore = "GD_PlaySession_Score";
    const string gameAnalyticsSessionKills = "GD_PlaySession_Kills";
    const string gameAnalyticsSessionShipKills = "GD_PlaySession_ShipDestroys";
    const string gameAnalyticsSessionMaxFleetSize = "GD_PlaySession_MaxFleetSize";
    const string gameAnalyticsSessionPlayTime = "GD_PlaySession_Length";
    const string gameAnalyticsAutoShootTurnedOn = "UI_GP_AutoShoot_ON";
    const string gameAnalyticsAutoShootTurnedOff = "UI_GP_AutoShoot_OFF";
    const string gameAnalyticsAutoAddShipTurnedOn = "UI_GP_AutoGrow_ON";
    const string gameAnalyticsAutoAddShipTurnedOff = "UI_GP_AutoGrow_OFF";
    const string gameAnalyticsAdShort = "AD_Interstitial";
    public const string gameAnalyticsAdBig = "AD_StartBigger";
    const string gameanalyticsPlayButton = "UI_Button_MM_Play";
    public const string gameanalyticsPlayBigButton = "UI_Button_MM_PlayBig";
    public const string gameanalyticsLeaderboard = "UI_Button_MM_Leaderboard";
    public const string gameanalyticsFacebook = "UI_Button_MM_FB";
    public const string gameanalyticsShare = "UI_Button_MM_Share";
    public const string gameanalyticsBackButton = "APP_HardwareBack";
    public const string gameanalyticsAppQuit = "APP_Quit";

    //PlayerPrefs Keys

    //Setting
    const string prefsAutoShoot = "Auto Shoot";
    const string prefsAutoAdd = "Auto Add";
    const string prefPlayerName = "Player Name";

    //Stats
    const string prefsLastScore = "Last Score";
    const string prefsLastKills = "Last Kills";
    const string prefsBestScore = "Best Score";
    const string prefsBestKills = "Best Kills";
    const string prefsLastShipsDestroyed = "Last Ships Destroyed";
    const string prefsBestShipsDestroyed = "Best Ships Destroyed";
    const string prefsLastMaxShipCount = "Last Maximum Ship Count";
    const string prefsBestMaxShipCount = "Best Maximum Ship Count";
    const string prefsLastSessionTime = "Last Session Time";
    const string prefsBestSessionTime = "Best Session Time";
    const string prefsTotalPlayTime = "Total Play Time";
    const string prefsTotalKills = "Total Kills";
    const string prefsTotalShipsDestroyed = "Total Ships Destroyed";
    const string prefsTotalSessionCount = "Play Session Count";

    public const string prefsNoAds = "No Ads";
    public const string prefsColor = "Player Color";

    //Menu Crown Stats
    public TextMeshProUGUI lastScoreText;
    public TextMeshProUGUI lastKillText;
    public TextMeshProUGUI bestScoreText;
    public TextMeshProUGUI bestKillText;
    public TextMeshProUGUI lastShipsDestroyedText;
    public TextMeshProUGUI bestShipsDestroyedText;
    public TextMeshProUGUI lastFleetSizeText;
    public TextMeshProUGUI bestFleetSizeText;
    public TextMeshProUGUI lastSurvivalTimeText;
    public TextMeshProUGUI bestSurvivalTimeText;

    //Current Player Score
    public int playerScore;

    //Script References
    public AIFleetSpace afs;
    public AstroidSpace astroidSpace;
    public BulletSpace bs;

    //Reading and Writing Player Prefs
    public bool AutoShoot
    {
        // A missing key reads as 0, so auto shoot starts off on a fresh install.
        get { return PlayerPrefs.GetInt(prefsAutoShoot, 0) == 1; }
        set
        {
            // The old value is read before writing so the analytics event fires only on a real
            // change; setting the same value twice sends nothing.
            bool previousAutoShoot = this.AutoShoot;
            PlayerPrefs.SetInt(prefsAutoShoot, value ? 1 : 0);
            // The comparison re-reads the stored value rather than trusting value, so it reports
            // what PlayerPrefs actually holds.
            if (previousAutoShoot != this.AutoShoot) AutoShootGameAnalytics(this.AutoShoot);

        }
    }
    public bool AutoAdd
    {
        // Unlike AutoShoot, a missing key defaults to 1, so auto add starts on for new players.
        get { return PlayerPrefs.GetInt(prefsAutoAdd, 1) == 1; }
        set
        {
            // Same change-only pattern as AutoShoot: no event when the stored value is unchanged.
            bool previousAutoAdd = this.AutoAdd;
            PlayerPrefs.SetInt(prefsAutoAdd, value ? 1 : 0);
            if (previousAutoAdd != this.AutoAdd) AutoAddShipGameAnalytics(this.AutoAdd);
        }
    }
    public string PlayerName
    {
        // Falls back to a fixed default name until the player sets one.
        get { return PlayerPrefs.GetString(prefPlayerName, "shooters.io"); }
        set { PlayerPrefs.SetString(prefPlayerName, value); }
    }

    //Player Respawn settings
    private bool shouldPurge;
    public bool isPlayerDead;
    public float playSessionTimeStart;

    //Function called before initialization
    void Awake()
    {
        //Player Status initialization
        isPlayerDead = true;

        //Respawn initialization
        shouldPurge = false;

        //Search for an existing singleton gameobject
        if (instance == null) instance = this;

        //Since there is already a gameobject with singleton, we destroy the new trying gameobject
        else Destroy(this.gameObject);

        //Initialize joystick(left pad) with default value -1
        leftPadFingerId = -1;

        //Initialize color list
        colorList = new List<Color>();
        colorList.Add(new Color(0.235f, 0.545f, 0.855f));
        colorList.Add(new Color(1f, 0.192f, 0.345f));
        colorList.Add(new Color(0.906f, 0.416f, 0.51f));
        colorList.Add(new Color(1f, 0.776f, 0.243f));
        colorList.Add(new Color(0.71f, 1f, 0.333f));
        colorList.Add(new Color(0.333f, 0.851f, 1f));
        colorList.Add(new Color(0.322f, 0.757f, 0.153f));
        colorList.Add(new Color(0.957f, 0.871f, 0.055f));
        colorList.Add(new Color(1.0f, 0, 0.502f));
        colorList.Add(new Color(1f, 0.51f, 0));
        colorList.Add(new Color(0.047f, 0.482f, 0.365f));
        colorList.Add(new Color(0, 1.0f, 0.565f));
        colorList.Add(new Color(0.941f, 1, 0));


        //Initialize names with Resources/nickNames.txt file
        names = new List<string>();
        TextAsset textAsset = Resources.Load<TextAsset>("nickNames");
        // Splitting on "\r" and "\n" separately and dropping empty entries handles both LF and
        // CRLF files without adding blank names.
        string[] fileLines = textAsset.text.Split(new string[] { "\r", "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int j = 0; j < fileLines.Length; ++j)
        {
            names.Add(fileLines[j]);
        }

        //Run StartCountDown of AdManager to optimize ad requests
        GetComponent<AdManager>().StartCountDown();

        //Initialize player score
        playerScore = 0;

        //Sets last, best stats and totals from PlayerPrefs to variables and updates the menu text
        GetStats();
    }

    //Rotate a vector with given degree
    public static Vector2 Rotate(Vector2 rotationVector, float degrees)
    {
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        // x and y are cached because rotationVector.x is overwritten before y is computed.
        // Positive degrees turn counter-clockwise, e.g. (1,0) by 90 gives about (0,1).
        float x = rotationVector.x;
        float y = rotationVector.y;

        rotationVector.x = cos * x - sin * y;
        rotationVector.y = sin * x + cos * y;

        return rotationVector;
    }

    public void GetStats()
    {
        //Reads from PlayerPrefs stats and updates menu crown text
        //Also updates total stats
        lastScore = PlayerPrefs.GetInt(prefsLastScore);
        lastKills = PlayerPrefs.GetInt(prefsLastKills);
        bestScore = PlayerPrefs.GetInt(prefsBestScore);
        bestKills = PlayerPrefs.GetInt(prefsBestKills);
        lastShipsDestroyed = PlayerPrefs.GetInt(prefsLastShipsDestroyed);
        bestShipsDestroyed = PlayerPrefs.GetInt(prefsBestShipsDestroyed);
        lastMaxFleetSize = PlayerPrefs.GetInt(prefsLastMaxShipCount);
        bestMaxFleetSize = PlayerPrefs.GetInt(prefsBestMaxShipCount);
        lastSessionTime = PlayerPrefs.GetFloat(prefsLastSessionTime);
        bestSessionTime = PlayerPrefs.GetFloat(prefsBestSessionTime);
        totalPlayTime = PlayerPrefs.GetFloat(prefsTotalPlayTime);
        totalKills = PlayerPrefs.GetInt(prefsTotalKills);
        totalShipsDestroyed = PlayerPrefs.GetInt(prefsTotalShipsDestroyed);
        playSessionCount = PlayerPrefs.GetInt(prefsTotalSessionCount);

        bestScoreText.text = bestScore.ToString();
        bestKillText.text = bestKills.ToString();
        bestShipsDestroyedText.text = bestShipsDestroyed.ToString();
        bestFleetSizeText.text = bestMaxFleetSize.ToString();
        // Times are cut to whole seconds for display, e.g. 59.9 shows as 59.
        bestSurvivalTimeText.text = ((int)bestSessionTime).ToString();

        lastScoreText.text = lastScore.ToString();
        lastKillText.text = lastKills.ToString();
        lastShipsDestroyedText.text = lastShipsDestroyed.ToString();
        lastFleetSizeText.text = lastMaxFleetSize.ToString();
        lastSurvivalTimeText.text = ((int)lastSessionTime).ToString();
    }

    /// <summary>
    /// Must run before GetStats refreshes the fields, since totals and bests are computed from the
    /// values loaded earlier.
    /// </summary>
    public void UpdateStats(int score, int kills, int shipsDestroyedInThisSession, int maxShipCount, float sessionTime)
    {
        //Saves new stats to PlayerPrefs
        //And sends it to GameAnalytics Design

        PlayerPrefs.SetInt(prefsLastScore, score);
        PlayerPrefs.SetInt(prefsLastKills, kills);
        PlayerPrefs.SetInt(prefsLastShipsDestroyed, shipsDestroyedInThisSession);
        PlayerPrefs.SetInt(prefsLastMaxShipCount, maxShipCount);
        PlayerPrefs.SetFloat(prefsLastSessionTime, sessionTime);
        // Totals add this session to the in-memory totals; if those fields were stale, the stored
        // totals would be off by the missing sessions.
        PlayerPrefs.SetInt(prefsTotalKills, totalKills + kills);
        PlayerPrefs.SetInt(prefsTotalShipsDestroyed, totalShipsDestroyed + shipsDestroyedInThisSession);
        PlayerPrefs.SetFloat(prefsTotalPlayTime, totalPlayTime + sessionTime);

        GameAnalytics.NewDesignEvent(gameAnalyticsSessionScore, score);
        GameAnalytics.NewDesignEvent(gameAnalyticsSessionKills, kills);
        GameAnalytics.NewDesignEvent(gameAnalyticsSessionShipKills, shipsDestroyedInThisSession);
        GameAnalytics.NewDesignEvent(gameAnalyticsSessionMaxFleetSize, maxShipCount);
        GameAnalytics.NewDesignEvent(gameAnalyticsSessionPlayTime, sessionTime);

        //Checks for "Higher is Better" type scoring and updates best stats
        if (score > bestScore)
        {
            PlayerPrefs.SetInt(prefsBestScore, score);
            SocialPlatformsManager.instance.SendHighscore(score);
        }
        if (kills > bestKills)
        {
            PlayerPrefs.SetInt(prefsBestKills, kills);
            SocialPlatformsManager.instance.SendBestKill(kills);
        }
        if (shipsDestroyedInThisSession > bestShipsDestroyed)
        {
            PlayerPrefs.SetInt(prefsBestShipsDestroyed, shipsDestroyedInThisSession);
            SocialPlatformsManager.instance.SendShipDestroyed(shipsDestroyedInThisSession);
        }
        // Fleet size is saved as a best but not posted to a leaderboard.
        if (maxShipCount > bestMaxFleetSize)
        {
            PlayerPrefs.SetInt(prefsBestMaxShipCount, maxShipCount);
        }
        if (sessionTime > bestSessionTime)
        {
            PlayerPrefs.SetFloat(prefsBestSessionTime, sessionTime);
            // The leaderboard gets whole seconds, e.g. 83.7 is posted as 83.
            SocialPlatformsManager.instance.SendSurvivalTime((int)sessionTime);
        }

        //Updates the stat variables from PlayerPrefs and menu text
        GetStats();
    }

    //This function called when auto shoot setting toggled, to check any patterns about auto shoot setting
    public void AutoShootGameAnalytics(bool turnOn)
    {
        if (turnOn)
        {
            GameAnalytics.NewDesignEvent(gameAnalyticsAutoShootTurnedOn);
        }
        else
        {
            GameAnalytics.NewDesignEvent(gameAnalyticsAutoShootTurnedOff);
        }
    }

    //This function called when auto add setting toggled, to check any patterns about auto add setting
    public void AutoAddShipGameAnalytics(bool turnOn)
    {
        if (turnOn)
        {
            GameAnalytics.NewDesignEvent(gameAnalyticsAutoAddShipTurnedOn);
        }
        else
        {
            GameAnalytics.NewDesignEvent(gameAnalyticsAutoAddShipTurnedOff);
        }
    }

    //This function called when player hits button on menu that triggers interstitial ad
    public void ShowShortAd()
    {
        GetComponent<AdManager>().ShowInterstitialAd();
        GameAnalytics.NewDesignEvent(gameAnalyticsAdShort);
    }

    public void PlayerStartGameAnalytics()
    {

        //This function is called when player clicks "Play!" Button on main menu, for GameAnalytics analysis

        GameAnalytics.NewDesignEvent(gameanalyticsPlayButton);
        // This increments the stored count only; the playSessionCount field stays stale until
        // GetStats runs.
        PlayerPrefs.SetInt(prefsTotalSessionCount, PlayerPrefs.GetInt(prefsTotalSessionCount) + 1);
    }

    public void PurgeAIsAndSpawnAstroidsAroundPlayerRespawn(Vector2 position)
    {
        //This function claers all AIs and flying asteroids around player's respawn position

        //It does not execute it through, it sets flag to true and run the code in the next FixedUpdate cycle in order to cool down Garbage Collector of Unity
        shouldPurge = true;
        purgeCenter = position;
    }

    //If game is put into background, app is treated to be quited
    void OnApplicationPause(bool pause)
    {
        // Any pause, including a brief interruption, ends the current run.
        if (pause) playerFleet.Die();
    }

    private Vector2 purgeCenter;
    private void FixedUpdate()
    {
        //Called to execute the purge and spawning operation
        if (shouldPurge)
        {
            // AIs are cleared first, then asteroids placed around the point, then bullets removed;
            // the flag is cleared afterwards so this runs once per request.
            afs.PurgeAIsInSpawningZone(purgeCenter);
            astroidSpace.FillAstroidsAroundRespawnPoint(purgeCenter);
            bs.PurgeBulletsInSpawningZone(purgeCenter);
            shouldPurge = false;
        }
    }
}
