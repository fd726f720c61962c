/*
 * Keeps one live instance that counts sessions in PlayerPrefs: Start adds one to the saved count,
 * which reads as 0 if never stored, then raises OnSessionCountChanged, so listeners added after
 * that Start miss it.
 */
using UnityEngine;

/// <summary>
/// Counts the game's sessions in PlayerPrefs: each start of the game is one more.
/// </summary>
public class Utils : MonoBehaviour
{
    public static Utils instance = null;

    public delegate void SessionCountAction();
    public static event SessionCountAction OnSessionCountChanged;

    const string prefsSessionCount = "Session Count";

    public static string StorePageURLRate
    {
        // Builds a market: scheme link to the store page of this app, keyed by
        // Application.identifier.
        get { return "market://details?id=" + Application.identifier; }
    }

    public int SessionCount
    {
        get { return PlayerPrefs.GetInt(prefsSessionCount, 0); }
        private set { PlayerPrefs.SetInt(prefsSessionCount, value); }
    }

    void Awake()
    {
        if (instance == null) instance = this;
        else Destroy(this.gameObject);
    }

    void Start()
    {
        SessionCount++;

        if (OnSessionCountChanged != null)
        {
            OnSessionCountChanged();
        }
    }
}
