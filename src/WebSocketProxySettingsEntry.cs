/// <summary>
/// Server address; HasValidSetting needs a non-empty URL and a positive Port.
/// </summary>
public class WebSocketProxySettingsEntry
{
    public string URL;
    public int Port;
}
