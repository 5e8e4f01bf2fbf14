using System.Collections.Generic;

/// <summary>
/// The game's texts by key, from LanguageManager_json.txt.
/// </summary>
public class LanguageManager : JsonLoader<LanguageManager>
{
    public Dictionary<string, string> Texts = new Dictionary<string, string>();

    /// <summary>
    /// The text of key, or key itself when the data has none.
    /// </summary>
    public static string Get(string key)
    {
        string text;
        return Instance.Texts.TryGetValue(key, out text) ? text : key;
    }
}
