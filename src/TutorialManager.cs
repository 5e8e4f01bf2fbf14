using System.Linq;
using UnityEngine;

/// <summary>
/// Runs tutorial sequences: a step points the finger hint at the TutorialElement of its sequence
/// and step, with the step's message.
/// </summary>
public static class TutorialManager
{
    public static int CurrentSequence = -1;
    public static int CurrentStep;
    public static bool IsAdvancePaused;

    public static void StartSequence(int id)
    {
        StartSequence(id, false);
    }

    /// <summary>
    /// Starts the sequence at its first step; a completed one only when force.
    /// </summary>
    public static void StartSequence(int id, bool force)
    {
        if (!force && TinyData.IsTutorialCompleted(id))
            return;
        CurrentSequence = id;
        CurrentStep = 0;
        IsAdvancePaused = false;
        var element = Object.FindObjectsOfType<TutorialElement>().FirstOrDefault(e => e.SequenceID == id && e.Step == 0);
        if (element != null)
            FingerHintGUI.Point(((RectTransform)element.transform).anchorMin, Tutorials.GetCachedInfo(id).Messages[0].Text);
    }

    /// <summary>
    /// Holds the running sequence at its current step.
    /// </summary>
    public static void PauseAdvance()
    {
        IsAdvancePaused = true;
    }
}
