using System;

/// <summary>
/// The player's save, from TinyData_json.txt.
/// </summary>
public class TinyData : JsonLoader<TinyData>
{
    public ArrowSave[] Arrows = new ArrowSave[0];
    /// <summary>
    /// The two special arrows taken into matches, as indexes into Arrows; -1 for none.
    /// </summary>
    public int[] SelectedArrows = { -1, -1 };
    public int XP;
    public int Gold;
    public int Gems;
    public int[] CompletedTutorials = new int[0];
    public bool ClaimableDailyMission;
    public bool NewContent;
    public bool LevelUpWithLastWin;
    public bool SpecialArrowTutorialPending;
    public int NewArrow = -1;

    public static bool HasClaimableDailyMission
    {
        get { return Instance.ClaimableDailyMission; }
    }

    public static bool HasNewContent
    {
        get { return Instance.NewContent; }
    }

    public static bool DidLevelUpWithLastWin
    {
        get { return Instance.LevelUpWithLastWin; }
    }

    public static bool PlaySpecialArrowTutorial
    {
        get { return Instance.SpecialArrowTutorialPending; }
    }

    /// <summary>
    /// The index in ArrowDatabase of an arrow that is new to the player, else -1.
    /// </summary>
    public static int NewArrowIndex
    {
        get { return Instance.NewArrow; }
    }

    public static bool SameSpecialArrow
    {
        get { return Instance.SelectedArrows[0] == Instance.SelectedArrows[1]; }
    }

    public static bool IsTutorialCompleted(int id)
    {
        return Array.IndexOf(Instance.CompletedTutorials, id) >= 0;
    }
}
