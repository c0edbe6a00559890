// Stand-in for the ad service, which is not rebuilt here: no ad network and no rewarded video.
using UnityEngine;

public enum Location { MoreGames }

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void ShowAds(Location location)
    {
        Debug.Log("No ad network here for " + location);
    }

    public bool ShowAdsReward()
    {
        return false;
    }
}
