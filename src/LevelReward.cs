/// <summary>
/// The XP and gold totals that LevelRewardStat.Collect adds to.
/// </summary>
public class LevelReward
{
    public int XP;
    public int Gold;
}
