/*
 * Plays the game scene from xUnit tests. Each test starts from cleared PlayerPrefs and a freshly
 * loaded scene run for one frame, then drives it with text commands through GameScene.Command and
 * reads what the commands print. Game state sits in the DataBus and Ctrl singletons and the shared
 * Pool, so every test sees the same objects, and the assembly attribute runs tests one at a time.
 * PlayLevel and Hit build on Do: the first taps through a whole level, and the second puts a
 * pooled obstacle where a player rests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene, launched on a fresh install.
public class GameTests
{
    public GameTests()
    {
        // Prefs are cleared before the load so the scene reads no saved level, theme or tutorial
        // flag, which the first-play tutorial test relies on.
        PlayerPrefs.DeleteAll();
        GameScene.Load();
        Engine.Frame(GameScene.Frame);
    }

    static DataBus Data { get { return DataBus.Instance; } }
    static Ctrl C { get { return Ctrl.Instance; } }

    /// <summary>
    /// Swaps Console.Out for a StringWriter so everything printed during the commands comes back as
    /// one string. Any command that GameScene.Command rejects fails the test, with the command as
    /// the message. The finally block restores the real console even when an assert throws.
    /// </summary>
    static string Do(params string[] commands)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string command in commands)
                Assert.True(GameScene.Command(command), command);
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    static void Shows(string panels)
    {
        // Matches the whole ordered panel list in the state string, so "gaming" does not match a
        // state that shows "gaming,ending".
        Assert.Contains("panels=[" + panels + "]", GameScene.State());
    }

    // Starts, past the tutorial on a first play, and plays the level out as a good player would.
    static string PlayLevel()
    {
        string printed = "";
        // On a first play the first press only opens the tutorial, so this usually takes two
        // presses.
        while (!Data.gaming)
            printed += Do("press start");
        // The window starting at x 1.2 is one frame's travel wide. An obstacle moving at this
        // speed falls inside it on a single frame and so draws a single tap.
        float step = ObstacleManager.Instance.speed * GameScene.Frame, x;
        // The 9000-frame cap ends the loop if the level never finishes.
        for (int frame = 0; Data.gaming && frame < 9000; frame++)
        {
            var near = Pool.Instance.objects.Where(o => o.activeSelf && (x = o.transform.position.x) >= 1.2f && x < 1.2f + step);
            // White obstacles get "tap 100", which jumps the white player, and the rest get "tap
            // 1000", which jumps the black one (see TapsJumpThePlayerOfTheirHalf).
            printed += Do("tap " + string.Join(" ", near.Select(o => o.tag == "obstacleWhite" ? "100" : "1000")));
        }
        return printed;
    }

    static void Hit(GameObject obstacle, float y)
    {
        // Places a pooled obstacle at x 0. A y of 0.6 is the white player's resting height and
        // -0.6 the black player's, as TapsJumpThePlayerOfTheirHalf shows.
        Pool.Instance.Get(obstacle).transform.position = new Vector3(0, y);
    }

    [Fact]
    public void LaunchSlidesInTheStartScreenAndPutsOnTheSavedTheme()
    {
        GameScene.Load();
        // At 0.3 s the intro is mid-slide: the title is still above its rest, the button is not
        // yet full size and the score is still tilted.
        string printed = Do("wait 0.3");
        Assert.Contains("sound: start music", printed);
        float y = C.uI.startUIBestScoreAndTitle.transform.position.y;
        Assert.InRange(y, 3.1f, 11f);
        Assert.InRange(C.uI.startBtn.transform.localScale.x, 0.95f, 0.999f);
        Assert.True(C.uI.bestScore.transform.eulerAngles.z > 0);

        // The saved theme colour is applied on the next load, and the bottom background takes the
        // colour checked below.
        Data.Color1 = "D8ECF3";
        GameScene.Load();
        Engine.Frame(GameScene.Frame);
        Assert.Equal((Color)new Color32(0x1B, 0x3A, 0x4B, 255), C.CMR.bottomBg.material.color);
    }

    [Fact]
    public void StartShowsTheTutorialOnlyOnTheFirstPlayEverThenRuns()
    {
        Do("press start");
        Assert.False(Data.gaming);
        Shows("tutorial");
        // Score is set first so the second press is seen resetting it to 0 for a level of 10
        // obstacles.
        Data.Score = 5;
        Assert.Contains("sound: gaming music", Do("press start"));
        Assert.Equal(0, Data.Score);
        Assert.Equal(10, Data.obsRestCount);
        Do("wait 3");
        Shows("gaming");
        Assert.Contains(Pool.Instance.objects, o => o.activeSelf);

        // Reloading keeps the prefs, so the tutorial flag saved by the first play makes one press
        // start the game.
        GameScene.Load();
        Do("press start");
        Assert.True(Data.gaming);
    }

    [Fact]
    public void TapsJumpThePlayerOfTheirHalf()
    {
        // Two presses get past the tutorial. A jumping player leaves its rest height of ±0.6.
        Do("press start", "press start", "tap 1000");
        Assert.True(C.blackJump.transform.position.y < -0.6f && C.whiteJump.transform.position.y == 0.6f);
        Do("wait 0.6", "tap 100");
        Assert.True(C.blackJump.transform.position.y == -0.6f && C.whiteJump.transform.position.y > 0.6f);
        Do("wait 0.6", "tap 100 1000");
        Assert.True(C.blackJump.transform.position.y < -0.6f && C.whiteJump.transform.position.y > 0.6f);

        Do("wait 0.6");
        // In the editor, input comes from the mouse: a click at x 1000 jumps the black player,
        // just as "tap 1000" does.
        Application.platform = RuntimePlatform.OSXEditor;
        Input.mousePosition = new Vector3(1000, 0);
        Input.mouseButtonDown = true;
        Engine.Frame(GameScene.Frame);
        Assert.True(C.blackJump.transform.position.y < -0.6f);
    }

    [Fact]
    public void ObstaclesPassByScoringAndTheLastPassesTheLevel()
    {
        PlayLevel();
        Assert.True(C.isPassedLevel);
        Assert.Equal(10, Data.Score);
        Assert.Equal(0, Data.obsRestCount);
    }

    [Fact]
    public void AHitOnItsOwnColourEndsTheGame()
    {
        Do("press start", "press start");
        Data.Score = 3;
        Data.JumpSpeed = 0.95f;
        // A black obstacle at the white player's height does not end the game; only a white one
        // does, which is tested next.
        Hit(ObstacleManager.Instance.obstacleBlack, 0.6f);
        Do("wait 0.1");
        Assert.True(Data.gaming);

        Hit(ObstacleManager.Instance.obstacleWhite, 0.6f);
        string printed = Do("wait 0.2");
        Assert.True(Data.ending);
        // The loss saves score 3 as the best score and raises jump speed from 0.95 to 0.96.
        Assert.Equal(3, Data.BestScore);
        Assert.Equal(0.96f, Data.JumpSpeed, 3);
        Assert.Contains("sound: failed sound", printed);
        Assert.Equal(1f, C.CMR.upPlayerBody.material.color.r, 2);
        Assert.True(C.CMR.upPlayerBody.material.color.g < 0.1f);
        // After the loss the obstacles stop, so the last pooled object keeps its x.
        float x = Pool.Instance.objects.Last().transform.position.x;
        printed += Do("wait 0.7");
        Assert.Equal(x, Pool.Instance.objects.Last().transform.position.x);
        printed += Do("wait 2.3");
        // Two vibrations are printed over the 3.2 s since the hit.
        Assert.Equal(2, Regex.Matches(printed, "vibrate: 20 ms").Count);
        Shows("gaming,ending");
        Assert.True(C.uI.extraLife.activeSelf && !C.uI.next.activeSelf);

        Do("press restart", "ad Finished", "press start");
        // With vibration off, a loss prints no vibrate line.
        Data.IsVibrate = false;
        Hit(ObstacleManager.Instance.obstacleBlack, -0.6f);
        Assert.DoesNotContain("vibrate", Do("wait 1"));
        Assert.True(Data.ending);
    }

    [Fact]
    public void PassesInARowLowerJumpSpeedByAGrowingStepAndKeepTheScore()
    {
        Assert.Contains("sound: passed level sound", PlayLevel());
        Do("wait 1");
        Shows("gaming,ending,passed");
        Assert.True(C.uI.next.activeSelf && !C.uI.extraLife.activeSelf);
        // Passes in a row lower jump speed first to 0.99 and then to 0.97, a step of 0.01 and then
        // 0.02.
        Assert.Equal(0.99f, Data.JumpSpeed, 3);

        Data.IsNoADS = true;
        Do("press next");
        PlayLevel();
        // 25 is the 10 kept from the first level plus 15 scored in the second.
        Assert.Equal(25, Data.Score);
        Assert.Equal(0.97f, Data.JumpSpeed, 3);
    }

    [Fact]
    public void RestartRaisesTheLevelOnlyAfterAPassAndShowsFewInterstitials()
    {
        PlayLevel();
        // Only a restart after a pass shows the video ad and raises the level, which unhides the
        // level-2 theme.
        Assert.Contains("ad: video", Do("press restart"));
        Do("ad Finished", "wait 1");
        Shows("start,start buttons");
        Assert.Equal(2, Data.Level);
        Assert.False(GameScene.items[2].transform.GetComponentsInChildren<ThemeItemLockBtn>(true)[0].gameObject.activeSelf);
        Assert.DoesNotContain(Pool.Instance.objects, o => o.activeSelf);

        Do("press start");
        Hit(ObstacleManager.Instance.obstacleWhite, 0.6f);
        Do("wait 0.1");
        Assert.DoesNotContain("ad:", Do("press restart"));
        Assert.Equal(2, Data.Level);

        // With the last ad 91 s ago and no-ads set, a restart still shows no ad.
        Data.LastADPlayTime = Data.GetTime() - 91 * 1000;
        Data.IsNoADS = true;
        Do("press start");
        Hit(ObstacleManager.Instance.obstacleWhite, 0.6f);
        Assert.DoesNotContain("ad:", Do("wait 0.1", "press restart"));

        // Before the ads initialize no ad shows and the flags stay.
        GameScene.Load();
        C.ADM.ShowVideo();
        Assert.True(Data.starting);
    }

    [Fact]
    public void NextGoesOnAfterAPassAndAfterALossOnlyForAFinishedAd()
    {
        Do("press start", "press start", "wait 6");
        Assert.True(Data.ending && !C.isPassedLevel);
        int toCome = Data.obsRestCount;
        foreach (string result in new[] { "Skipped", "Failed" })
        {
            // Skipped and failed rewarded ads both leave the game ended and not running.
            Assert.Contains("ad: rewardedVideo", Do("press next"));
            Assert.False(Data.ending);
            Do("ad " + result);
            Assert.True(Data.ending && !Data.gaming);
        }
        Do("press next", "ad Finished");
        Assert.True(Data.gaming && !Data.ending);
        // A finished rewarded ad resumes the game with 3 more obstacles to come.
        Assert.Equal(toCome + 3, Data.obsRestCount);

        PlayLevel();
        Do("press next");
        Assert.Equal(2, Data.Level);

        // After a fresh load, NextAndExtraLife leaves the ending flag set, as ShowVideo did above.
        GameScene.Load();
        Data.ending = true;
        C.NextAndExtraLife();
        Assert.True(Data.ending);
    }

    [Fact]
    public void ThemeItemsPutOnTheirColoursOverASecond()
    {
        Do("wait 1", "press theme", "wait 1");
        Shows("start,start buttons,theme");
        // Halfway through the one-second blend, the red channel lies strictly between 0 and 1.
        Do("press item 0", "wait 0.5");
        Assert.InRange(C.CMR.startUISoundOn.color.r, 0.001f, 0.999f);
        Do("wait 0.5");
        Assert.Equal(new Color(0, 0, 0), C.CMR.startUISoundOn.color);
        Assert.Equal(new Color(0, 0, 0), C.CMR.upPlayerBody.material.color);
        Assert.Equal("FFFFFF", Data.Color1);
        Do("press close", "wait 1");
        Shows("start,start buttons");

        // An unreadable colour string makes the start text transparent black.
        GameScene.items[0].color3 = "nonsense";
        Do("press item 0", "wait 1");
        Assert.Equal(new Color(0, 0, 0, 0), C.CMR.startUIStartTxt.color);
    }

    [Fact]
    public void ThemeLocksOpenByAdsLevelOrPurchase()
    {
        Do("press item 1", "ad Finished");
        var adLock = GameScene.items[1].GetComponentsInChildren<ThemeItemLockBtn>(true)[0];
        // The ad lock counts finished ads as "n/2" and hides itself at 2/2.
        Assert.Equal("1/2", adLock.txt.text);
        Do("press item 1", "ad Finished");
        Assert.Equal("2/2", adLock.txt.text);
        Assert.False(adLock.gameObject.activeSelf);

        var levelLock = GameScene.items[2].GetComponentsInChildren<ThemeItemLockBtn>(true)[0];
        Data.Level = 2;
        PlayLevel();
        Do("press next");
        // Raising the level through "press next" leaves the level lock shown; here only
        // OnPaySuccessed hides it.
        Assert.True(levelLock.gameObject.activeSelf);
        levelLock.OnPaySuccessed();
        Assert.False(levelLock.gameObject.activeSelf);
    }

    [Fact]
    public void Benchmark03SpawnsYellowLabelsOfItsType()
    {
        // "bench 0" spawns TextMeshPro labels and "bench 1" TextMesh labels, as many as the second
        // number, each an "@" of size 96 in yellow.
        Assert.Contains("bench: 5 x TextMeshPro \"@\" 96 RGBA(1, 1, 0, 1)", Do("bench 0 5"));
        Assert.Contains("bench: 3 x TextMesh \"@\" 96 RGBA(1, 1, 0, 1)", Do("bench 1 3"));
    }
}
