/*
 * Main-menu button handlers. Most load a scene whose name is set in the inspector, one asks the
 * ads manager for more games, and two open external pages, logging instead when their field is
 * empty.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
    public string playLevel;
    public string freeRideLevel;
    public string exitLevel;
    public string garageLevel;
    public string bundleIdentifier;
    public string socialGroupLink;

    public void OnBtnPlay()
    { 
        Application.LoadLevel(playLevel);
    }

    public void OnBtnMore()
    {
        // Skipped when no ads manager instance exists.
        if (AdsManager.Instance)
        {
            AdsManager.Instance.ShowAds(Location.MoreGames);
        }
    }

    public void OnBtnRate()
    {
        // An empty bundle identifier only logs; otherwise the store details page for that
        // identifier opens.
        if (bundleIdentifier != string.Empty && !bundleIdentifier.Equals(string.Empty))
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleIdentifier);
        }
        else
        {
            Debug.Log("Google Play Game Link not defined");
        }       
    }

    /// <summary>
    /// Level.OnBtnLevel's message, sent to the level-select scene's object tagged MAIN.
    /// </summary>
    public void OnBtnLevelPressed(GameObject level)
    {
        // The scene name comes from the pressed button's Level component.
        Application.LoadLevel(level.GetComponent<Level>().levelName);
    }

    public void OnBtnGarage()
    {
        Application.LoadLevel(garageLevel);
    }

    public void OnBtnExit()
    {
       Application.LoadLevel(exitLevel);
    }

    public void OnBtnFreeRide()
    {
        Application.LoadLevel(freeRideLevel);
    }

    public void OnBtnJoin()
    {
        // Same empty check as OnBtnRate, but this field holds a full address and is used as it is.
        if (socialGroupLink != string.Empty && !socialGroupLink.Equals(string.Empty))
        {
            Application.OpenURL(socialGroupLink);
        }
        else
        {
            Debug.Log("Social Group Link not defined");
        }
    }
}
