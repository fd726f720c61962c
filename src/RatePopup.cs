/*
 * Drives a rate-the-game popup and a rate button on the main menu. The player's answer, the
 * session count at that answer and the reminder date are kept in PlayerPrefs, so they last between
 * runs. Awake fills the texts and wires the popup buttons; each stores a status, sends an
 * analytics event, refreshes the menu button and hides the popup. Callers check CanShowRate after
 * a game and then call ShowPopup, and the menu button is re-evaluated whenever the session count
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class RatePopup : MonoBehaviour
{
    public static RatePopup instance = null;
    private void Awake()
    {
        // The first instance becomes the shared one; any later copy destroys its GameObject.
        if (instance == null) instance = this;
        else if (instance != this) Destroy(gameObject);

        popupAnim.SetFloat("Speed", animSpeed);

        titleText.text = title;
        messageText.text = message;
        rateText.text = rate;
        laterText.text = later;
        noText.text = no;

        rateButton.onClick.AddListener(() => 
        {
            // Rating sets the status to Showed, so the refresh below hides the menu button and
            // CanShowRate stops returning true.
            RateStatus = RatePopupStatus.Showed;
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RateMyApp_PopupRate_Yes");
            Utils_OnSessionCountChanged();
            Application.OpenURL(Utils.StorePageURLRate);
            popupAnim.Play("Hide");
        });

        laterButton.onClick.AddListener(() => 
        {
            RateStatus = RatePopupStatus.Remind;
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RateMyApp_PopupRate_Later");
            // Later stores the current session count and today's date. CanShowRate then waits for
            // enough sessions on a different day, and the refresh shows the menu button at once.
            RateSessionCount = Utils.instance.SessionCount;
            RemindDate = DateTime.Now.ToString("M/d/yyyy");
            Utils_OnSessionCountChanged();
            popupAnim.Play("Hide");
        });

        noButton.onClick.AddListener(() => 
        {
            RateStatus = RatePopupStatus.Ignore;
            // Declining stores the session count, so the menu button comes back only after six
            // more sessions.
            RateSessionCount = Utils.instance.SessionCount;
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RateMyApp_PopupRate_No");
            Utils_OnSessionCountChanged();
            popupAnim.Play("Hide");
        });

        if (rateButtonAtMenu != null)
        {
            rateButtonAtMenu.onClick.AddListener(() =>
            {
                RateStatus = RatePopupStatus.Showed;
                Application.OpenURL(Utils.StorePageURLRate);
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent("RateMyApp_FromMainMenu");
                rateButtonAtMenu.gameObject.SetActive(false);
            });
        }
    }

    public enum RatePopupStatus { None, Showed, Remind, Ignore }

    public int RateSessionCount
    {
        get
        {
            return PlayerPrefs.GetInt("RateSessionCount", 0);
        }
        set
        {
            PlayerPrefs.SetInt("RateSessionCount", value);
        }
    }

    public RatePopupStatus RateStatus
    {
        get
        {
            // The status is parsed from its stored name, and nothing stored reads as None.
            return (RatePopupStatus)Enum.Parse(typeof(RatePopupStatus), PlayerPrefs.GetString("RateStatus", "None"));
         }
        private set
        {
            PlayerPrefs.SetString("RateStatus", value.ToString());
        }
    }

    public string RemindDate
    {
        get
        {
            return PlayerPrefs.GetString("RemindDate", DateTime.Now.ToString("M/d/yyyy"));
        }
        set
        {
            PlayerPrefs.SetString("RemindDate", value);
        }
    }

    private void OnEnable()
    {
        Utils.OnSessionCountChanged += Utils_OnSessionCountChanged;
    }
    
    private void OnDisable()
    {
        Utils.OnSessionCountChanged -= Utils_OnSessionCountChanged;
    }

    private void Utils_OnSessionCountChanged()
    {
        // Example: with status Ignore, SessionCount 12 and RateSessionCount 6, the difference is
        // 6, which meets the threshold and shows the button; at SessionCount 11 the button stays
        // hidden.
        if (rateButtonAtMenu != null)
        {
            if (RateStatus == RatePopupStatus.Remind)
                rateButtonAtMenu.gameObject.SetActive(true);
            else if (RateStatus == RatePopupStatus.Ignore && Utils.instance.SessionCount - RateSessionCount >= 6)
                rateButtonAtMenu.gameObject.SetActive(true);
            else
                rateButtonAtMenu.gameObject.SetActive(false);
        }
    }

    public void ShowPopup()
    {
        popupAnim.Play("Show");
    }

    public bool CanShowRate(float gameLength)
    {
        // The first prompt needs no earlier answer, a game longer than the configured minimum and
        // enough sessions since the stored count, which reads 0 until an answer is saved. For
        // example, SessionCount 5 and AfterSession 3 give 5 - 0 >= 3. A reminder uses its own
        // thresholds and also refuses on the same calendar day that Later was pressed.
        if (RateStatus == RatePopupStatus.None && gameLength > Values.instance.rate.MinGameTime && Utils.instance.SessionCount - RateSessionCount >= Values.instance.rate.AfterSession)
            return true;
        else if(RateStatus == RatePopupStatus.Remind&& gameLength > Values.instance.laterRate.MinGameTime && Utils.instance.SessionCount - RateSessionCount >= Values.instance.laterRate.AfterSession)
        {
            if (!RemindDate.Equals(DateTime.Now.ToString("M/d/yyyy")))
                return true;
        }
        return false;
    }

    public Animator popupAnim;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI messageText;
    public TextMeshProUGUI rateText;
    public TextMeshProUGUI laterText;
    public TextMeshProUGUI noText;
    public Button rateButton;
    public Button laterButton;
    public Button noButton;
    public Button rateButtonAtMenu;
    public float animSpeed = 4;
    private string title = "Do you enjoy playing Shooters.io?";
    private string message = "Your support with ratings and reviews can help us grow the game.";
    private string rate = "Rate Now";
    private string later = "Later";
    private string no = "No, thanks";
}
