/*
 * Pairs an Animator with a shown flag, so Show and Hide each play their animation only on a real
 * change of state.
 */
using System;
using UnityEngine;

[Serializable]
public class AnimatorInfo
{
    public Animator anim;
    public bool isShowed;

    public void Show()
    {
        if (!isShowed)
        {
            isShowed = true;
            anim.Play("Show");
        }
    }
    public void Hide()
    {
        if(isShowed)
        {
            anim.Play("Hide");
            isShowed = false;
        }
    }
}
