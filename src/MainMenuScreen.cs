/*
 * Fills the name field with the stored player name whenever the MainMenu screen becomes current.
 * StartGame saves the typed name and calls playerFleet.DelayRespawn(false), but this object stays
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScreen : MonoBehaviour
{
    public InputField nameInput;
    public PlayerFleet playerFleet;


    void OnEnable()
    {
        UIScreenController.OnScreenChanged += UIScreenController_OnScreenChanged;
    }

    void OnDisable()
    {
        UIScreenController.OnScreenChanged -= UIScreenController_OnScreenChanged;
    }

    /// <summary>
    /// Only the new screen is checked; previous is ignored.
    /// </summary>
    void UIScreenController_OnScreenChanged(UIScreenType current, UIScreenType previous)
    {
        if (current == UIScreenType.MainMenu)
        {
            nameInput.text = GameManager.instance.PlayerName;
        }
    }

    public void StartGame()
    {
        GameManager.instance.PlayerName = nameInput.text;
        playerFleet.DelayRespawn(false);
    }
}
