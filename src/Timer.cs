using UnityEngine;

/// <summary>
/// The race countdown, beside GameController and GUIController on the same GameObject.
/// </summary>
public class Timer : MonoBehaviour
{
    private float time;
    private bool started;
    private GUIController guiCtrl;

    void Awake()
    {
        guiCtrl = GetComponent<GUIController>();
    }

    /// <summary>
    /// At 0 the countdown stops and GameController gets TimeIsOut.
    /// </summary>
    void Update()
    {
        if (started)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                time = 0;
                started = false;
                SendMessage("TimeIsOut");
            }
            ShowTime();
        }
    }

    public void SetTime(float _time)
    {
        time = _time;
        ShowTime();
    }

    public void StartTimer()
    {
        started = true;
    }

    public void AddTimer(float _time)
    {
        time += _time;
        ShowTime();
    }

    public float GetTime()
    {
        return time;
    }

    /// <summary>
    /// Stops the countdown, so no TimeIsOut follows a win, and saves the whole seconds left.
    /// </summary>
    public void SaveTime()
    {
        started = false;
        PlayerPrefs.SetInt(Application.loadedLevelName + "Time", (int)time);
    }

    /// <summary>
    /// E.g. 75.5 s shows "1:15".
    /// </summary>
    private void ShowTime()
    {
        int seconds = (int)time;
        guiCtrl.ShowTimer(seconds / 60 + ":" + (seconds % 60).ToString("00"));
    }
}
