// The Unity player's part: builds the two scenes in code, runs frames, and turns typed lines into taps
// and key presses.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every command advances time in frames of this length.
    /// </summary>
    const float FrameSeconds = 1 / 60f;
    /// <summary>
    /// Static, so these Sprite objects outlive scene loads, which replace only Engine.Objects;
    /// State prints their names.
    /// </summary>
    static readonly Sprite level = new Sprite { name = "level" }, locked = new Sprite { name = "locked" },
        soundon = new Sprite { name = "soundon" }, soundoff = new Sprite { name = "soundoff" },
        vibon = new Sprite { name = "vibon" }, viboff = new Sprite { name = "viboff" };

    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    public static string Start()
    {
        // LoadScene finds the builder by name here, so both must be registered before the first
        // load; a second Start just overwrites them.
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["gameplay"] = Gameplay;
        SceneManager.LoadScene("MainMenu");
        // This frame runs every behaviour's Start before the first state line is built.
        Engine.Frame(FrameSeconds);
        return State();
    }

    /// <summary>Carries out one command, then one more frame (none after wait), and gives the state line.</summary>
    public static string Run(string line)
    {
        // Empty entries are dropped, so extra spaces do no harm; a blank line gives null from
        // FirstOrDefault and ends in the default case.
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a.FirstOrDefault())
        {
            case "tap":
                // Shown has already printed why when it returns null, and the frame below runs
                // either way.
                Shown(a[1])?.onClick();
                break;
            case "hold":
                var button = Shown(a[1]);
                if (button == null) break;
                // So 'hold pumpleft 2' is powerup, 120 frames, then the pumpleft click.
                Find<RingPump>().powerup();
                Wait(Number(a[2]));
                button.onClick();
                break;
            case "wait":
                Wait(Number(a[1]));
                return State();
            case "key":
                // The word after key is never read: every key command presses Escape, for this one
                // frame only, since Frame resets the key.
                Engine.Frame(FrameSeconds, KeyCode.Escape);
                break;
            case "tilt":
                // Only x is set, and it stays for every later frame until the next tilt.
                Input.acceleration = new Vector3(Number(a[1]), 0, 0);
                break;
            case "land":
            case "lift":
                // 'land ring1 peg1' sends OnTriggerEnter to peg1trigger with ring1's Collider;
                // lift sends OnTriggerExit instead; Object throws for a name that no object has.
                Object(a[2] + "trigger").SendMessage(a[0] == "land" ? "OnTriggerEnter" : "OnTriggerExit", Object(a[1]).GetComponent<Collider>());
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        Engine.Frame(FrameSeconds);
        return State();
    }

    public static string State()
    {
        // activeSelf, not activeInHierarchy, so each panel counts by its own flag, listed in
        // creation order.
        var state = Engine.Scene + " panels=" + Names(Engine.Objects.Where(o => o.tag == "panel" && o.activeSelf));
        if (Engine.Scene == "MainMenu")
        {
            var levels = Find<mainmenu>().levels;
            // Level n's button is levels[n - 1]; open lists the interactable ones, sprites each
            // button's sprite name, or - for none.
            state += " open=" + string.Join(",", Enumerable.Range(1, 10).Where(n => levels[n - 1].GetComponent<Button>().interactable))
                + " sprites=" + string.Join(",", levels.Select(l => l.GetComponent<Image>().sprite?.name ?? "-"));
        }
        else
        {
            var game = Find<GameManager>();
            state += " level=" + mainmenu.CurrentLevel + " items=" + Names(game.Levelsitems.Where(o => o.activeSelf))
                + " Timer=" + game.Timer.text + " rings=" + game.rings.text;
            foreach (var ring in Engine.Objects.Where(o => o.tag == "ring"))
            {
                var force = ring.GetComponent<Rigidbody>().force;
                // Only rings with some summed force are listed, such as ring1(7.0, 70.0, 0.0).
                if (force.x != 0 || force.y != 0 || force.z != 0) state += " " + ring.name + force;
            }
        }
        return state + " LevelCompletedPP=" + PlayerPrefs.GetInt("LevelCompletedPP") + " Sound=" + PlayerPrefs.GetInt("Sound") + " XP=" + PlayerPrefs.GetInt("XP");
    }

    public static void MainMenu()
    {
        // Fields are set here, before LoadScene sends Awake to every object.
        var menu = new GameObject("menu").AddComponent<mainmenu>();
        menu.gameObject.AddComponent<Leaderboard>().LeaderboardKey = "xp";
        menu.soundon = soundon;
        menu.soundoff = soundoff;
        // Only main starts shown, so Shown cannot reach the buttons on the other panels.
        menu.main = Panel("main");
        menu.exit = Panel("exit", false);
        menu.levelselectionp = Panel("levelselection", false);
        menu.loadingp = Panel("loading", false);
        Button(menu.main, "start", menu.startftn);
        menu.soundbtn = Button(menu.main, "sound", menu.soundftn, soundon);
        Button(menu.main, "rate", menu.ratebtn);
        Button(menu.main, "leaderboard", menu.gameObject.GetComponent<Leaderboard>().OnShowLeaderBoard);
        Button(menu.main, "exit", menu.ShowExitPrompt);
        Button(menu.exit, "quit", menu.QuitGame);
        Button(menu.exit, "cancel", menu.CancelExit);
        // ToArray builds the ten buttons once, here; n is the lambda's own parameter, so each
        // click passes its own level number.
        menu.levels = Enumerable.Range(1, 10).Select(n =>
        {
            var view = Button(menu.levelselectionp, "level" + n, () => menu.LevelSelection(n)).gameObject.AddComponent<LevelButtonView>();
            view.level = level;
            view.lockedSprite = locked;
            return view.gameObject;
        }).ToArray();
    }

    public static void Gameplay()
    {
        var game = new GameObject("game").AddComponent<GameManager>();
        game.speed = 1;
        game.pumped = new AudioClip { name = "pumped" };
        game.soundon = soundon;
        game.soundoff = soundoff;
        game.vibon = vibon;
        game.viboff = viboff;
        var pump = game.gameObject.AddComponent<RingPump>();
        pump.power = 50;
        pump.radius = 2;
        pump.pump1 = At(new GameObject("pump1"), 3, -4).transform;
        pump.pump2 = At(new GameObject("pump2"), -3, -4).transform;
        pump.buble = new GameObject("bubble");
        // Out of Engine.Objects it is no live scene object; it serves as the original for copies
        // such as the bubble(Clone) the tests look for.
        Engine.Objects.Remove(pump.buble);
        game.gameObject.AddComponent<Leaderboard>().LeaderboardKey = "xp";
        game.GetComponent<Leaderboard>().AddToXp = 10;
        game.GamePlayP = Panel("gameplay");
        game.PauseP = Panel("pause");
        game.GameOverP = Panel("gameover");
        game.LevelupP = Panel("levelup");
        game.Timer = Child(game.GamePlayP, "Timer").AddComponent<Text>();
        game.Timer.gameObject.AddComponent<Animator>();
        game.rings = Child(game.GamePlayP, "rings").AddComponent<Text>();
        game.Levelsitems = Enumerable.Range(1, 10).Select(n => new GameObject("items" + n)).ToArray();
        // Red peg1 and blue peg2 match rings 1 to 5 and 6 to 10; each trigger is named peg plus
        // trigger, the name land and lift look up.
        foreach (var (peg, colour) in new[] { ("peg1", "red"), ("peg2", "blue") })
        {
            new GameObject(peg).AddComponent<MeshRenderer>().materials = new[] { new Material { name = colour } };
            Child(Object(peg), peg + "trigger").AddComponent<RingCollisionHandler>();
        }
        for (int n = 1; n <= 10; n++)
        {
            // In a row along the pumps: pump2 reaches ring1 to ring4 and pump1 ring7 to ring10.
            var ring = At(new GameObject("ring" + n) { tag = "ring" }, n - 5.5f, -4);
            ring.AddComponent<MeshRenderer>().materials = new[] { new Material { name = n <= 5 ? "red" : "blue" } };
            ring.AddComponent<Rigidbody>().mass = 0.25f;
            ring.AddComponent<Collider>();
            ring.AddComponent<ringmove>();
        }
        Button(game.GamePlayP, "pause", game.Pausebtn);
        Button(game.GamePlayP, "pumpleft", () => { pump.pushleft(); game.pumpsound(); });
        Button(game.GamePlayP, "pumpright", () => { pump.pushright(); game.pumpsound(); });
        Button(game.PauseP, "resume", game.Resumebtn);
        Button(game.PauseP, "restart", game.Restartbtn);
        Button(game.PauseP, "menu", game.Menutbtn);
        game.soundbtn = Button(game.PauseP, "sound", game.soundftn, soundon);
        game.vibbtn = Button(game.PauseP, "vibrate", game.vibrateftn, viboff);
        Button(game.PauseP, "exit", game.exitbtn);
        Button(game.GameOverP, "restart", game.Restartbtn);
        Button(game.GameOverP, "menu", game.Menutbtn);
        Button(game.LevelupP, "next", game.Nextbtn);
        Button(game.LevelupP, "menu", game.Menutbtn);
        Button(game.LevelupP, "post", game.GetComponent<Leaderboard>().LeaderBoardPost);
    }

    static GameObject Panel(string name, bool shown = true)
    {
        var panel = new GameObject(name) { tag = "panel" };
        panel.SetActive(shown);
        return panel;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Parenting makes the child's activeInHierarchy follow the panel, so a hidden panel hides
        // its buttons from Shown.
        child.transform.parent = parent.transform;
        return child;
    }

    static GameObject At(GameObject o, float x, float y)
    {
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    static Button Button(GameObject panel, string name, Action onClick, Sprite sprite = null)
    {
        var button = Child(panel, name).AddComponent<Button>();
        // Every button gets an Image, even with a null sprite, since State reads the level
        // buttons' Images.
        button.gameObject.AddComponent<Image>().sprite = sprite;
        button.onClick = onClick;
        return button;
    }

    /// <summary>The shown button of that name; null, and says so, when it is hidden or not interactable.</summary>
    static Button Shown(string name)
    {
        // restart and menu occur on several panels, so being active in the hierarchy decides which
        // one is meant, the first in creation order winning; the Button check passes over the exit
        // panel, which shares its name with the exit button.
        var shown = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null)?.GetComponent<Button>();
        if (shown?.interactable == true) return shown;
        Console.WriteLine(name + (shown == null ? " is not shown" : " is not interactable") + ": not tapped");
        return null;
    }

    public static GameObject Object(string name) => Engine.Objects.First(o => o.name == name);
    /// <summary>
    /// First component of type T in creation order; throws when there is none.
    /// </summary>
    public static T Find<T>() => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    static string Names(System.Collections.Generic.IEnumerable<GameObject> objects) => string.Join(",", objects.Select(o => o.name));
    static void Wait(float seconds)
    {
        // Half a frame of slack guards against float drift: 1 second gives 60 frames, 0.2 seconds
        // 12, zero or less none.
        for (float t = 0; t < seconds - FrameSeconds / 2; t += FrameSeconds) Engine.Frame(FrameSeconds);
    }
    /// <summary>
    /// Invariant culture, so 2.1 parses with a dot on any system; text that is no number throws.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
}
