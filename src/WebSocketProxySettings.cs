/// <summary>
/// Where the game's server is, from WebSocketProxySettings_json.txt.
/// </summary>
public class WebSocketProxySettings : JsonLoader<WebSocketProxySettings>
{
    public WebSocketProxySettingsEntry CurrentEntry;

    public bool HasValidSetting
    {
        get { return this.CurrentEntry != null && !string.IsNullOrEmpty(this.CurrentEntry.URL) && this.CurrentEntry.Port > 0; }
    }
}
