using System;
using UnityEngine;

/// <summary>
/// The game's state: flags and counters in memory, records and settings kept in PlayerPrefs.
/// </summary>
public class DataBus
{
    public static DataBus Instance = new DataBus();

    public bool starting = true;
    public bool gaming;
    public bool ending;

    // Obstacles still to come in this level, and the longest wait between two of them (seconds).
    public int obsRestCount;
    public float createObstacleMaxTime = 3f;
    public int seriesPassLevelCount;

    // True all through the first launch ever.
    public bool isfirstPlay;

    public int Score { get; set; }
    public float Progress { get; set; }
    public float JumpSpeed { get; set; }
    public float PassedJumpSpeed { get; set; }
    public long LastADPlayTime { get; set; }

    public DataBus()
    {
        JumpSpeed = 1f;
        isfirstPlay = !PlayerPrefs.HasKey("Launched");
        PlayerPrefs.SetInt("Launched", 1);
    }

    public int BestScore
    {
        get { return PlayerPrefs.GetInt("BestScore", 0); }
        set { PlayerPrefs.SetInt("BestScore", value); }
    }

    public int Level
    {
        get { return PlayerPrefs.GetInt("Level", 1); }
        set { PlayerPrefs.SetInt("Level", value); }
    }

    // The chosen theme's first colour, "" until one is chosen.
    public string Color1
    {
        get { return PlayerPrefs.GetString("Color1", ""); }
        set { PlayerPrefs.SetString("Color1", value); }
    }

    public bool IsSoundOn
    {
        get { return PlayerPrefs.GetInt("IsSoundOn", 1) == 1; }
        set { PlayerPrefs.SetInt("IsSoundOn", value ? 1 : 0); }
    }

    public bool IsVibrate
    {
        get { return PlayerPrefs.GetInt("IsVibrate", 1) == 1; }
        set { PlayerPrefs.SetInt("IsVibrate", value ? 1 : 0); }
    }

    // Only a No-Ads purchase sets this.
    public bool IsNoADS
    {
        get { return PlayerPrefs.GetInt("IsNoADS", 0) == 1; }
        set { PlayerPrefs.SetInt("IsNoADS", value ? 1 : 0); }
    }

    public long GetTime()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// Higher levels bring more obstacles, closer together; the longest wait stays over 1 second.
    /// </summary>
    public void ApproveLevelDifficult()
    {
        this.obsRestCount = 5 + 5 * this.Level;
        this.createObstacleMaxTime = Math.Max(1.5f, 3f - 0.1f * (this.Level - 1));
    }
}
