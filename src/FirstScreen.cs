/*
 * Fills the name field with the stored player name whenever the First screen becomes current.
 * StartGame saves the typed name, calls playerFleet.DelayRespawn(false) and hides this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstScreen : MonoBehaviour
{
    public InputField nameInput;
    public PlayerFleet playerFleet;


    /// <summary>
    /// The static event is subscribed only while this object is enabled, so it is not called after
    /// StartGame hides it.
    /// </summary>
    void OnEnable()
    {
        UIScreenController.OnScreenChanged += UIScreenController_OnScreenChanged;
    }

    void OnDisable()
    {
        UIScreenController.OnScreenChanged -= UIScreenController_OnScreenChanged;
    }

    void UIScreenController_OnScreenChanged(UIScreenType current, UIScreenType previous)
    {
        if (current == UIScreenType.First)
        {
            nameInput.text = GameManager.instance.PlayerName;
        }
    }

    public void StartGame()
    {
        GameManager.instance.PlayerName = nameInput.text;
        playerFleet.DelayRespawn(false);
        this.gameObject.SetActive(false);
    }
}
