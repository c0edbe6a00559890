/*
 * Splash-screen fader. The Image fades in from transparent white, and after showLogoDelay seconds
 * it fades out and then loads nextLevelName if one is set.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScreenFader : MonoBehaviour
{
    public float fadeSpeed = 1.5f;
    public float showLogoDelay = 5f;
    public string nextLevelName;


    private Image image;
    private Color32 colorTransparent = new Color32(255,255,255,0);
    private Color32 colorOpaque = new Color32(255, 255, 255, 255);
    private bool up = true;

    void Awake()
    {
        image = GetComponent<Image>();
        image.color = colorTransparent;
        Invoke("HideLogo", showLogoDelay);
    }

    void HideLogo()
    {
        up = false;
    }

    void Update()
    {
        if (up)
        {
            // Moves fadeSpeed × deltaTime of the remaining gap each frame, about 2.5 % at 60 fps
            // with the default 1.5, so the fade slows as it nears its target.
            image.color = Color32.Lerp(image.color, colorOpaque, fadeSpeed * Time.deltaTime);
        }
        else
        {
            image.color = Color32.Lerp(image.color, colorTransparent, fadeSpeed * Time.deltaTime);
            // Loading starts once alpha drops to 0.01 or below; with an empty name the faded
            // screen just stays.
            if(image.color.a <= 0.01f)
            {
                if(nextLevelName != null && !nextLevelName.Equals(string.Empty))
                Application.LoadLevel(nextLevelName);
            }
        }
    }
}
