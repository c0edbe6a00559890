using UnityEngine;
using UnityEngine.UI;


public class ScreenFader : MonoBehaviour
{
    public float fadeSpeed = 1.5f;
    public float showLogoDelay = 5f;
    public string nextLevelName;


    private Image image;
    /// <summary>
    /// Both colours are white and differ only in alpha, 0 against 255.
    /// </summary>
    private Color32 colorWhite = new Color32(255,255,255,0);
    private Color32 colorBlack = new Color32(255, 255, 255, 255);
    private bool up = true;

    void Awake()
    {
        image = GetComponent<Image>();
        image.color = colorWhite;
        Invoke("ShowLogo", showLogoDelay);
    }

    void ShowLogo()
    {
        up = false;
    }

    void Update()
    {
        if (up)
        {
            // t grows with time since startup and reaches 1 after about 0.67 s at fadeSpeed 1.5.
            // From then on the colour jumps straight to the target.
            image.color = Color32.Lerp(image.color, colorBlack, fadeSpeed * Time.time);
        }
        else
        {
            image.color = Color32.Lerp(image.color, colorWhite, fadeSpeed * Time.time);
            // The load is requested every frame once alpha is at or below 0.01, until the scene
            // changes.
            if(image.color.a <= 0.01f)
            {
                if(nextLevelName != null && !nextLevelName.Equals(string.Empty))
                Application.LoadLevel(nextLevelName);
            }
        }
    }
}
