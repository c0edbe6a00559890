/*
 * Runs one race or free-ride session. In Awake it activates the car saved in the garage at the
 * start point and, outside free ride, passes the saved level to the checkpoint controller.
 * Checkpoint and finish triggers call the MessagesHandling methods, which pay through PlayerMoney,
 * extend the Timer and send text to GUIController, all on this object. timerStarted, isGameOver
 * and the remaining time gate those triggers, and a win saves the next level index and a per-scene
 * completion flag in PlayerPrefs. Pause, restart and menu handlers adjust timeScale and audio, and
 * ResetCar puts the car back at the latest reset point.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour
{ 
    public bool isFreeRide;
    public Transform startPoint;
    public float timeToWin;
    public int rewardForCheckpoint;
    public int rewardForWin;
    public GameObject[] cars;
    
    private GUIController guiCtrl;
    private bool isGameOver;
    private bool isPause;
    [HideInInspector]
    public bool timerStarted;
    public int levelsCount;
    public CpController cpController;    

    private Timer timer;
    private PlayerMoney money;
    private GameObject curCar;
    private Transform resetPoint;
    private Transform lookAtPoint;
    private int curLevel;
    private string loadingScene = "loading";
    private string menuScene = "menu2";

         
    void Awake()
    {
        LoadCar();
		guiCtrl = GetComponent<GUIController>();
        timer = GetComponent<Timer>();
        money = GetComponent<PlayerMoney>(); 
        // Free ride skips level loading, so curLevel stays 0 and the checkpoint controller is not
        // told a level.
        if (!isFreeRide)
        {            
            SetLevel();
        }

    }

    void Start()
    {
        // Start follows every Awake, so the timer is cached before it is given timeToWin.
        timer.SetTime(timeToWin);
        DisplayCpCounter("0");
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !isGameOver)
        {
            SetPause();
        }
    }

    void LoadCar()
    {
        // Falls back to the first car when the garage has never saved a selection; a saved index
        // past the end of cars would throw.
        int selCarIndex = 0;
        if (PlayerPrefs.HasKey("SelectedCarIndex"))
        {
            selCarIndex = PlayerPrefs.GetInt("SelectedCarIndex");
        }
        foreach (GameObject c in cars)
        {
            c.SetActive(false);
        }
        curCar = cars[selCarIndex];
        curCar.SetActive(true);
        curCar.transform.position = startPoint.position;
        curCar.transform.rotation = startPoint.rotation;
        // The start point is also the first reset point until a later SetResetPoint call replaces
        // it.
        SetResetPoint(startPoint);
        // Delivered to every component on this object that has a SetCar method.
        SendMessage("SetCar", curCar);
    }

    void SetLevel()
    {
        if (PlayerPrefs.HasKey("CurrentLevel"))
        {
            curLevel = PlayerPrefs.GetInt("CurrentLevel");
        }
        // With no saved value, curLevel keeps its default of 0.
        cpController.SetLevel(curLevel); 
    }

    void SaveLevel()
    {
        // Advances and wraps: with levelsCount 3, level 2 becomes 3 and is reset to 0.
        curLevel++;
        if (curLevel >= levelsCount)
        {
            curLevel = 0;
        }
        PlayerPrefs.SetInt("CurrentLevel", curLevel);
    }



    #region MessagesHandling

    public void StartTimer()
    {
        timerStarted = true;
        timer.StartTimer();
        guiCtrl.ShowExpandingMessage(Strings.go);
    }

    public void CheckpointTriggered(string msg)
    {
        if (timerStarted && !isGameOver)
        {           
            // The field is changed in place before each payout: it doubles below 500, adds 125
            // from 500, adds 250 from 1250, and is set to 2500 from there. Starting at 100,
            // payouts run 200, 400, 800, 925, 1050, 1175, 1300, 1550, 1800, 2050, 2300, 2550, then
            // 2500 from then on. A starting value of 0 stays 0.
            if(rewardForCheckpoint < 500)
            {
                rewardForCheckpoint *= 2;
            }
            else if(500 <= rewardForCheckpoint && rewardForCheckpoint < 1250)
            {
                rewardForCheckpoint += 125;
            }
            else if(1250 <= rewardForCheckpoint && rewardForCheckpoint < 2500)
            {
                rewardForCheckpoint += 250;
            }
            else if(2500 <= rewardForCheckpoint)
            {
                rewardForCheckpoint = 2500;
            }

            money.AddMoney(rewardForCheckpoint, false);
            guiCtrl.ShowFloatingMessage("+" + rewardForCheckpoint);
            DisplayCpCounter(msg);
            // Each checkpoint adds a quarter of the full time: with timeToWin 60, that is 15 s.
            timer.AddTimer(timeToWin * 0.25f);
        }        
    }

    public void FinishLineTriggered(string msg)
    {
        if (timerStarted && timer.GetTime() > 0)
        {                                   
            timer.SaveTime();
            DisplayCpCounter(msg);
            isGameOver = true;
            if (!isFreeRide)
            {
                // Only race mode advances the saved level.
                SaveLevel();
            }
            StartCoroutine("PlayerWin");            
        }        
    }

    public void DisplayCpCounter(string msg)
    {
        guiCtrl.ShowCPCounter(msg);
    }

    public void AddMoney(int _money)
    {
        money.AddMoney(_money, false);
    }

    void TimeIsOut()
    {
        isGameOver = true;
        StartCoroutine("PlayerLose");        
    }

    IEnumerator PlayerWin()
    {       
        guiCtrl.WinMessage();
        money.AddMoney(rewardForWin, false);
        guiCtrl.ShowFloatingMessage("+" + rewardForWin);
        // Marks this scene complete under its name plus Complete; Level.Start unlocks any level
        // whose openingLevelName matches that name.
        PlayerPrefs.SetInt(Application.loadedLevelName + "Complete", 1);
        yield return new WaitForSeconds(1);
        guiCtrl.WinMessage();
    }

    IEnumerator PlayerLose()
    {
        guiCtrl.LoseMessage();
        yield return new WaitForSeconds(1);
        guiCtrl.LoseMessage();
    }
    #endregion

    #region PauseButtons

    public void OnBtnRestart()
    {
        // Restores the time and audio that pause stopped; otherwise the next scene would start
        // nearly frozen and muted.
        Time.timeScale = 1;
        AudioListener.pause = false;
        // Records this scene so LevelLoader, with readLevelFromPrefs set, returns to it after the
        // loading scene.
        PlayerPrefs.SetString("playerLevel", Application.loadedLevelName);
        Application.LoadLevel(loadingScene);
    }

    public void OnBtnMenu()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        Application.LoadLevel(menuScene);
    }
    #endregion


    public void SetPause()
    {
        // Each call flips the state, so Escape and the pause buttons both toggle.
        isPause = !isPause;
        AudioListener.pause = isPause;
        guiCtrl.Pause(isPause);
        if (isPause)
        {
            // A tiny positive scale nearly freezes scaled time: physics, deltaTime-driven motion
            // and WaitForSeconds coroutines all crawl.
            Time.timeScale = 0.000000001f;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void SetResetPoint(Transform point)
    {
        resetPoint = point;
    }

    public void SetLookAtPoint(Transform point)
    {
        lookAtPoint = point;
    }

    public void ResetCar()
    {
        // Keeps the car's current height and takes only x and z from the reset point.
        curCar.transform.position = new Vector3(resetPoint.position.x, curCar.transform.position.y, resetPoint.position.z);
        // With a look-at point set, the car turns toward it at its own height; otherwise it copies
        // the reset point's rotation.
        if (lookAtPoint)
        {
            curCar.transform.LookAt(new Vector3(lookAtPoint.transform.position.x, curCar.transform.position.y, lookAtPoint.transform.position.z));            
        }
        else
        {
            curCar.transform.rotation = resetPoint.rotation;
        }
    }

    void SetControlType(int type)
    {
        // Arrives through GUIController.OnBtnControl's SendMessage. -1 only reopens the selector,
        // so it does not start the timer.
        if (type > -1 && !isFreeRide)
        {
            StartTimer();
        }
    }

    public void ChangeCamera()
    {
        // Delivered to any component on this object with a ChangeCam method.
        SendMessage("ChangeCam");
    }
}
