/*
 * Quits only on a second Escape press within Values.instance.WaitForExitTime seconds of the first.
 * The first press shows the toast for that window. Every press logs an analytics design event.
 */
using UnityEngine;
using System.Collections;

public class ExitToast : MonoBehaviour
{
    /// <summary>
    /// Created once in Start so each press reuses the same wait object.
    /// </summary>
    WaitForSeconds wfs;

    bool exitPressed;
    public CanvasGroup toast;

    void Start()
    {
        wfs = new WaitForSeconds(Values.instance.WaitForExitTime);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(GameManager.gameanalyticsBackButton);
            if (exitPressed)
            {
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(GameManager.gameanalyticsAppQuit);
                Application.Quit();
            }
            else
            {
                StartCoroutine(WaitandQuit());
            }
        }
    }

    IEnumerator WaitandQuit()
    {
        // exitPressed is true only for the length of the wait, so a press after the toast hides
        // starts a new window.
        exitPressed = true;
        toast.alpha = 1;
        yield return wfs;
        toast.alpha = 0;
        exitPressed = false;
    }
}
