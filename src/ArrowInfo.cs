/// <summary>
/// One arrow in ArrowDatabase: its name and tutorial-message key.
/// </summary>
public class ArrowInfo
{
    public string Name;
    public LanguageKey TutorialMessage;
}
