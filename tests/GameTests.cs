using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game played as the player does, through the example's scenes and commands, each test from
/// cleared prefs and a freshly loaded scene.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Holds everything written to the console during one test; Dispose and the store-page test
    /// search it.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Console.SetOut(log);
        Game.Start();
    }

    public void Dispose()
    {
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.DoesNotContain("Can't do", log.ToString());
    }

    static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Game.Run(command);
        }
    }

    static void Load(string scene)
    {
        Application.LoadLevel(scene);
        // One Host.Frame after LoadLevel lets the new scene run a frame before the test inspects
        // it.
        Host.Frame();
    }

    static bool Shown(string name)
    {
        // Find gives null for inactive objects, and the implicit bool turns null or destroyed into
        // false, so this reports whether the object is active in the hierarchy.
        return GameObject.Find(name);
    }

    static string Text(string name)
    {
        // The object must be active and carry a Text, or this throws NullReferenceException.
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    static void WinRace()
    {
        // Control 0 is picked first so the race starts; then the checkpoints are passed in order
        // before the finish.
        Play("Main OnBtnControl 0", "move Car1 Cp1", "move Car1 Cp2", "move Car1 Finish");
    }

    [Fact]
    public void SplashFadesInAndOutThenLoadsTheMenu()
    {
        Image logo = GameObject.Find("Logo").GetComponent<Image>();
        // Waits add up: after 0.1 and 1.1 seconds the alpha rises, at 5.6 the logo scene is still
        // loaded with alpha falling again, and by 7.6 menu2 is loaded.
        Play("wait 0.1");
        Assert.InRange(logo.color.a, 0.05f, 0.5f);
        Play("wait 1");
        Assert.InRange(logo.color.a, 0.5f, 0.95f);
        Play("wait 4.5");
        Assert.Equal("logo", Application.loadedLevelName);
        Assert.InRange(logo.color.a, 0.05f, 0.5f);
        Play("wait 2");
        Assert.Equal("menu2", Application.loadedLevelName);
    }

    [Fact]
    public void MainMenuLoadsItsScenesAndOpensTheStorePage()
    {
        // Each button leaves the menu, so menu2 is reloaded before every press.
        foreach ((string button, string scene) in new[] { ("OnBtnPlay", "levels"), ("OnBtnFreeRide", "freeride"), ("OnBtnGarage", "garage"), ("OnBtnExit", "exit") })
        {
            Load("menu2");
            Play("Main " + button);
            Assert.Equal(scene, Application.loadedLevelName);
        }
        Load("menu2");
        Play("Main OnBtnRate", "Main OnBtnJoin");
        Assert.Contains("Open URL https://play.google.com/store/apps/details?id=com.example.carrace", log.ToString());
        Assert.Contains("Social Group Link not defined", log.ToString());
    }

    [Fact]
    public void Level2StaysLockedUntilLevel1IsWon()
    {
        Load("levels");
        Play("Level2 OnBtnLevel");
        Assert.True(Shown("Lock"));
        Assert.Equal("levels", Application.loadedLevelName);
        Play("Level1 OnBtnLevel");
        WinRace();
        Play("Main OnBtnMenu", "Main OnBtnPlay", "Level2 OnBtnLevel");
        Assert.Equal("level2", Application.loadedLevelName);
    }

    [Fact]
    public void LoadingLoadsTheSavedLevelAfterFiveSecondsUnlessAdsHoldIt()
    {
        // Set before loading so the loading scene has a level to go to.
        PlayerPrefs.SetString("playerLevel", "level2");
        Load("loading");
        // Still loading at 4.9 seconds and loaded at 5.1, bracketing the five-second delay.
        Play("wait 4.9");
        Assert.Equal("loading", Application.loadedLevelName);
        Play("wait 0.2");
        Assert.Equal("level2", Application.loadedLevelName);
        Load("loading");
        // While ads hold it, six seconds pass without leaving; releasing the hold loads the level
        // at once.
        Play("Loader WaitAds true", "wait 6");
        Assert.Equal("loading", Application.loadedLevelName);
        Play("Loader WaitAds false");
        Assert.Equal("level2", Application.loadedLevelName);
    }

    [Fact]
    public void RaceStartsWithTheControlsPaysCheckpointsAndWinsAtTheFinish()
    {
        Load("level1");
        Play("wait 1");
        Assert.Equal("1:00", Text("Timer"));
        Play("Main OnBtnControl 0");
        Assert.True(Shown("Control1") && !Shown("SelectControl"));
        Assert.Equal(Strings.go, Text("ExpandingMessage(Clone)"));
        Play("wait 2", "move Car1 Cp1");
        Assert.Equal(("1", "200", "1:12"), (Text("CpCounter"), Text("Money"), Text("Timer")));
        Play("move Car1 Cp2", "move Car1 Finish");
        Assert.Equal(("3", "1600", Strings.playerWin), (Text("CpCounter"), Text("Money"), Text("Message")));
        // 1:27 is 87 seconds, the same figure saved as level1Time.
        Assert.Equal((1, 1, 87), (PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("level1Complete"), PlayerPrefs.GetInt("level1Time")));
        Play("wait 3");
        // Three seconds after a win the GameOver panel shows without Restart, which only a loss
        // offers.
        Assert.True(Shown("GameOver") && !Shown("Restart"));
        Assert.Equal("1:27", Text("Timer"));
    }

    [Fact]
    public void TimeOutLosesThenOffersRestart()
    {
        Load("level1");
        Play("Main OnBtnControl 0", "wait 60");
        Assert.Equal(("0:00", Strings.playerLose), (Text("Timer"), Text("Message")));
        // Finishing after the time-out changes neither the money nor the message.
        WinRace();
        Play("wait 3");
        Assert.True(Shown("Restart"));
        Assert.Equal(("0", Strings.playerLose), (Text("Money"), Text("Message")));
    }

    [Fact]
    public void EscapePausesAndResumesAndThePauseButtonsLeave()
    {
        Load("level1");
        Play("Main OnBtnControl 0", "key Escape");
        Timer timer = GameObject.Find("Main").GetComponent<Timer>();
        // Read while paused; five seconds later it must still match to three decimal places.
        float left = timer.GetTime();
        Assert.True(Shown("Pause") && !Shown("Hud") && AudioListener.pause);
        Play("wait 5");
        Assert.Equal(left, timer.GetTime(), 3);
        Play("key Escape");
        Assert.True(!Shown("Pause") && Shown("Hud") && Shown("Control1"));
        // The restart goes through the loading scene, which needs its five seconds to reach
        // level1.
        Play("key Escape", "Main OnBtnRestart");
        Assert.Equal("loading", Application.loadedLevelName);
        Assert.True(Time.timeScale == 1 && !AudioListener.pause);
        Play("wait 5");
        Assert.Equal("level1", Application.loadedLevelName);
        Play("Main OnBtnMenu");
        Assert.Equal("menu2", Application.loadedLevelName);
    }

    [Fact]
    public void ResetCarReturnsToTheLastCheckpointAndCamerasTakeTurns()
    {
        Load("level1");
        // Cp1 is passed, then the car is driven back to StartPoint; ResetCar must return it to the
        // last checkpoint, here x 100, z 0 with a yaw of 90 degrees.
        Play("move Car1 Cp1", "move Car1 StartPoint", "Main ResetCar");
        Transform car = GameObject.Find("Car1").transform;
        Assert.Equal((100f, 0f), (car.position.x, car.position.z));
        Assert.Equal(90, car.eulerAngles.y, 2);
        Play("Main ChangeCamera");
        Assert.True(!Shown("Camera1") && Shown("Camera2"));
        Play("Main ChangeCamera");
        Assert.True(Shown("Camera1") && !Shown("Camera2"));
    }

    [Fact]
    public void FreeRideHasNoTimerAndCheckpointsPayNothing()
    {
        Load("freeride");
        Play("Main OnBtnControl 0", "move Car1 Cp1", "wait 2");
        Assert.True(Shown("Control1"));
        // Free ride keeps the clock at 1:00 and counts and pays nothing even after Cp1 is passed.
        Assert.Equal(("1:00", "0", "0"), (Text("Timer"), Text("Money"), Text("CpCounter")));
    }

    [Fact]
    public void RaceMessagesSetTheTogglesHideTheWheelAndShowTheBrief()
    {
        Load("level1");
        Assert.False(Shown("ToggleABS"));
        Play("Main SetABS true", "Main SetTC true", "Main SetESP false");
        GameObject.Find("ToggleConfig").GetComponent<Toggle>().isOn = true;
        Play("Main OnToggleConfig");
        // The toggles show the values sent by SetABS, SetTC and SetESP while they were still
        // hidden.
        Assert.Equal((true, true, false), (GameObject.Find("ToggleABS").GetComponent<Toggle>().isOn,
            GameObject.Find("ToggleTC").GetComponent<Toggle>().isOn, GameObject.Find("ToggleESP").GetComponent<Toggle>().isOn));
        // Index 0 shows Control1, so index 2 shows Control3, which DisableWheel then hides.
        Play("Main OnBtnControl 2", "Main DisableWheel");
        Assert.False(Shown("Control3"));
        Play("Main ShowBrief true");
        Assert.True(Shown("Briefing") && !Shown("Hud"));
    }

    [Fact]
    public void GarageBrowsingWrapsShowsPricesAndSelectsTheRaceCar()
    {
        // Marked owned, so the garage opens on Car1 as the selected car.
        PlayerPrefs.SetInt("Car1Open", 1);
        Load("garage");
        Assert.True(Shown("Car1") && Shown("SelectedLbl"));
        // Going back from the first car wraps to Car3, which is not owned and shows its price and
        // a buy button.
        Play("Main OnBtnPrev");
        Assert.True(Shown("Car3") && Shown("BuyBtn") && !Shown("SelectBtn"));
        Assert.Equal("price : 10000", Text("PriceLbl"));
        // Two steps forward from Car3 wrap to Car1 and then reach Car2.
        Play("Main OnBtnNext", "Main OnBtnNext");
        Assert.True(Shown("Car2") && Shown("SelectBtn"));
        Play("Main OnBtnSelect");
        Assert.True(Shown("SelectedLbl"));
        Load("level1");
        Assert.True(Shown("Car2") && !Shown("Car1"));
    }

    [Fact]
    public void BuyingNeedsTheMoneyAndTheCarStaysOpen()
    {
        Load("garage");
        // Prefs start cleared, so money is 0 and buying Car2 opens the no-money dialog.
        Play("Main OnBtnNext", "Main OnBtnBuy");
        Assert.True(Shown("DialogNoMoney") && !Shown("DialogBuying"));
        Play("DialogNoMoney SetActive false");
        for (int i = 0; i < 5; i++)
        {
            // Each reward pays 1000, as the free-coins test shows, so five give 5000.
            Play("Main FreeCoinsReward");
        }
        Play("Main OnBtnBuy");
        Assert.True(Shown("DialogBuying") && !Shown("DialogNoMoney"));
        Play("Main PlayerBuyCar");
        // Money drops from 5000 to 0, so Car2 cost all 5000.
        Assert.Equal("0", Text("Money"));
        Load("garage");
        Play("Main OnBtnNext");
        Assert.True(Shown("Car2") && Shown("SelectBtn") && !Shown("BuyBtn"));
    }

    [Fact]
    public void FreeCoinsOpenTheNoVideoDialogAndPayTheReward()
    {
        Load("garage");
        Play("Main OnBtnFreeCoins");
        Assert.True(Shown("DialogFreeCoins"));
        Play("Main OnBtnShowRewardedVideo");
        Assert.True(Shown("DialogNoVideo"));
        Play("Main FreeCoinsReward");
        Assert.Equal("1000", Text("Money"));
    }

    [Fact]
    public void GarageExitAndEscapeSaveTheTuning()
    {
        foreach (string leave in new[] { "key Escape", "Main OnBtnExit" })
        {
            // Started again for each way of leaving, so the second one does not see the tuning
            // saved by the first.
            Game.Start();
            Load("garage");
            Play("Spoiler SetActive false", leave);
            Assert.Equal("menu2", Application.loadedLevelName);
            Load("level1");
            Assert.False(Shown("Spoiler"));
        }
    }

    [Fact]
    public void MoneyIsKeptAcrossScenesAndResetWithoutItsHash()
    {
        Load("garage");
        Play("Main FreeCoinsReward");
        Load("level1");
        Assert.Equal("1000", Text("Money"));
        // Money written without updating its hash is shown as 0 in the next scene.
        PlayerPrefs.SetInt("money", 5000);
        Load("garage");
        Assert.Equal("0", Text("Money"));
    }

    [Fact]
    public void OrbitCameraTurnsByItselfUntilADragAndAgainFiveSecondsLater()
    {
        Load("garage");
        Transform cam = GameObject.Find("Camera").transform;
        float start = cam.eulerAngles.y;
        Play("wait 1");
        // One second of turning by itself adds 11.2 degrees of yaw; a 10-unit horizontal drag then
        // adds 35.35 more.
        Assert.Equal(start + 11.2f, cam.eulerAngles.y, 2);
        Play("drag 10 0");
        float dragged = cam.eulerAngles.y;
        Assert.Equal(start + 11.2f + 35.35f, dragged, 2);
        // 4.5 seconds after the drag the camera has not moved; one second later it has turned by
        // more than 5 degrees.
        Play("wait 4.5");
        Assert.Equal(dragged, cam.eulerAngles.y, 2);
        Play("wait 1");
        Assert.True(cam.eulerAngles.y > dragged + 5);
    }

    [Fact]
    public void CheckpointRewardDoublesThenStepsUpAndStopsAt2500()
    {
        Load("level1");
        Play("Main OnBtnControl 0");
        GameController game = GameObject.Find("Main").GetComponent<GameController>();
        // The expected values double from 200 to 800, rise by 125 to 1300, then by 250 to 2550,
        // and the next call gives 2500.
        foreach (int reward in new[] { 200, 400, 800, 925, 1050, 1175, 1300, 1550, 1800, 2050, 2300, 2550, 2500 })
        {
            game.CheckpointTriggered("1");
            Assert.Equal(reward, game.rewardForCheckpoint);
        }
    }

    [Fact]
    public void WinningTheLastLevelWrapsToTheFirst()
    {
        // With CurrentLevel at 1 and level2 loaded, a win sets CurrentLevel back to 0.
        PlayerPrefs.SetInt("CurrentLevel", 1);
        Load("level2");
        // Cp1 at z 200 shows that level2's own layout is loaded.
        Assert.Equal(200, GameObject.Find("Cp1").transform.position.z);
        WinRace();
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("level2Complete")));
    }

    [Fact]
    public void ACheckpointOutOfOrderDoesNotCount()
    {
        Load("level1");
        // Cp2 and the finish passed before Cp1 count nothing; once Cp1 is passed, Cp2 counts as
        // the second.
        Play("Main OnBtnControl 0", "move Car1 Cp2", "move Car1 Finish");
        Assert.Equal(("0", "0"), (Text("CpCounter"), Text("Money")));
        Play("move Car1 Cp1", "move Car1 Cp2");
        Assert.Equal("2", Text("CpCounter"));
    }

    [Fact]
    public void OrbitPitchIsClampedBetween10And80()
    {
        Load("garage");
        Transform cam = GameObject.Find("Camera").transform;
        // A vertical drag of -100 pins the pitch at 80, and one of +100 pins it at 10; each drag
        // goes past the range.
        Play("drag 0 -100");
        Assert.Equal(80, cam.eulerAngles.x, 2);
        Play("drag 0 100");
        Assert.Equal(10, cam.eulerAngles.x, 2);
    }
}
