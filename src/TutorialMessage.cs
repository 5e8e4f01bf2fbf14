/// <summary>
/// One step's text key, which TutorialManager hands to the finger hint.
/// </summary>
public class TutorialMessage
{
    public LanguageKey Text;
}
