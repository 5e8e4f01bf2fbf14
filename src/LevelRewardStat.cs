/// <summary>
/// One reward that a match earned, with its source.
/// </summary>
public class LevelRewardStat
{
    public LevelRewardSourceType RewardSourceType;
    public int XP;
    public int Gold;

    /// <summary>
    /// Adds this reward to total.
    /// </summary>
    public void Collect(LevelReward total)
    {
        total.XP += this.XP;
        total.Gold += this.Gold;
    }
}
