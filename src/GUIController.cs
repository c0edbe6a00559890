/*
 * Drives the race scene's canvas. It shows and hides the control, pause, HUD, briefing and
 * game-over panels, writes the checkpoint, timer and money text, and runs short timed message and
 * colour coroutines. GameController and PlayerMoney call its public methods on the same object.
 * The control-type buttons reach it through SendMessage, so GameController's SetControlType runs
 * alongside. controlGUICurrent is the shared state: it stays null until a control type is picked,
 * and Pause uses it to decide between the chosen panel and the selector. The Text and Toggle
 * components and the money colour are cached in Awake, so the inspector references must be set by
 * then.
 */
using UnityEngine;
using System.Collections;
using EasyRoads3D;
using UnityEngine.UI;

public class GUIController : MonoBehaviour
{
    public GameObject controlGUICommon;
    public GameObject controlGUI1;
    public GameObject controlGUI2;
    public GameObject controlGUI3;
    public GameObject selectControl;
    public GameObject pauseGUI;
    public GameObject gameOverGUI;
    public GameObject messagesGUI;
    public GameObject hudGUI;
    public GameObject cpCounter;
    public GameObject timer;
    public GameObject money;
    public GameObject hudFreeRide;
    public GameObject hudRace;
    public GameObject briefing;
    public GameObject messages;
    public GameObject restartBtn;
    public GameObject floatingMessages; 
    public GameObject expandingMessages;
    public GameObject toggleConfigGO;
    public GameObject toggleAbsGO;
    public GameObject toggleTcGO;
    public GameObject toggleEspGO;
    
    private Text messagesTxt;
    private Text cpCounterTxt;
    private Text moneyTxt;
    private Text timerTxt;
    private Toggle toggleConfig;
    private Toggle toggleAbs;
    private Toggle toggleTc;
    private Toggle toggleEsp;
    /// <summary>
    /// Panel of the chosen control type; null until SetControlType receives 0, 1 or 2.
    /// </summary>
    private GameObject controlGUICurrent; 
    /// <summary>
    /// Money text colour as authored, captured in Awake before any flash so ChangeColor can restore
    /// it.
    /// </summary>
    private Color moneyColor;
       
    void Awake()
    {
        messagesTxt = messages.GetComponent<Text>();
        cpCounterTxt = cpCounter.GetComponent<Text>();
        moneyTxt = money.GetComponent<Text>();
        moneyColor = moneyTxt.color;
        timerTxt = timer.GetComponent<Text>();
        toggleConfig = toggleConfigGO.GetComponent<Toggle>();
        toggleAbs = toggleAbsGO.GetComponent<Toggle>();
        toggleTc = toggleTcGO.GetComponent<Toggle>();
        toggleEsp = toggleEspGO.GetComponent<Toggle>();
    }

    void Start()
    {
        // Brings the visibility of the ABS, TC and ESP toggles in line with the config toggle's
        // starting state.
        OnToggleConfig();
    }

    public void Pause(bool pause)
    {
        controlGUICommon.SetActive(!pause);
        // With no control type picked yet, the selector stands in for the control panel.
        if (controlGUICurrent)
        {
            controlGUICurrent.SetActive(!pause);
        }
        else
        {
            selectControl.SetActive(!pause);
        }
        pauseGUI.SetActive(pause);
        hudGUI.SetActive(!pause);
        messagesGUI.SetActive(!pause);
    }

    public void WinMessage()
    {
        StartCoroutine("WinMessageCoroutine");
    }

    /// <summary>
    /// Shows the win text, then brings up the game-over panel without a restart button.
    /// </summary>
    IEnumerator WinMessageCoroutine()
    {
        messagesTxt.text = Strings.playerWin;
        messages.SetActive(true);
        // WaitForSeconds counts scaled time, so the near-zero timeScale set by
        // GameController.SetPause holds this back while paused.
        yield return new WaitForSeconds(2f);       
        gameOverGUI.SetActive(true);
        restartBtn.SetActive(false);
    }

    public void LoseMessage()
    {
        StartCoroutine("LoseMessageCoroutine");
    }

    public void GameOver()
    {
        LoseMessage();
        // Opens the game-over panel at once, while the lose coroutine opens it again 2 s later and
        // enables restart.
        gameOverGUI.SetActive(true);
    }

    IEnumerator LoseMessageCoroutine()
    {
        messagesTxt.text = Strings.playerLose;
        messages.SetActive(true);
        yield return new WaitForSeconds(2f);
        gameOverGUI.SetActive(true);
        // Unlike the win path, the restart button is shown here.
        restartBtn.SetActive(true);
    }

    public void PlayerReward(string message)
    {
        messagesTxt.text = message;
        // A second call within 2.5 s starts a second coroutine, and the first one's hide still
        // fires on its own schedule.
        StartCoroutine("ShowAndHide");
    }

    IEnumerator ShowAndHide()
    {
        messages.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        messages.SetActive(false);
    }

    public void ShowFloatingMessage(string msg)
    {
        // Each call instantiates a fresh copy of the prefab, and this method keeps no reference to
        // it.
        GameObject fMsg = (GameObject) Instantiate(floatingMessages, Vector3.zero, Quaternion.identity);
        // Parenting under messagesGUI puts the copy inside the message canvas, so Pause and
        // ShowBrief hide it with the rest.
        fMsg.transform.SetParent(messagesGUI.transform);
        fMsg.GetComponent<Text>().text = msg;
    }

    public void ShowExpandingMessage(string msg) 
    {
        GameObject fMsg = (GameObject)Instantiate(expandingMessages, Vector3.zero, Quaternion.identity);
        fMsg.transform.SetParent(messagesGUI.transform);
        fMsg.GetComponent<Text>().text = msg; 
    }

    public void ShowCPCounter(string message)
    {
        cpCounterTxt.text = message;

    }

    public void ShowTimer(string message)
    {
        timerTxt.text = message;
    }

    public void ShowMoney(string message)
    {
        moneyTxt.text = message;
    }

    /// <summary>
    /// The message text changes at once, and the text's own colour is put back after 1 s.
    /// </summary>
    public void ShowMoney(string message, Color clr)
    {
        moneyTxt.text = message;
        StartCoroutine("ChangeColor", clr);
    }

    /// <summary>
    /// If calls overlap, the earlier coroutine restores moneyColor 1 s after its own start, even
    /// while a later flash is still due.
    /// </summary>
    IEnumerator ChangeColor(Color clr)
    {
        moneyTxt.color = clr;
        yield return new WaitForSeconds(1);
        moneyTxt.color = moneyColor;
    }

    public void OnToggleConfig()
    {
        // The three driver-aid toggles are visible only while the config toggle is on; their isOn
        // values are left as they are.
        if (toggleConfig.isOn)
        {
            toggleAbsGO.SetActive(true);
            toggleTcGO.SetActive(true);
            toggleEspGO.SetActive(true);
        }
        else
        {
            toggleAbsGO.SetActive(false);
            toggleTcGO.SetActive(false);
            toggleEspGO.SetActive(false);
        }
    }

    /// <summary>
    /// SetTC, SetABS and SetESP are private, so they are reached by message; setting isOn also
    /// fires each Toggle's onValueChanged listeners.
    /// </summary>
    void SetTC(bool set)
    {
        toggleTc.isOn = set;
    }

    void SetABS(bool set)
    {
        toggleAbs.isOn = set;
    }

    void SetESP(bool set)
    {
        toggleEsp.isOn = set;
    }

    void SetControlType(int type)
    {
        // 0, 1 and 2 pick one of three control panels and hide the selector; -1 shows the selector
        // again; any other value changes nothing. A previously shown panel is not switched off
        // here.
        switch(type)
        {
            case 0:
                controlGUICurrent = controlGUI1;
                controlGUI1.SetActive(true);
                selectControl.SetActive(false);
                break;
            case 1:
                controlGUICurrent = controlGUI2;
                controlGUI2.SetActive(true);
                selectControl.SetActive(false);
                break;
            case 2:
                controlGUICurrent = controlGUI3;
                controlGUI3.SetActive(true);
                selectControl.SetActive(false);
                break;
            case -1:
                selectControl.SetActive(true);               
                break;
        }
    }

    /// <summary>
    /// The control-selection buttons' handler.
    /// </summary>
    public void OnBtnControl(int type)
    {
        // SendMessage reaches every component on this object, so GameController.SetControlType
        // also gets the value and starts the race timer for values above -1 outside free ride.
        SendMessage("SetControlType", type);
    }

    void DisableWheel()
    {
        // Hides only the third control panel; controlGUICurrent keeps pointing at whichever panel
        // was chosen.
        controlGUI3.SetActive(false);
    }

    public void ShowBrief(bool show)
    {
        // Briefing and the in-play panels are exclusive. Unlike Pause, this uses controlGUICurrent
        // directly, so a control type must already be set.
        briefing.SetActive(show);
        controlGUICommon.SetActive(!show);
        controlGUICurrent.SetActive(!show);
        hudGUI.SetActive(!show);
        messagesGUI.SetActive(!show);
    }

    public void SetBriefPic(Sprite pic)
    {
        // Transform.Find with a plain name searches only the direct children of briefing.
        briefing.transform.Find("Image").GetComponent<Image>().sprite = pic;
    }
}
