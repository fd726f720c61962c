/*
 * Lets the player step forward or back through GameManager's color list, wrapping around at both
 * ends. Each step saves the index to PlayerPrefs and tints pColorImage with that color. Start
 * restores the saved index, and GetInt returns 0 when none is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSelection : MonoBehaviour {
    int colorIndex; 
    public GameObject pColorImage;
    
    // Use this for initialization
    void Start ()
    {
        colorIndex = PlayerPrefs.GetInt(GameManager.prefsColor);
        pColorImage.GetComponent<Image>().color = GameManager.instance.colorList[colorIndex];
    }
	
	public void getNextColor()
    {
        // With 5 colors, index 4 wraps to 0 here, and getPrevColor wraps 0 back to 4.
        if (colorIndex == GameManager.instance.colorList.Count - 1)
        {
            colorIndex = 0;
        }
        else 
        {
            colorIndex++;
        }
        PlayerPrefs.SetInt(GameManager.prefsColor, colorIndex);
        pColorImage.GetComponent<Image>().color = GameManager.instance.colorList[colorIndex];
    }
    public void getPrevColor()
    {
        if (colorIndex == 0)
        {
            colorIndex = GameManager.instance.colorList.Count - 1;
        }
        else
        {
            colorIndex--;
        }
        PlayerPrefs.SetInt(GameManager.prefsColor, colorIndex);
        pColorImage.GetComponent<Image>().color = GameManager.instance.colorList[colorIndex];
    }

}
