/// <summary>
/// The match HUD inside GameGUI, with its two abilities.
/// </summary>
public class IngameGUI : RalroRoSingleton<IngameGUI>
{
    public AbilityButton TarAbility;
    public AbilityButton SpecialAbility;

    public void SetActive(bool active)
    {
        this.cachedGameObject.SetActive(active);
    }
}
