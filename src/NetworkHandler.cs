/// <summary>
/// The handler that the game sends its requests through.
/// </summary>
public static class NetworkHandler
{
    public static INetworkHandler Instance;
}
