using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // A fresh install, launched; the first frame has run.
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        GameScene.Load();
        Engine.Frame(GameScene.Frame);
    }

    static DataBus Data { get { return DataBus.Instance; } }

    static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(GameScene.Command(command), command);
    }

    static string Printed(Action action)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    // Plays as a good player: jumps each obstacle of the player's colour as it comes near.
    static void Play(float seconds)
    {
        for (int i = (int)(seconds / GameScene.Frame); i > 0; i--)
        {
            float x, step = ObstacleManager.Instance.speed * GameScene.Frame;
            var near = Pool.Instance.objects.Where(o => o.activeSelf && (x = o.transform.position.x) >= 1.2f && x < 1.2f + step);
            Do("tap " + string.Join(" ", near.Select(o => o.tag == "obstacleWhite" ? "100" : "1000")));
        }
    }

    [Fact]
    public void Benchmark03SpawnsYellowLabelsOfItsType()
    {
        string printed = Printed(() => Do("bench 0 5", "bench 1 3"));
        Assert.Contains("bench: 5 x TextMeshPro \"@\" 96 RGBA(1, 1, 0, 1)", printed);
        Assert.Contains("bench: 3 x TextMesh \"@\" 96 RGBA(1, 1, 0, 1)", printed);
    }

    [Fact]
    public void LevelIsPlayedThrough()
    {
        Do("press start", "press start");
        Play(60);
        Assert.True(Ctrl.Instance.isPassedLevel, GameScene.State());
    }
}
