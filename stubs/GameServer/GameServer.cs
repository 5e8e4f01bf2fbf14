// Stand-in for the game's server, not the real one: a websocket server on localhost, on
// System.Net.HttpListener, that speaks the proxy's wire format (see src/WSClient.cs) and answers
// set-user-name, class backup and login from memory; any other method answers ServerError.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class GameServer(int port)
{
    public const byte OK = 0, ServerError = 2;
    public readonly ConcurrentDictionary<string, byte[]> Backups = new(); // by "user/class"
    readonly HttpListener listener = new() { Prefixes = { "http://localhost:" + port + "/" } };
    readonly ConcurrentBag<WebSocket> sockets = new();
    string userName;

    // Serves on the port of the shipped proxy settings until stopped.
    public static void Main()
    {
        var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "WebSocketProxySettings_json.txt")));
        int port = settings.RootElement.GetProperty("CurrentEntry").GetProperty("Port").GetInt32();
        new GameServer(port).Start();
        Console.WriteLine("Game server stand-in on ws://localhost:" + port + "/ (Ctrl+C stops it)");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        Task.Run(Accept);
    }

    public void Stop()
    {
        listener.Stop();
        foreach (var socket in sockets) socket.Abort();
    }

    async Task Accept()
    {
        while (listener.IsListening)
        {
            try
            {
                var context = await listener.GetContextAsync();
                var socket = (await context.AcceptWebSocketAsync(null)).WebSocket;
                sockets.Add(socket);
                _ = Task.Run(() => Serve(socket));
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is WebSocketException) { }
        }
    }

    async Task Serve(WebSocket socket)
    {
        var buffer = new byte[1 << 16];
        try
        {
            while (socket.State == WebSocketState.Open)
            {
                var frame = new MemoryStream();
                WebSocketReceiveResult received;
                do
                {
                    received = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    frame.Write(buffer, 0, received.Count);
                } while (!received.EndOfMessage);
                if (received.MessageType == WebSocketMessageType.Close) return;
                var reader = new BinaryReader(new MemoryStream(frame.ToArray()));
                var segments = new List<byte[]>();
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                    segments.Add(reader.ReadBytes(reader.ReadInt32()));
                (byte code, string[] args) answer;
                try { answer = Answer(segments[0][0], segments.Skip(1).ToList()); }
                catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException) { answer = (ServerError, new string[0]); }
                var reply = new MemoryStream();
                var writer = new BinaryWriter(reply);
                writer.Write(answer.code);
                foreach (var arg in answer.args.Select(Encoding.UTF8.GetBytes))
                {
                    writer.Write(arg.Length);
                    writer.Write(arg);
                }
                await socket.SendAsync(reply.ToArray(), WebSocketMessageType.Binary, true, CancellationToken.None);
            }
        }
        catch (WebSocketException) { }
    }

    // The reply's code and arguments for a request: methods 5 (set user name), 1 (class backup), 6 (login).
    protected virtual (byte code, string[] args) Answer(byte method, List<byte[]> messages)
    {
        string Text(int i) => Encoding.UTF8.GetString(messages[i]);
        switch (method)
        {
            case 5:
                userName = Text(0);
                Console.WriteLine("user name set: " + userName);
                return (OK, new[] { userName });
            case 1: // user id, serialization type, class name, data, time
                Backups[Text(0) + "/" + Text(2)] = messages[3];
                Console.WriteLine("backup of " + Text(2) + " for " + Text(0) + " at " + Text(4) + ": " + messages[3].Length + " bytes");
                return (OK, new[] { Text(2), messages[3].Length.ToString() });
            case 6: // the user id to log in, or none for a new one
                string id = messages.Count > 0 ? Text(0) : Guid.NewGuid().ToString("N");
                Console.WriteLine("login: " + id);
                return (OK, new[] { id });
        }
        return (ServerError, new string[0]);
    }
}
