using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cycles through GameManager.instance.colorList and saves the chosen index under "Player Color".
/// </summary>
public class ColorSelection : MonoBehaviour {
    int colorCount; 
    public GameObject pColorImage;
    
    // Use this for initialization
    void Start ()
    {
        // Defaults to index 0 when nothing is saved.
        colorCount = PlayerPrefs.GetInt("Player Color");
        pColorImage.GetComponent<Image>().color = GameManager.instance.colorList[colorCount];
    }
	
	public void getNextColor()
    {
        // Wraps from the last colour back to the first; getPrevColor wraps the other way.
        if (colorCount == GameManager.instance.colorList.Count - 1)
        {
            colorCount = 0;
        }
        else 
        {
            colorCount++;
        }
        PlayerPrefs.SetInt("Player Color", colorCount);
        pColorImage.GetComponent<Image>().color = GameManager.instance.colorList[colorCount];
    }
    public void getPrevColor()
    {
        if (colorCount == 0)
        {
            colorCount = GameManager.instance.colorList.Count - 1;
        }
        else
        {
            colorCount--;
        }
        PlayerPrefs.SetInt("Player Color", colorCount);
        pColorImage.GetComponent<Image>().color = GameManager.instance.colorList[colorCount];
    }

}
