/*
 * Plays the example as a player would. Each test gets a new instance and so a new Game, which
 * resets the scripts' statics and the stored prefs. The test sends it text commands through Play
 * and checks active objects, stored values, the timer text and printed lines. All output goes into
 * one StringWriter, and Play returns only what its own commands printed. Tests run one at a time
 * because Engine, the scripts and the console output are shared statics.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scenes with the example's commands, as a player would.</summary>
public class GameTests
{
    readonly StringWriter printed = new StringWriter();
    readonly Game game;

    public GameTests()
    {
        // Redirected before the Game is made, so the first scene's load line is captured too.
        Console.SetOut(printed);
        game = new Game();
    }

    string Play(params string[] lines)
    {
        var from = printed.ToString().Length;
        foreach (var line in lines) game.Run(line);
        return printed.ToString().Substring(from);
    }

    static bool On(string name) => Engine.Find(name) != null;

    static string Timer() => Game.One<GameManagerr>().timer.text;

    /// <summary>
    /// Counts the interstitial line, which the win and loss tests expect exactly once.
    /// </summary>
    static int Ads(string printed) => Regex.Matches(printed, "AdMob, Unity or StartApp interstitial").Count;

    [Fact]
    public void MenuNavigation()
    {
        Play("click btnFunctions play", "key Escape");
        Assert.True(!On("hud") && On("modes") && !On("quitpanel"));
        Play("click btnFunctions mode2");
        Assert.True(On("mode2Levels") && !On("modes"));
        Play("click btnFunctions mode2back", "click btnFunctions nothing");
        Assert.True(On("modes") && !On("mode2Levels") && !On("hud"));
        Play("click btnFunctions modesback");
        Assert.True(On("hud") && !On("modes"));
    }

    [Fact]
    public void SoundSetting()
    {
        Play("click btnFunctions soundoff");
        // The sound-off button stores 2. Level 1 reads it back, so the sound stays off after
        // loading.
        Assert.Equal(2, PlayerPrefs.GetInt("playsound"));
        Assert.True(!Game.One<AudioSource>().enabled && On("soundoffbutton") && !On("soundonbutton"));
        Play("click mode1level 1", "show");
        Assert.False(Game.One<AudioSource>().enabled);
        Play("click mainmenu", "click btnFunctions soundon");
        Assert.True(Game.One<AudioSource>().enabled && On("soundonbutton") && !On("soundoffbutton"));
    }

    [Fact]
    public void QuitPrompt()
    {
        // The first Escape shows an interstitial and opens the quit panel, a second Escape closes
        // it, and yes quits.
        Assert.Contains("StartApp interstitial", Play("key Escape"));
        Assert.True(On("quitpanel") && !On("hud"));
        Play("key Escape");
        Assert.True(!On("quitpanel") && On("hud"));
        Play("key Escape", "click no");
        Assert.True(!On("quitpanel") && On("hud"));
        Assert.Contains("[quit]", Play("click yes"));
    }

    [Fact]
    public void LockedNotices()
    {
        Play("click lockk2", "click lockk1");
        Assert.True(On("text1") && !On("text2"));
        // text1 is still up 1.4 s after the click and gone 0.2 s later.
        Play("wait 1.4");
        Assert.True(On("text1"));
        Play("wait 0.2");
        Assert.False(On("text1"));
    }

    [Fact]
    public void StoreLinksAndShare()
    {
        var shown = Play("click game1", "click game2", "click RateUs", "click share");
        foreach (var id in new[] { "examplestudio.extreme.truck.cargo.drive", "examplestudio.truck.cargo.pk.driver", "examplegames.Police.Car.Parking3D" })
            Assert.Contains("[open] https://play.google.com/store/apps/details?id=com." + id, shown);
        Assert.Contains("[share] Police Car Parking3D: https://play.google.com/store/apps/details?id=com.examplegames.Police.Car.Parking3D", shown);
    }

    [Fact]
    public void LevelSelect()
    {
        // unlock2 is unset and reads 0, so level 2 is past 0 + 1 and stays locked. Level 1 loads
        // level2 with selectlevel2 = 1.
        Play("click mode2level 2");
        Assert.True(On("text1") && Application.loadedLevelName == "mainmenu");
        Play("click mode2level 1");
        Assert.True(Application.loadedLevelName == "level2" && levelsscript.selectlevel2 == 1);
    }

    [Fact]
    public void LevelStart()
    {
        // unlock3 = 1 allows level 2, since 2 <= 1 + 1. Level 2 takes the second entries from
        // Game.Build: spawn2, spot2, ground2, environment2 and 90 s, shown as 1:30.
        PlayerPrefs.SetInt("unlock3", 1);
        var shown = Play("click mode3level 2", "click forward", "click restart", "show");
        Assert.Equal(Engine.Find("spawn2").transform.position, Engine.Find("car").transform.position);
        Assert.Equal(Engine.Find("spawn2").transform.rotation, Engine.Find("car").transform.rotation);
        Assert.Equal(Engine.Find("spot2").transform.rotation, Engine.Find("winplace").transform.rotation);
        Assert.Equal(Engine.Find("spot2").transform.position, Engine.Find("blinker").transform.position);
        Assert.Equal("ground2", Engine.Find("plan").GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.True(On("environment2") && !On("environment1") && !On("environment3"));
        Assert.Equal("1:30", Timer());
        // Restart undoes the forward click, so the gear buttons are back as a fresh level shows
        // them.
        Assert.True(!On("backk") && On("forwardd") && On("upgear") && !On("downgear"));
        Assert.Contains("[ad] banner hidden", shown);
    }

    [Fact]
    public void CountdownAndLossByTime()
    {
        // Level 1 lasts 60 s; 30.5 s after the loading frame the timer reads 0:29.
        Play("click mode1level 1", "wait 30.5");
        Assert.Equal("0:29", Timer());
        Play("wait 29");
        Assert.False(On("gameoverpanel"));
        // No loss about 59.5 s in, but by 62.5 s the level is lost with the sound off.
        var shown = Play("wait 3");
        Assert.True(On("gameoverpanel") && !On("hud2") && !Game.One<AudioSource>().enabled);
        Assert.Equal(1, Ads(shown));
    }

    [Fact]
    public void LossByObstacleAndTheNextStart()
    {
        // show runs the loaded level's first frame, in which environment1 becomes active. touch
        // needs obstacle1 to be active already when the command is read.
        Play("click mode1level 1", "show", "touch obstacle1");
        Assert.True(On("gameoverpanel") && !On("hud2"));
        Play("click restart", "wait 1");
        Assert.False(On("gameoverpanel"));
    }

    [Fact]
    public void ParkingWinCountsOneSecondInAll()
    {
        // Wheels on fin for 0.6 s and then on the road for 1 s give no win. After fin again,
        // selectlevel1 moves to 2 and unlock1 rises from 0 to 1.
        Play("stage forward", "click mode1level 1", "wheels fin fin fin fin", "wait 0.6", "wheels road road road road", "wait 1");
        Assert.False(On("gamewinpanel"));
        var shown = Play("wheels fin fin fin fin", "wait 0.5", "wait 2");
        Assert.True(On("gamewinpanel") && !On("hud2") && !Game.One<AudioSource>().enabled);
        Assert.True(levelsscript.selectlevel1 == 2 && PlayerPrefs.GetInt("unlock1") == 1);
        Assert.Equal(1, Ads(shown));
    }

    [Theory]
    [InlineData("forward", "fin fin fin fin", true)]
    [InlineData("forward", "fin fin fin road", false)]
    [InlineData("reverse", "fin fin backwin backwin", true)]
    [InlineData("reverse", "fin fin fin fin", false)]
    public void WheelTagsDecideTheWin(string stage, string wheels, bool wins)
    {
        // Forward wins only with all four wheels on fin. Reverse wins with the front pair on fin
        // and the back pair on backwin.
        Play("stage " + stage, "click mode1level 1", "wheels " + wheels, "wait 2");
        Assert.Equal(wins, On("gamewinpanel"));
        Assert.False(On("gameoverpanel"));
    }

    [Fact]
    public void EnteringTheReverseSpotWinsOnce()
    {
        Play("stage reverse", "click mode2level 1", "touch ReverseCollider");
        Assert.True(On("gamewinpanel") && PlayerPrefs.GetInt("unlock2") == 1);
        Play("click restart", "wait 1");
        Assert.False(On("gamewinpanel"));
    }

    [Fact]
    public void UnlockKeyOnlyRises()
    {
        // Winning level 1 leaves unlock1 at 2, so level 4 (4 > 2 + 1) is locked and level 3 still
        // loads.
        PlayerPrefs.SetInt("unlock1", 2);
        Play("click mode1level 1", "wheels fin fin fin fin", "wait 1.2", "click mainmenu", "click mode1level 4");
        Assert.True(PlayerPrefs.GetInt("unlock1") == 2 && On("text1"));
        Play("click mode1level 3");
        Assert.Equal("level1", Application.loadedLevelName);
    }

    [Fact]
    public void EscapeDoesNotPauseAnEndedLevel()
    {
        Play("click mode1level 1", "show", "touch obstacle1", "key Escape");
        Assert.False(On("pausepanel"));
        Play("click restart", "wheels fin fin fin fin", "wait 1.2", "key Escape");
        Assert.True(On("gamewinpanel") && !On("pausepanel"));
    }

    [Fact]
    public void PauseAndResume()
    {
        // 10.5 s into level 1 the timer reads 0:49. A 5 s pause leaves it there, and 1 s after
        // resuming it reads 0:48.
        Play("click mode1level 1", "wait 10.5");
        var shown = Play("key Escape", "wait 5");
        Assert.True(On("pausepanel") && !On("hud2") && Timer() == "0:49");
        Assert.Contains("banner at the top", shown);
        Assert.Contains("Unity Ads and AdMob interstitial", shown);
        Play("key Escape", "wait 1");
        Assert.True(!On("pausepanel") && On("hud2") && Timer() == "0:48");
        Play("click Pause");
        Assert.True(On("pausepanel"));
        Play("click Resume");
        Assert.False(On("pausepanel"));
        // A parking win does not complete while paused, but it does within 1 s of resuming.
        Play("wheels fin fin fin fin", "wait 0.5", "click Pause", "wait 2");
        Assert.False(On("gamewinpanel"));
        Play("click Resume", "wait 1");
        Assert.True(On("gamewinpanel") && !On("pausepanel"));
    }

    [Fact]
    public void LeavingALevel()
    {
        // The win moves the selection to level 2, so restart comes back with environment2.
        Play("click mode3level 1", "wheels fin fin fin fin", "wait 1.2", "click restart", "show");
        Assert.True(Application.loadedLevelName == "level3" && On("environment2"));
        Play("click Next", "key Escape");
        Assert.True(On("mode3Levels") && !On("quitpanel"));
        Play("click btnFunctions mode3back", "wait 1");
        Assert.True(On("modes") && !On("mode3Levels"));
        Play("click mode3level 1", "click mainmenu", "show");
        Assert.True(Application.loadedLevelName == "mainmenu" && On("hud") && !On("mode3Levels"));
        PlayerPrefs.SetInt("unlock3", 2);
        // unlock3 = 2 allows level 3, which lasts 120 s, and playing it must print no script
        // error.
        var shown = Play("click mode3level 3", "wheels fin fin fin fin", "wait 1.2", "click restart", "show");
        Assert.True(On("environment3") && Timer() == "2:00" && !shown.Contains("[error]"));
    }

    [Fact]
    public void GearButtons()
    {
        Play("click mode1level 1", "click forward");
        Assert.True(On("backk") && On("downgear") && !On("forwardd") && !On("upgear"));
        Play("click backword");
        Assert.True(!On("backk") && !On("downgear") && On("forwardd") && On("upgear"));
    }

    [Fact]
    public void ResetKeyReloadsTheScene()
    {
        // R reloads the scene: a second load line prints and the timer starts over at 1:00.
        var shown = Play("click mode1level 1", "wait 5", "key R", "show");
        Assert.Equal(2, Regex.Matches(shown, @"\[scene\] level1").Count);
        Assert.Equal("1:00", Timer());
    }

    [Fact]
    public void LookAtCamera()
    {
        Play("click mode1level 1", "show");
        // Right after the load the camera has only begun turning toward (1, 0, 1).
        Assert.InRange(Game.Aim<LookAtTargetController>().x, 0.05f, 0.1f);
        Play("wait 3");
        Assert.Equal(0.707f, Game.Aim<LookAtTargetController>().x, 2);
        // With smoothing off it turns at once: the car at (-10, 0, -10) lies along -x from the
        // camera at (0, 0, -10).
        Game.One<LookAtTargetController>().smooth = false;
        Play("put car -10 0 -10");
        Assert.Equal(-1f, Game.Aim<LookAtTargetController>().x, 3);
    }

    [Fact]
    public void UseKeyCamera()
    {
        Play("click mode1level 1");
        Assert.Empty(Engine.labels);
        // The usecam sits at (50, 0, 0). At 1.5 away the prompt shows and E sends Action to the
        // car; at 2.6 it does not.
        var shown = Play("put car 50 0 1.5", "key E");
        Assert.Equal(new[] { "Press ''E'' key to Use" }, Engine.labels);
        Assert.Contains("[use] car takes Action", shown);
        Play("put car 50 0 2.6");
        Assert.Empty(Engine.labels);
    }

    [Fact]
    public void FixedCamera()
    {
        Play("click mode1level 1", "put car 5 0 -5");
        Assert.Equal(1f, Game.Aim<RCCChildFixedCam>().x, 3);
    }

    [Fact]
    public void PedalButton()
    {
        // The hold frame plus 0.2 s raises the input to 0.6–0.7, and it reaches 1 by about 0.7 s.
        // Releasing lowers it the same way down to 0.
        Play("click mode1level 1", "hold", "wait 0.2");
        Assert.InRange(Game.One<RCCNGUIController>().input, 0.6f, 0.7f);
        Play("wait 0.5");
        Assert.Equal(1f, Game.One<RCCNGUIController>().input);
        Play("release", "wait 0.2");
        Assert.InRange(Game.One<RCCNGUIController>().input, 0.3f, 0.4f);
        Play("wait 0.5");
        Assert.Equal(0f, Game.One<RCCNGUIController>().input);
    }
}
