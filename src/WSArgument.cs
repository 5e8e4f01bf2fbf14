using System.Text;

/// <summary>
/// One argument of a server reply, as bytes and as UTF-8 text.
/// </summary>
public class WSArgument
{
    public readonly string Data;
    public readonly byte[] RawData;

    public WSArgument(byte[] rawData)
    {
        this.RawData = rawData;
        this.Data = Encoding.UTF8.GetString(rawData);
    }
}
