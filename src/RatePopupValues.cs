/*
 * Holds two integers set in the Inspector, exposed as read-only properties.
 */
using UnityEngine;

[System.Serializable]
public class RatePopupValues
{

	[SerializeField]
    private int afterSession;
    [SerializeField]
    private int minGameTime;

    public int AfterSession
    {
        get { return afterSession; }
    }
    
    public int MinGameTime
    {
        get { return minGameTime; }
    }
}
