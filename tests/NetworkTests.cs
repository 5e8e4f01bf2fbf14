/*
 * Tests WebSocketProxy against a local GameServer: plugin start with good or bad settings, replies
 * delivered on the main thread, the client pool, and the queue that moves socket-thread actions
 * onto the main thread. Boot restarts the proxy as a fresh run would, and Reply pumps frames until
 * a callback arrives. Server tests stop the server in finally, so a failed assert doesn't leave
 * the port taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// Boots as a fresh run of the game does, with the shipped settings or with a port of 0.
    /// </summary>
    static void Boot(bool validSettings)
    {
        // Initialized is private and static; clearing it by reflection lets the proxy start again
        // in each test.
        typeof(WebSocketProxy).GetField("Initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        WebSocketProxySettings.RecacheInstance();
        if (!validSettings)
            WebSocketProxySettings.Instance.CurrentEntry.Port = 0;
        Host.NewScene();
        Host.Boot(typeof(WebSocketProxy).Assembly, null);
    }

    /// <summary>
    /// Runs frames until send's callback has run, and checks that it ran on this (the main) thread.
    /// </summary>
    static T Reply<T>(Action<Action<T>> send) where T : class
    {
        T reply = null;
        int thread = 0;
        send(r =>
        {
            reply = r;
            thread = Environment.CurrentManagedThreadId;
        });
        // Up to 2000 frames with 5 ms sleeps, about ten seconds, before giving up with a null
        // reply.
        for (int i = 0; i < 2000 && reply == null; i++)
        {
            Host.Frame();
            Thread.Sleep(5);
        }
        // A callback that never ran leaves thread at 0 and fails here.
        Assert.Equal(Environment.CurrentManagedThreadId, thread);
        return reply;
    }

    class MultipartServer(int port) : GameServer(port)
    {
        protected override (byte code, string[] args) Answer(byte method, List<byte[]> messages)
        {
            return ((byte)WSResponseCodeEnum.Multipart, new[] { "part" });
        }
    }

    [Fact]
    public void PluginStartRegistersTheProxyAndNeedsValidSettings()
    {
        Boot(false);
        // With bad settings no WebSocketBehaviour is made, yet the proxy is still the network
        // handler, and a send fails with ServerError without any frames being run.
        Assert.Null(UnityEngine.Object.FindObjectOfType<WebSocketBehaviour>());
        Assert.Same(WebSocketProxy.Instance, NetworkHandler.Instance);
        WSCallback reply = null;
        WebSocketProxy.SendUserName(r => reply = r, "alice");
        Assert.Equal(WSResponseCodeEnum.ServerError, reply.code);

        Boot(true);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<WebSocketBehaviour>());
    }

    [Fact]
    public void SendsGetTheServersAnswerOnTheMainThread()
    {
        Boot(true);
        int port = WebSocketProxySettings.Instance.CurrentEntry.Port;
        var server = new GameServer(port);
        server.Start();
        try
        {
            var user = Reply<WSCallback>(callback => WebSocketProxy.SendUserName(callback, "alice"));
            Assert.Equal(WSResponseCodeEnum.OK, user.code);
            Assert.Equal("alice", user.args[0].Data);
            var backup = Reply<WSCallback>(callback => WebSocketProxy.SendClassBackup(callback, "alice", 0, "Save", new byte[] { 1, 2, 3 }, "now"));
            // The answer echoes the class name, and "3" matches the three bytes sent; the server
            // keeps those bytes under user/class.
            Assert.Equal(new[] { "Save", "3" }, backup.args.Select(a => a.Data));
            Assert.Equal(new byte[] { 1, 2, 3 }, server.Backups["alice/Save"]);
            var login = Reply<NetworkResponse>(callback => NetworkHandler.Instance.Send(callback, new byte[] { 6 }, WebSocketProxy.Encode("u42")));
            Assert.True(login.Success);
            Assert.Equal("u42", login.Data);
            // Method 9 gets no successful answer.
            Assert.False(Reply<NetworkResponse>(callback => NetworkHandler.Instance.Send(callback, new byte[] { 9 })).Success);
        }
        finally
        {
            server.Stop();
        }
        // With the server stopped, sends fail with ServerError.
        Assert.Equal(WSResponseCodeEnum.ServerError, Reply<WSCallback>(callback => WebSocketProxy.SendUserName(callback, "bob")).code);

        server = new MultipartServer(port);
        server.Start();
        try
        {
            // A multipart answer counts as success.
            Assert.True(Reply<NetworkResponse>(callback => NetworkHandler.Instance.Send(callback, new byte[] { 6 })).Success);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void ClientPoolGrowsPastBusyClientsUpToTen()
    {
        WebSocketProxy.ClientPool.Clear();
        var idle = WebSocketProxy.GetClient();
        // An idle client is handed out again.
        Assert.Same(idle, WebSocketProxy.GetClient());
        for (int i = 0; i < 12; i++)
            WebSocketProxy.GetClient().Enqueue(r => { }, new byte[] { 9 }, new byte[0][]);
        // Twelve sends over a pool capped at ten: each of the ten clients gets one, and the two
        // left over go to the first two.
        Assert.Equal(new[] { 2, 2, 1, 1, 1, 1, 1, 1, 1, 1 }, WebSocketProxy.ClientPool.Select(c => c.RemainingMessageCount));
        // Class-name bytes are cached, so the same array comes back.
        Assert.Same(WebSocketProxy.GetClassNameAsByteArray("Save"), WebSocketProxy.GetClassNameAsByteArray("Save"));
    }

    [Fact]
    public void ActionsQueuedFromSocketThreadsAllRunOnTheMainThread()
    {
        Boot(true);
        int ran = 0;
        var threads = Enumerable.Range(0, 4).Select(_ => new Thread(() =>
        {
            for (int i = 0; i < 500000; i++)
                WebSocketProxy.AsyncToSyncInvoke(() => ran++);
        })).ToList();
        threads.ForEach(t => t.Start());
        while (threads.Any(t => t.IsAlive))
            Host.Frame();
        // One more frame runs what was queued after the loop's last frame.
        Host.Frame();
        Assert.Equal(2000000, ran);
    }
}
