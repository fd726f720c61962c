/*
 * Keeps one live instance and announces screen switches: ChangeScreen saves the old screen, stores
 * the new one, then raises OnScreenChanged with both.
 */
using UnityEngine;

/// <summary>
/// Tells every screen which one is shown; the game starts on First.
/// </summary>
public class UIScreenController : MonoBehaviour
{
    public static UIScreenController instance = null;

    public delegate void ScreenChangeAction(UIScreenType current, UIScreenType previous);
    public static event ScreenChangeAction OnScreenChanged;

    public UIScreenType current;

    void Awake()
    {
        if (instance == null) instance = this;
        else Destroy(this.gameObject);
    }

    void Start()
    {
        // current starts at First, the enum's first member, so this call reports First as both
        // screens unless the Inspector set another.
        ChangeScreen(UIScreenType.First);
    }

    public void ChangeScreen(UIScreenType type)
    {
        UIScreenType previous = current;
        current = type;

        if (OnScreenChanged != null)
        {
            OnScreenChanged(current, previous);
        }
    }
}
