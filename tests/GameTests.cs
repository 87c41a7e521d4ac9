/*
 * Drives Program.Start and Program.Run through Play and checks the state lines they return, the
 * lines printed to the console, PlayerPrefs and component fields. Engine, PlayerPrefs, the input
 * and audio flags and the game's static fields are shared across the process, so the constructor
 * resets them and sends Console.Out into a StringWriter, and Dispose restores the console and
 * resets again. Most tests open with Level(n), which is start, tap start and tap levelN. Frame
 * counts matter in the asserts: each command other than wait runs one frame of 1/60 s.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test plays the example's scenes through its commands, from a first run.</summary>
public class GameTests : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameTests()
    {
        Reset();
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Reset();
    }

    static void Reset()
    {
        // Also deletes PlayerPrefs.txt in the working folder, so no progress from earlier runs
        // carries over.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        AudioListener.pause = false;
        Input.acceleration = new Vector3();
        Engine.Quit = false;
        mainmenu.CurrentLevel = 0;
        GameManager.isvibrate = false;
    }

    static string Play(params string[] commands)
    {
        string state = null;
        foreach (var command in commands)
            state = command == "start" ? Program.Start() : Program.Run(command);
        return state;
    }

    static string Level(int n) => Play("start", "tap start", "tap level" + n);
    static Rigidbody Ring(int n) => Program.Object("ring" + n).GetComponent<Rigidbody>();
    /// <summary>
    /// Takes the first active object of that name, so the sound button of whichever panel is shown.
    /// </summary>
    static Sprite Icon(string button) => Engine.Objects.First(o => o.name == button && o.activeInHierarchy).GetComponent<Image>().sprite;

    [Fact]
    public void MenuStepsBetweenItsPanels()
    {
        Assert.StartsWith("MainMenu panels=levelselection ", Play("start", "tap start"));
        Assert.StartsWith("MainMenu panels=main ", Play("key escape"));
        Assert.StartsWith("MainMenu panels=exit ", Play("key escape"));
        Assert.StartsWith("MainMenu panels=main ", Play("tap cancel"));
        Play("tap exit", "tap quit");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void CompletedLevelsAreOpenAndTheRestLocked()
    {
        // Three completed levels open buttons 1 to 3, so level4 is refused and printed as not
        // interactable.
        PlayerPrefs.SetInt("LevelCompletedPP", 3);
        var state = Play("start", "tap start", "tap level4");
        Assert.Contains("level4 is not interactable", output.ToString());
        Assert.Contains("MainMenu panels=levelselection open=1,2,3 sprites=level,level,level,locked,locked,locked,locked,locked,locked,locked ", state);
    }

    [Fact]
    public void ALevelStartsWithItsTimeRingsAndItems()
    {
        PlayerPrefs.SetInt("LevelCompletedPP", 2);
        Assert.StartsWith("gameplay panels=gameplay level=2 items=items2 Timer=50 rings=5 ", Level(2));
    }

    [Fact]
    public void RingsOnAPegCountAndAMatchingColourAddsTime()
    {
        Level(1);
        // Turns vibration on and resumes with Escape before the time is read, so these frames are
        // not counted below.
        Play("tap pause", "tap vibrate", "key escape");
        var time = GameManager.TimeLimit;
        Assert.Contains(" rings=3 ", Play("land ring1 peg1"));
        // A red ring on red peg1 adds 3, minus the one frame the land command runs.
        Assert.Equal(time + 3 - 1 / 60f, GameManager.TimeLimit, 3);
        Assert.Contains("vibrate", output.ToString());
        Assert.Equal(0.8f, Ring(1).mass);
        Assert.Contains(" rings=2 ", Play("land ring6 peg1"));
        // Blue ring6 on the red peg adds nothing, so only a second frame has gone.
        Assert.Equal(time + 3 - 2 / 60f, GameManager.TimeLimit, 3);
        Assert.Contains(" rings=3 ", Play("lift ring6 peg1"));
        Assert.Equal(0.25f, Ring(6).mass);
        Play("lift ring1 peg1", "land ring1 peg1");
        // Five frames in all; landing ring1 a second time adds no more time.
        Assert.Equal(time + 3 - 5 / 60f, GameManager.TimeLimit, 3);
    }

    [Fact]
    public void PumpsPushTheRingsInTheirReachAndSound()
    {
        Level(1);
        // Rings 1 to 4 are within radius 2 of pump2 at x -3; ring5 is not and gets no force.
        Play("hold pumpleft 2");
        foreach (var n in new[] { 1, 4 })
        {
            Assert.Equal(7, Ring(n).force.x, 2);
            Assert.Equal(70, Ring(n).force.y, 2);
        }
        Assert.Equal(-50 / 800f, Ring(1).torque.z, 4);
        Assert.Equal(0, Ring(5).force.y);
        Assert.Contains(Engine.Objects, o => o.name == "bubble(Clone)" && o.transform.position.x == -3);
        Assert.Contains("sound: pumped", output.ToString());

        // Sound is turned off and play resumed, so the second pump's sound is muted and the output
        // keeps a single sound line.
        Play("tap pause", "tap sound", "key escape", "hold pumpright 1");
        Assert.Equal(-6, Ring(7).force.x, 2);
        Assert.Equal(0, Ring(6).force.y);
        Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("sound: "));
    }

    [Fact]
    public void TiltPushesTheRingsSidewaysOnThePlane()
    {
        Level(1);
        Program.Object("ring2").transform.position = new Vector3(-3.5f, -4, 1);
        Play("tilt 0.5", "wait 1");
        // 61 frames of tilt 0.5: the tilt command's own frame plus 60 from wait 1.
        Assert.Equal(0.5f * 61, Ring(2).force.x, 2);
        Assert.Equal(0, Program.Object("ring2").transform.position.z);
    }

    [Fact]
    public void ALevelCompletesAndOpensTheNextOne()
    {
        Level(1);
        // ring4 is lifted again, so 2.1 seconds of waiting do not complete the level.
        Assert.StartsWith("gameplay panels=gameplay ", Play("land ring1 peg1", "land ring2 peg1", "land ring3 peg1", "land ring4 peg2", "lift ring4 peg2", "wait 2.1"));
        // With ring4 back, the level completes between 1.9 and 2.1 seconds later.
        Assert.StartsWith("gameplay panels=gameplay ", Play("land ring4 peg2", "wait 1.9"));
        Assert.StartsWith("gameplay panels=levelup ", Play("wait 0.2"));
        Assert.Equal(2, PlayerPrefs.GetInt("LevelCompletedPP"));
        Assert.Contains(" open=1,2 ", Play("tap menu", "tap start"));
    }

    [Fact]
    public void NextGoesOnToLevelTenThenTheMenu()
    {
        // 11 opens every level button; completing level 9 and then 10 leaves the value at 11.
        PlayerPrefs.SetInt("LevelCompletedPP", 11);
        Level(9);
        Assert.StartsWith("gameplay panels=gameplay level=10 ", Play(Enumerable.Range(1, 9).Select(n => $"land ring{n} peg1").Append("wait 2.1").Append("tap next").ToArray()));
        Assert.Equal(11, PlayerPrefs.GetInt("LevelCompletedPP"));
        Assert.StartsWith("MainMenu ", Play(Enumerable.Range(1, 10).Select(n => $"land ring{n} peg1").Append("wait 2.1").Append("tap next").ToArray()));
    }

    [Fact]
    public void TheRoundEndsWhenTheTimeHasRunOut()
    {
        PlayerPrefs.SetInt("LevelCompletedPP", 10);
        Level(10);
        // Level 10 has 15 seconds; the round ends between 14.5 and 15.2 seconds of waiting.
        Assert.StartsWith("gameplay panels=gameplay ", Play("wait 14.5"));
        Assert.StartsWith("gameplay panels=gameover ", Play("wait 0.7"));
        Assert.StartsWith("gameplay panels=gameplay level=10 items=items10 Timer=15 rings=10 ", Play("tap restart"));
        // The time runs out again, and Escape from the game over panel then goes to the menu.
        Play("wait 15.5");
        Assert.StartsWith("MainMenu panels=main ", Play("key escape"));
    }

    [Fact]
    public void PauseFreezesTheTimerAndEscapeResumes()
    {
        Level(1);
        var timer = Play("tap pause");
        Assert.Contains("panels=pause ", timer);
        // While paused, a whole second changes nothing in the state line, timer included.
        Assert.Equal(timer, Play("wait 1"));
        Assert.StartsWith("gameplay panels=gameplay ", Play("key escape"));
        Assert.NotEqual(timer.Replace("pause", "gameplay"), Play("wait 0.1"));
    }

    [Fact]
    public void SoundStartsOnAndItsChoiceIsKept()
    {
        Play("start");
        Assert.False(AudioListener.pause);
        Level(1);
        Assert.False(AudioListener.pause);
        Play("tap pause", "tap sound");
        Assert.True(AudioListener.pause);
        Assert.Equal("soundoff", Icon("sound").name);
        // AudioListener.pause is static, so the mute outlasts the scene load along with the saved
        // Sound=0.
        Assert.Contains(" Sound=0 ", Play("tap menu"));
        Assert.True(AudioListener.pause);
        Play("tap sound");
        Assert.Equal(("soundon", false, 1), (Icon("sound").name, AudioListener.pause, PlayerPrefs.GetInt("Sound")));

        Level(1);
        Play("tap pause", "tap vibrate");
        Assert.Equal(("vibon", true), (Icon("vibrate").name, GameManager.isvibrate));
        Play("tap vibrate");
        Assert.Equal(("viboff", false), (Icon("vibrate").name, GameManager.isvibrate));
    }

    [Fact]
    public void RateOpensTheStore()
    {
        Play("start", "tap rate");
        Assert.Contains("open: https://play.google.com/store/apps/details?id=", output.ToString());
    }

    [Fact]
    public void PostAddsToTheSavedXpAndTheLeaderboardShowsIt()
    {
        PlayerPrefs.SetInt("XP", 120);
        Level(1);
        Play("land ring1 peg1", "land ring2 peg1", "land ring3 peg1", "land ring4 peg1", "wait 2.1");
        // 120 saved plus the AddToXp of 10 set in Program.Gameplay.
        Assert.Contains(" XP=130", Play("tap post"));
        Assert.Contains("log: Update Score Success", output.ToString());
        Play("tap menu", "tap leaderboard");
        // PlayGamesPlatform keeps reported scores in memory, so the board still shows 130 in the
        // menu scene.
        Assert.Contains("leaderboard xp: 130", output.ToString());
    }

    [Fact]
    public void ExitFromTheGameQuits()
    {
        Level(1);
        Play("tap pause", "tap exit");
        // Engine.Quit is set only by Application.Quit.
        Assert.True(Engine.Quit);
    }
}
