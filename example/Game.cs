// The host's part, done by a console program: it builds the game's scenes with the objects, components
// and field values the scripts use, wired as Unity's editor would, and turns typed commands into the
// player's taps, keys and touches. No game logic lives here.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Start must come first, so that a scene is loaded before the first command is read.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        // The loop body is empty because the condition does the work: it reads a line and runs it.
        // It stops at the end of input, where ReadLine gives null, or when Run returns false for
        // quit.
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>Registers the scenes and loads the logo, from cleared prefs.</summary>
    public static void Start()
    {
        // Reset comes before the logo loads, so a new start begins from empty prefs, time 0, time
        // scale 1 and no pending scene, whatever an earlier run left behind.
        Host.Reset();
        Host.Register("logo", Logo);
        // menu2 and menu build the same scene. The logo's fader and the levels scene's exit both
        // name menu2.
        Host.Register("menu2", Menu);
        Host.Register("menu", Menu);
        // exit builds nothing, so loading it leaves an empty scene while commands are still read.
        Host.Register("exit", () => { });
        Host.Register("levels", Levels);
        Host.Register("loading", () => Obj("Loader").AddComponent<LevelLoader>().readLevelFromPrefs = true);
        // The three race scenes share one builder; Race tells freeride apart by the loaded level
        // name, which Host.Load sets before it calls the builder.
        Host.Register("level1", Race);
        Host.Register("level2", Race);
        Host.Register("freeride", Race);
        Host.Register("garage", Garage);
        Host.Load("logo");
    }

    /// <summary>Runs one command; false on quit.</summary>
    public static bool Run(string line)
    {
        // Dropping empty entries means repeated spaces make no empty words. A blank line gives no
        // words at all and maps to the "" case, which runs no frame.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing word, an unknown key name or a number that does not parse throws. The catch
        // prints the line and returns before Host.Frame, so a failed command runs no frame.
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "":
                    return true;
                case "quit":
                    return false;
                case "key":
                    // Host.Key runs its own two frames, key down and then key up, so this case
                    // returns without the frame at the end.
                    Host.Key(Enum.Parse<KeyCode>(w[1]));
                    return true;
                case "drag":
                    Host.Touch(Finger(0, Number(w[1]), Number(w[2])));
                    return true;
                case "pinch":
                    // Two fingers are placed either side of x 200 and moved apart by d each. For
                    // example, pinch 20 gives d 10: fingers at x 140 and 260 with deltas -10 and
                    // +10, so they were 100 apart and are now 120 apart. A negative number pinches
                    // in.
                    float d = Number(w[1]) / 2;
                    Host.Touch(Finger(-50 - d, -d, 0), Finger(50 + d, d, 0));
                    return true;
                case "move":
                    // The copied position takes effect in the frame after the switch, whose
                    // Triggers pass can then fire OnTriggerEnter; for example, move Car1 Cp1 puts
                    // the car inside Cp1's radius of 5.
                    GameObject.Find(w[1]).transform.position = GameObject.Find(w[2]).transform.position;
                    break;
                case "wait":
                    // Host.Run runs round(seconds × 32) frames, so wait 1 runs 32 frames and wait
                    // 0.01 runs none.
                    Host.Run(Number(w[1]));
                    return true;
                case "show":
                    Show();
                    return true;
                case "where":
                    Transform t = GameObject.Find(w[1]).transform;
                    // Printing does not run a frame, so show and where can be used between steps
                    // without changing the game.
                    Console.WriteLine(w[1] + " at " + t.position + " angles " + t.eulerAngles);
                    return true;
                default:
                    // Any other first word is an object name, the second word is a message and an
                    // optional third word is its argument, as in "Level1 SomeMethod 3".
                    Tap(GameObject.Find(w[0]), w[1], w.Length > 2 ? w[2] : null);
                    break;
            }
        }
        catch (Exception)
        {
            Console.WriteLine("Can't do: " + line);
            return true;
        }
        // Only move and taps reach this line. The one frame after them lets Update see the change,
        // and it loads any scene the message asked for, because Host loads a pending scene at the
        // end of a frame.
        Host.Frame();
        return true;
    }

    /// <summary>A tap on a button whose click sends that message to the object.</summary>
    static void Tap(GameObject target, string method, string value)
    {
        // An object with no Button takes the message. A Button that is not interactable drops it,
        // as a locked button ignores a real tap.
        Button button = target.GetComponent<Button>();
        if (method == "SetActive")
        {
            // SetActive is a GameObject method, not a component message, so it is called directly
            // and skips the interactable check. A missing or non-bool value throws, and Run
            // catches it.
            target.SetActive(bool.Parse(value));
        }
        else if (!button || button.interactable)
        {
            target.SendMessage(method, value == null ? null : Value(value));
        }
    }

    /// <summary>
    /// The order of tries decides the type: "3" becomes int 3 rather than a float, "2.5" becomes a
    /// float (parsed with a dot in any locale), and "true" becomes a bool. Any other word becomes
    /// the object of that name, or, when Find gives null, the word itself as a string.
    /// </summary>
    static object Value(string word)
    {
        if (int.TryParse(word, out int i))
        {
            return i;
        }
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
        {
            return f;
        }
        if (bool.TryParse(word, out bool b))
        {
            return b;
        }
        return (object)GameObject.Find(word) ?? word;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Every finger has y 200; x is an offset from 200, and the delta is the move made in this
    /// frame.
    /// </summary>
    static Touch Finger(float x, float dx, float dy)
    {
        return new Touch { phase = TouchPhase.Moved, position = new Vector2(200 + x, 200), deltaPosition = new Vector2(dx, dy) };
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        // Starting only from root objects means each child is printed once, under its parent.
        // Prefabs removed from Host.objects are not printed.
        foreach (GameObject o in Host.objects.Where(o => !o.transform.parent))
        {
            Show(o, "  ");
        }
    }

    /// <summary>An active object with its Text, Toggle or Button state, then its children.</summary>
    static void Show(GameObject o, string indent)
    {
        // An inactive object hides its whole subtree, including children that are active
        // themselves.
        if (!o.activeSelf)
        {
            return;
        }
        Text text = o.GetComponent<Text>();
        Toggle toggle = o.GetComponent<Toggle>();
        Button button = o.GetComponent<Button>();
        // An object with all three components prints as `Name "its text" [on] (button, locked)`.
        Console.WriteLine(indent + o.name + (text ? " \"" + text.text + "\"" : "")
            + (toggle ? (toggle.isOn ? " [on]" : " [off]") : "")
            + (button ? (button.interactable ? " (button)" : " (button, locked)") : ""));
        foreach (Transform child in o.transform)
        {
            Show(child.gameObject, indent + "  ");
        }
    }

    /// <summary>
    /// Objects built inactive get no Awake or Start when the scene loads, since Host.Load wakes
    /// only objects that are active in the hierarchy.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent ? parent.transform : null);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// This returns the GameObject, not the component, so callers reach T with GetComponent or
    /// chain further AddComponent calls.
    /// </summary>
    static GameObject Obj<T>(string name, GameObject parent = null, bool active = true) where T : Component, new()
    {
        GameObject o = Obj(name, parent, active);
        o.AddComponent<T>();
        return o;
    }

    /// <summary>
    /// Menu, levels, the races and the garage each carry their controllers on one Main object built
    /// here.
    /// </summary>
    static GameObject MainObject()
    {
        GameObject main = Obj("Main");
        main.tag = "MAIN";
        return main;
    }

    static void Logo()
    {
        Obj<Image>("Logo").AddComponent<ScreenFader>().nextLevelName = "menu2";
    }

    static void Menu()
    {
        MainMenu("levels", "freeride", "garage", "exit", "com.example.carrace").gameObject.AddComponent<AdsManager>();
    }

    static MainMenuController MainMenu(string play, string freeRide, string garage, string exit, string bundle)
    {
        MainMenuController menu = MainObject().AddComponent<MainMenuController>();
        menu.playLevel = play;
        menu.freeRideLevel = freeRide;
        menu.garageLevel = garage;
        menu.exitLevel = exit;
        menu.bundleIdentifier = bundle;
        menu.socialGroupLink = "";
        return menu;
    }

    static void Levels()
    {
        // The levels scene reuses the menu controller with only the exit scene set, to menu2.
        MainMenu("", "", "", "menu2", "");
        Level first = Obj<Button>("Level1").AddComponent<Level>();
        first.levelName = "level1";
        Level second = Obj<Button>("Level2").AddComponent<Level>();
        second.levelName = "level2";
        second.isLocked = true;
        second.openingLevelName = "level1";
        Obj("Lock", second.gameObject);
    }

    /// <summary>The same cars in the garage and the races, each with a part the tuning shows or hides.</summary>
    static GameObject[] Cars()
    {
        // TuningController2 saves under the car name plus the part name, for example
        // "Car1Spoiler". Because the garage and the races build cars with the same names, a tuning
        // chosen in one scene applies in the other.
        GameObject[] cars = { Obj("Car1"), Obj("Car2"), Obj("Car3") };
        foreach (GameObject car in cars)
        {
            Obj("Spoiler", car);
        }
        return cars;
    }

    static MouseOrbitImproved Orbit(string name, bool active)
    {
        return Obj<Camera>(name, null, active).AddComponent<MouseOrbitImproved>();
    }

    /// <summary>level1, level2 and freeride.</summary>
    static void Race()
    {
        GameObject main = MainObject();
        GameController game = main.AddComponent<GameController>();
        GUIController gui = main.AddComponent<GUIController>();
        main.AddComponent<Timer>();
        main.AddComponent<PlayerMoney>();
        // Camera1 starts active and Camera2 inactive; ChangeCam then switches between them in
        // turn.
        main.AddComponent<CameraController>().cameras = new[] { Orbit("Camera1", true), Orbit("Camera2", false) };
        TuningController2 tuning = main.AddComponent<TuningController2>();
        game.isFreeRide = Application.loadedLevelName == "freeride";
        game.timeToWin = 60;
        game.rewardForCheckpoint = 100;
        game.rewardForWin = 1000;
        game.levelsCount = 2;
        game.startPoint = Obj("StartPoint").transform;
        game.cars = Cars();
        foreach (GameObject car in game.cars)
        {
            // Each car shares the scene's one TuningController2 and has a plain, non-trigger
            // Collider, which is what the checkpoint spheres test against.
            car.AddComponent<InitCar>().tuningCtrl2 = tuning;
            car.AddComponent<Collider>();
        }

        GameObject canvas = Obj("Canvas");
        gui.controlGUICommon = Obj("ControlCommon", canvas);
        gui.controlGUI1 = Obj("Control1", canvas, false);
        gui.controlGUI2 = Obj("Control2", canvas, false);
        gui.controlGUI3 = Obj("Control3", canvas, false);
        gui.selectControl = Obj("SelectControl", canvas);
        gui.pauseGUI = Obj("Pause", canvas, false);
        gui.gameOverGUI = Obj("GameOver", canvas, false);
        gui.restartBtn = Obj("Restart", gui.gameOverGUI);
        gui.hudGUI = Obj("Hud", canvas);
        gui.cpCounter = Obj<Text>("CpCounter", gui.hudGUI);
        gui.timer = Obj<Text>("Timer", gui.hudGUI);
        gui.money = Obj<Text>("Money", gui.hudGUI);
        gui.hudFreeRide = Obj("HudFreeRide", gui.hudGUI);
        gui.hudRace = Obj("HudRace", gui.hudGUI);
        gui.messagesGUI = Obj("Messages", canvas);
        gui.messages = Obj<Text>("Message", gui.messagesGUI, false);
        gui.briefing = Obj("Briefing", canvas, false);
        Obj<Image>("Image", gui.briefing);
        gui.toggleConfigGO = Obj<Toggle>("ToggleConfig", canvas);
        gui.toggleAbsGO = Obj<Toggle>("ToggleABS", canvas);
        gui.toggleTcGO = Obj<Toggle>("ToggleTC", canvas);
        gui.toggleEspGO = Obj<Toggle>("ToggleESP", canvas);
        // Prefabs are assets, not objects of the scene.
        gui.floatingMessages = Obj<Text>("FloatingMessage");
        gui.expandingMessages = Obj<Text>("ExpandingMessage");
        // Removing these two from Host.objects keeps them out of Awake, Update, triggers, Show and
        // unloading, so they serve only as templates.
        Host.objects.Remove(gui.floatingMessages);
        Host.objects.Remove(gui.expandingMessages);

        CpController cps = Obj("Checkpoints").AddComponent<CpController>();
        cps.gameController = game;
        game.cpController = cps;
        // Two routes match levelsCount 2. Each route holds Cp1, Cp2 and Finish at x 100, 200 and
        // 300, at z 0 for Route1 and z 200 for Route2; for example, Route2's Finish is at (300, 0,
        // 200).
        cps.levels = new Transform[2];
        for (int level = 0; level < 2; level++)
        {
            cps.levels[level] = Obj("Route" + (level + 1), cps.gameObject).transform;
            for (int i = 0; i < 3; i++)
            {
                GameObject cp = Obj(i == 2 ? "Finish" : "Cp" + (i + 1), cps.levels[level].gameObject);
                cp.transform.position = new Vector3(100 * (i + 1), 0, 200 * level);
                SphereCollider trigger = cp.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 5;
                cp.AddComponent<Checkpoint>().cpController = cps;
            }
        }
    }

    static void Garage()
    {
        GameObject main = MainObject();
        GarageController garage = main.AddComponent<GarageController>();
        GarageGUIController gui = main.AddComponent<GarageGUIController>();
        main.AddComponent<PlayerMoney>().withSound = true;
        garage.tuningCtrl2 = main.AddComponent<TuningController2>();
        main.AddComponent<AdsManager>();
        garage.cars = Cars();
        int[] prices = { 0, 5000, 10000 };
        for (int i = 0; i < garage.cars.Length; i++)
        {
            CarLocked lockState = garage.cars[i].AddComponent<CarLocked>();
            // Car1 is unlocked and free; Car2 costs 5000 and Car3 costs 10000, and both start
            // locked.
            lockState.carLocked = i > 0;
            lockState.carPrice = prices[i];
        }
        gui.selectBtn = Obj("SelectBtn");
        gui.selectLbl = Obj("SelectedLbl");
        gui.priceLbl = Obj<Text>("PriceLbl");
        gui.buyBtn = Obj("BuyBtn");
        gui.lockIcon = Obj("LockIcon");
        gui.dialogBuying = Obj("DialogBuying", null, false);
        gui.dialogNoMoney = Obj("DialogNoMoney", null, false);
        gui.dialogNoVideo = Obj("DialogNoVideo", null, false);
        gui.dialogFreeCoins = Obj("DialogFreeCoins", null, false);
        // Obj<Text> returns the GameObject, so GetComponent is needed to get the Text.
        gui.moneyTxt = Obj<Text>("Money").GetComponent<Text>();
        MouseOrbitImproved orbit = Orbit("Camera", true);
        orbit.useTouch = true;
        // The touch-driven orbit camera starts on Car1.
        orbit.target = garage.cars[0].transform;
    }
}
