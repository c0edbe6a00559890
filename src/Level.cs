/*
 * Drives one level-select button. At start it decides from a saved completion flag whether the
 * level stays locked, shows the Lock child to match, and on click asks the MAIN-tagged object to
 * load its scene.
 */
using UnityEngine;

public class Level : MonoBehaviour
{    
    public string levelName;
    public bool isLocked;
    public string openingLevelName;

    void Start()
    {
        // Only levels marked locked check the flag. They open when the level named in
        // openingLevelName has saved Complete as 1, as GameController.PlayerWin does.
        if (isLocked)
        {
            int isOpen = 0;
            if (PlayerPrefs.HasKey(openingLevelName + "Complete"))
            {
                isOpen = PlayerPrefs.GetInt(openingLevelName + "Complete");
            }
            if (isOpen == 1)
            {
                isLocked = false;
            }
            else
            {
                isLocked = true;
            }
        }
       
        // Iterating a Transform visits direct children only, so a Lock object deeper down is not
        // toggled.
        foreach (Transform t in transform)
        {
            if (t.gameObject.name == "Lock")
            {
                t.gameObject.SetActive(isLocked);                
            }
        }

        GetComponent<UnityEngine.UI.Button>().interactable = !isLocked;
    }

    public void OnBtnLevel()
    { 
       
         GameObject.FindGameObjectWithTag("MAIN").SendMessage("OnBtnLevelPressed", gameObject);
    }  
}
