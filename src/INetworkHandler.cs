using System;

/// <summary>
/// Sends a request to the game's server: a header, then the messages; the reply goes to callback.
/// </summary>
public interface INetworkHandler
{
    void Send(Action<NetworkResponse> callback, byte[] header, params byte[][] messages);
}
