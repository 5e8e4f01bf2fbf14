using System.Collections.Generic;

/// <summary>
/// What the current match earned.
/// </summary>
public class LevelStat
{
    public List<LevelRewardStat> RewardStats = new List<LevelRewardStat>();
}
