/// <summary>
/// Slides in the arrow that a level-up rewards.
/// </summary>
public class ArrowRewardGUI : RalroRoSingleton<ArrowRewardGUI>
{
    public HerpElement Herp;

    public void Show()
    {
        this.Herp.show();
    }

    public void Hide()
    {
        this.Herp.hide();
    }
}
