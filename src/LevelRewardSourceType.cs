/// <summary>
/// What earned a reward in a match.
/// </summary>
public enum LevelRewardSourceType
{
    Enemy,
    Level
}
