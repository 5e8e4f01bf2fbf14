using UnityEngine;

/// <summary>
/// The match's state.
/// </summary>
public static class GameControl
{
    public static bool IsKillCamRunning;

    public static void ForceStopKillCam()
    {
        IsKillCamRunning = false;
        Debug.Log("Kill cam stopped");
    }
}
