/// <summary>
/// A key into LanguageManager's texts.
/// </summary>
public class LanguageKey
{
    public string Key;
}
