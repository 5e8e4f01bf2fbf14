/// <summary>
/// The level-up panel, drawn over the defeat screen on a layer of its own.
/// </summary>
public class LevelUpGUI : FadeableGUI<LevelUpGUI>
{
    protected override int Layer
    {
        get
        {
            return 11;
        }
    }
}
