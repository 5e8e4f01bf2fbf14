/*
 * Static match state shared across the game: level, rewards, kill count, endless flag and kill-cam
 * flag. StartLevel resets the level, rewards and kills together and closes all menu pages and the
 * stat bar. ForceStopKillCam only clears its flag and logs.
 */
using UnityEngine;

/// <summary>
/// The match's state.
/// </summary>
public static class GameControl
{
    public static LevelStat CurrentStat = new LevelStat();
    public static LevelData CurrentLevel = new LevelData();
    public static bool IsEndlessMode;
    public static int EnemiesKilled;
    public static bool IsKillCamRunning;

    public static void ForceStopKillCam()
    {
        IsKillCamRunning = false;
        Debug.Log("Kill cam stopped");
    }

    /// <summary>
    /// Starts level index afresh, with the menu closed.
    /// </summary>
    public static void StartLevel(int index)
    {
        CurrentLevel = new LevelData { Index = index };
        CurrentStat = new LevelStat();
        EnemiesKilled = 0;
        MenuStatGUI.Instance.ActivateGUI(-1, false);
        Debug.Log("Level " + index + " started");
    }
}
