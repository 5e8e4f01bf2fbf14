using System;

/// <summary>
/// The tutorial sequences, from Tutorials_json.txt.
/// </summary>
public class Tutorials : JsonLoader<Tutorials>
{
    public TutorialInfo[] Sequences = new TutorialInfo[0];

    /// <summary>
    /// The sequence as loaded, so a change made to it stays until the data is loaded again.
    /// </summary>
    public static TutorialInfo GetCachedInfo(int id)
    {
        return Array.Find(Instance.Sequences, s => s.ID == id);
    }
}
