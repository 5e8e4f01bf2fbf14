using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using WebSocketSharp;

/// <summary>
/// One websocket to WebSocketProxy.WSUrl (read on the main thread as a request is queued), opened
/// on first use. Requests go out in order from a thread of the client's own, each as one binary
/// frame of length-prefixed segments (a 4-byte little-endian length, then the bytes), the header
/// first; a reply is one frame: a code byte, then the arguments as segments. Each reply is handed
/// to its callback on the main thread.
/// </summary>
public class WSClient
{
    private const int ReplyTimeout = 5000;
    private readonly BlockingCollection<Action> requests = new BlockingCollection<Action>();
    private readonly BlockingCollection<byte[]> replies = new BlockingCollection<byte[]>();
    private WebSocket socket;
    private int remaining;

    public WSClient()
    {
        new Thread(() =>
        {
            foreach (var request in this.requests.GetConsumingEnumerable())
                request();
        }) { IsBackground = true }.Start();
    }

    /// <summary>
    /// The requests whose callbacks have not run yet.
    /// </summary>
    public int RemainingMessageCount
    {
        get { return this.remaining; }
    }

    public void Enqueue(Action<WSCallback> callback, byte[] header, byte[][] messages)
    {
        Interlocked.Increment(ref this.remaining);
        string url = WebSocketProxy.WSUrl;
        this.requests.Add(() =>
        {
            var reply = this.Request(url, header, messages);
            WebSocketProxy.AsyncToSyncInvoke(() =>
            {
                Interlocked.Decrement(ref this.remaining);
                callback(reply);
            });
        });
    }

    /// <summary>
    /// Sends one request and waits for its reply; ServerError when the server can't be reached or
    /// does not answer in time.
    /// </summary>
    private WSCallback Request(string url, byte[] header, byte[][] messages)
    {
        try
        {
            if (this.socket == null || this.socket.ReadyState != WebSocketState.Open)
            {
                this.socket = new WebSocket(url);
                this.socket.Log.Output = (data, file) => { };
                this.socket.OnMessage += (sender, e) => this.replies.Add(e.RawData);
                this.socket.Connect();
            }
            var frame = new MemoryStream();
            var writer = new BinaryWriter(frame);
            foreach (var segment in messages.Prepend(header))
            {
                writer.Write(segment.Length);
                writer.Write(segment);
            }
            byte[] reply;
            while (this.replies.TryTake(out reply))
            {
            }
            if (this.socket.ReadyState != WebSocketState.Open)
                throw new IOException("no connection to " + url);
            this.socket.Send(frame.ToArray());
            if (!this.replies.TryTake(out reply, ReplyTimeout))
                throw new TimeoutException("no reply from " + url);
            var reader = new BinaryReader(new MemoryStream(reply));
            var code = (WSResponseCodeEnum)reader.ReadByte();
            var args = new List<WSArgument>();
            while (reader.BaseStream.Position < reply.Length)
                args.Add(new WSArgument(reader.ReadBytes(reader.ReadInt32())));
            return new WSCallback(code, args);
        }
        catch (Exception e)
        {
            WebSocketProxy.LogSync("WSClient: " + e.Message);
            return new WSCallback(WSResponseCodeEnum.ServerError, null);
        }
    }
}
