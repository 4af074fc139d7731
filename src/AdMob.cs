using UnityEngine;

/// <summary>
/// Whether ads are shown. Showing them is the ad service's part, which isn't here.
/// </summary>
public class AdMob : MonoBehaviour
{
    public bool noAds;

    void Start()
    {
        CheckNoAdsBought();
    }

    public void CheckNoAdsBought()
    {
        noAds = PlayerPrefs.GetInt("NoAds") == 1;
        Debug.Log(noAds ? "Ads: off" : "Ads: on");
    }
}
