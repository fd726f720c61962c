// Stand-in for the ad service's manager: it shows no ads and only logs what is asked of it.
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public void StartCountDown()
    {
        Debug.Log("AdManager: count-down started");
    }

    public void ShowInterstitialAd()
    {
        Debug.Log("AdManager: interstitial ad requested");
    }
}
