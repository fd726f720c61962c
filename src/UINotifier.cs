/*
 * Shows in-game text notices in three UI slots. Kill messages queue on the normal slot and show
 * one at a time for a fixed period, border warnings toggle the warning slot, and leaving the map
 * runs a countdown on the danger slot. Game and screen events arrive through static events that
 * are subscribed only while the object is enabled. Switching to the Map screen empties the queue,
 * stops both coroutines and hides every slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotifierMessage
{
    public string title;
    public string description;
    public NotifierType type;

    public NotifierMessage(NotifierType type, string title, string description)
    {
        this.title = title;
        this.description = description;
        this.type = type;
    }
}

public class UINotifier : MonoBehaviour
{
    public UIMessage normalMessage;
    public UIMessage warningMessage;
    public UIMessage dangerMessage;

    /// <summary>
    /// Holds pending kill messages, and the message being displayed stays at the head until its
    /// period ends.
    /// </summary>
    private Queue<NotifierMessage> messages;
    private WaitForSeconds wfs;
    private WaitForEndOfFrame wfeof;

    void Start()
    {
        messages = new Queue<NotifierMessage>();
        wfeof = new WaitForEndOfFrame();
        // The yield objects are created once and reused by the coroutines; the message period
        // comes from the shared values.
        wfs = new WaitForSeconds(Values.instance.MessageTimer);
    }

    void OnEnable()
    {
        Fleet.OnPlayerKillFleet += PlayerFleet_OnPlayerKillFleet;
        PlayerFleet.OnPlayerOutOfMap += PlayerFleet_OnPlayerOutOfMap;
        PlayerFleet.OnPlayerOnBorder += PlayerFleet_OnPlayerOnBorder;

        UIScreenController.OnScreenChanged += UIScreenController_OnScreenChanged;
    }

    private void UIScreenController_OnScreenChanged(UIScreenType current, UIScreenType previous)
    {
        if(current == UIScreenType.Map)
        {
            if(messages != null) messages.Clear();

            // Stopping by name works here because both coroutines are started by name.
            StopCoroutine("ShowMessageCoroutine");
            StopCoroutine("ShowDangerCoroutine");

            HideMessage(normalMessage);
            HideMessage(warningMessage);
            HideMessage(dangerMessage);
        }
    }

    void OnDisable()
    {
        Fleet.OnPlayerKillFleet -= PlayerFleet_OnPlayerKillFleet;
        PlayerFleet.OnPlayerOutOfMap -= PlayerFleet_OnPlayerOutOfMap;
        PlayerFleet.OnPlayerOnBorder -= PlayerFleet_OnPlayerOnBorder;

        UIScreenController.OnScreenChanged -= UIScreenController_OnScreenChanged;
    }

    private void PlayerFleet_OnPlayerOnBorder(bool onBorder)
    {
        if (onBorder)
            ShowMessage(warningMessage, new NotifierMessage(NotifierType.Warning, "Warning! Return The Field", string.Empty));
        else
            HideMessage(warningMessage);
    }

    private void PlayerFleet_OnPlayerOutOfMap(bool outOfMap)
    {
        // Returning ends the running countdown, so each out-of-map event starts the only one.
        StopCoroutine("ShowDangerCoroutine");
        if (outOfMap)
            StartCoroutine("ShowDangerCoroutine", new NotifierMessage(NotifierType.Danger, "Danger! Return The Field!", string.Empty));
        else
            HideMessage(dangerMessage);
    }

    private void PlayerFleet_OnPlayerKillFleet(string killerName, string victimName, int acquiredScore, int killerRank, int victimRank, bool isPlayer)
    {
        if(isPlayer)
        {
            string msg = string.Empty;
            // The score text shows the bonus factor. A victim of rank 1 worth 50 points shows
            // +10x5, other ranks below 6 worth 40 show +20x2, and the rest show the plain score,
            // such as +40.
            if (victimRank == 1)
                msg = "+" + (acquiredScore / 5) + "x5";
            else if (victimRank < 6)
                msg = "+" + (acquiredScore / 2) + "x2";
            else
                msg = "+" + acquiredScore;

            messages.Enqueue(new NotifierMessage(NotifierType.Message, "You killed " + victimName + "!", msg));
        }
        else
        {
            // A null killer name gives the generic death message.
            if (killerName == null)
                messages.Enqueue(new NotifierMessage(NotifierType.Message, string.Empty, "You are annihilated!"));
            else
                messages.Enqueue(new NotifierMessage(NotifierType.Message, string.Empty, killerName + " killed you!"));
        }

        // A count of 1 means the queue was empty, so no display loop is running; otherwise the
        // running loop will reach the new message.
        if(messages.Count == 1)
            StartCoroutine("ShowMessageCoroutine");
    }

    IEnumerator ShowMessageCoroutine()
    {
        // Each message stays at the head of the queue while it shows for one timer period, and
        // is hidden and dequeued before the next is shown.
        while (messages.Count > 0)
        {
            ShowMessage(normalMessage, messages.Peek());
            yield return wfs;
            
            HideMessage(normalMessage);
            messages.Dequeue();
        }
    }

    IEnumerator ShowDangerCoroutine(NotifierMessage message)
    {
        // The countdown subtracts frame time until remaining drops below zero. For example, a 5
        // second timer shows 5.0 sec, then falling values to one decimal, then 0 sec before the
        // slot hides.
        float remaining = Values.instance.OutOfMapTimer;
        ShowMessage(dangerMessage, message);
        dangerMessage.description.text = remaining.ToString("0.0") + " sec";
        while (remaining >= 0)
        {
            yield return wfeof;
            remaining -= Time.deltaTime;
            dangerMessage.description.text = remaining.ToString("0.0") + " sec";
        }

        dangerMessage.description.text = 0 + " sec";
        HideMessage(dangerMessage);
    }

    private void ShowMessage(UIMessage uiMessage, NotifierMessage message)
    {
        uiMessage.title.text = message.title;
        uiMessage.description.text = message.description;
        uiMessage.title.gameObject.SetActive(true);
        uiMessage.description.gameObject.SetActive(true);
    }

    private void HideMessage(UIMessage uiMessage)
    {
        // Deactivates and clears both texts, so hiding a slot that is already hidden leaves it in
        // the same state.
        uiMessage.title.gameObject.SetActive(false);
        uiMessage.description.gameObject.SetActive(false);
        uiMessage.title.text = string.Empty;
        uiMessage.description.text = string.Empty;
    }
}
