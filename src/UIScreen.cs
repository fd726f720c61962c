/*
 * Base for animated UI screens. Each enabled screen listens for screen changes, plays Show when
 * its type becomes current and plays Hide otherwise. The inspector speed is saved at Start, so a
 * speed changed later is reset the next time the screen hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScreen : MonoBehaviour
{
    public UIScreenType type;
    public Animator screenAnim;
    public bool isSelected;
    public float animSpeed;
    protected float defaultAnimSpeed;

    protected virtual void Start()
    {
        defaultAnimSpeed = animSpeed;
    }

    protected virtual void OnEnable()
    {
        UIScreenController.OnScreenChanged += Handle_OnScreenChange;
    }

    protected virtual void OnDisable()
    {
        UIScreenController.OnScreenChanged -= Handle_OnScreenChange;
    }

    protected virtual void Handle_OnScreenChange(UIScreenType current, UIScreenType previous)
    {
        if (current != type) Hide();
        else Render();
    }

    public virtual void Render()
    {
        screenAnim.SetFloat("Speed", animSpeed);
        isSelected = true;
        screenAnim.Play("Show");
    }

    public virtual void Hide()
    {
        // Only a screen that is shown runs Hide, so screens that are already hidden don't replay
        // the hide animation.
        if(isSelected)
        {
            animSpeed = defaultAnimSpeed;
            screenAnim.SetFloat("Speed", animSpeed);
            screenAnim.Play("Hide");
            isSelected = false;
        }
    }
}
