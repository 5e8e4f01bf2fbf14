/*
 * Acts as the INetworkHandler over WebSocket clients. Before scene load, valid settings cause a
 * persistent GameObject to be created. Its behaviour gets an enumerator that replays actions
 * queued from other threads. After scene load, the singleton is registered as the handler. Every
 * send takes a header whose first byte is a method id, plus byte-array parts, and is enqueued on a
 * pooled WSClient. Without initialization, the callback gets ServerError at once.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalroRo.Helpers;
using WebSocketSharp;

public class WebSocketProxy : INetworkHandler
{
    public const byte MethodIdClassBackup = 1;
    public const byte MethodIdSetUserName = 5;
    public const byte MethodIdLogin = 6;

    /// <summary>
    /// Caps pool growth: once ten clients exist, a busy client is reused instead of adding another.
    /// </summary>
    const int PoolThreshold = 10;
    public static WebSocketProxy s_Instance;

    public static WebSocketProxy Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new WebSocketProxy();

            return s_Instance;
        }
    }

    static List<Action> s_AsyncActions;

    static List<Action> AsyncActions
    {
        get
        {
            return s_AsyncActions ?? (s_AsyncActions = new List<Action>());
        }
    }

    static GameObject WSObject;
    static WebSocketBehaviour WSBehaviour;
    static bool Initialized;

    /// <summary>
    /// BeforeSceneLoad methods run before AfterSceneLoad ones, so InitializePlugin has already set
    /// Initialized by the time this registration happens.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void AssignInstance()
    {
        Debug.Log("Register WebSocket Instance as NetworkHandler.");
        NetworkHandler.Instance = WebSocketProxy.Instance;
    }

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    public static void InitializePlugin()
    {
        // When the settings are not valid, no callback object is created and Initialized stays
        // false, so every Send answers ServerError.
        if (JsonLoader<WebSocketProxySettings>.Instance.HasValidSetting)
        {
            InitializeCallbackObject();

            Initialized = true;
        }
    }

    static void InitializeCallbackObject()
    {
        WSObject = new GameObject("WebSocketController");
        GameObject.DontDestroyOnLoad(WSObject);
        WSBehaviour = WSObject.AddComponent<WebSocketBehaviour>();

        // Each step of the enumerator runs the queued actions once, then yields; the behaviour
        // drives the steps.
        WSBehaviour.AsyncToSyncEnumerator = AsyncToSyncInvokeEnumerator();
    }

    static IEnumerator AsyncToSyncInvokeEnumerator()
    {
        while (true)
        {
            // Other threads wait on the lock to add, so the clear drops nothing.
            lock (AsyncActions)
            {
                // Count is reread on each iteration. An action that queues another action on this
                // thread re-enters the lock, and the new action runs in this same pass before the
                // Clear. Other threads block on the lock until the batch ends.
                for (var i = 0; i < AsyncActions.Count; i++)
                {
                    if (AsyncActions[i] != null)
                        AsyncActions[i]();
                    else
                        Debug.LogError("null message, wtf");
                }

                AsyncActions.Clear();
            }

            yield return null;
        }
    }

    public static void LogSync(
        string logMessage)
    {
        AsyncToSyncInvoke(() =>
        {
            Debug.Log(logMessage);
        });
    }

    /// <summary>
    /// Callable from any thread; the action runs later, when the enumerator is stepped.
    /// </summary>
    public static void AsyncToSyncInvoke(
        Action action)
    {
        lock (AsyncActions)
            AsyncActions.Add(action);
    }

    static byte[] s_ClassBackupHeader;
    static byte[] ClassBackupHeader
    {
        get
        {
            // A single header byte, 1, built once and reused for every class backup.
            return s_ClassBackupHeader ?? (s_ClassBackupHeader = new byte[] { MethodIdClassBackup });
        }
    }

    static Encoding s_encoder;

    static Encoding encoder
    {
        get
        {
            return s_encoder ?? (s_encoder = Encoding.UTF8);
        }
    }

    public static string WSUrl
    {
        get
        {
            // Read from the settings on every access, so a change of CurrentEntry takes effect on
            // the next connection URL.
            return "ws://" + JsonLoader<WebSocketProxySettings>.Instance.CurrentEntry.URL + ":"
                                     + JsonLoader<WebSocketProxySettings>.Instance.CurrentEntry.Port;
        }
    }

    public static byte[] Encode(
        string s)
    {
        return encoder.GetBytes(s);
    }

    static Dictionary<string, byte[]> s_ClassNames;

    static Dictionary<string, byte[]> ClassNames
    {
        get
        {
            return s_ClassNames ?? (s_ClassNames = new Dictionary<string, byte[]>());
        }
    }

    /// <summary>
    /// Encodes each name to UTF-8 once and returns the same cached array afterwards, so callers
    /// must not modify the returned bytes.
    /// </summary>
    public static byte[] GetClassNameAsByteArray(
        string className)
    {
        byte[] result;
        if (!ClassNames.TryGetValue(className, out result))
        {
            result = encoder.GetBytes(className);
            ClassNames.Add(className, result);
        }

        return result;
    }

    static List<WSClient> s_ClientPool;

    public static List<WSClient> ClientPool
    {
        get
        {
            return s_ClientPool ?? (s_ClientPool = new List<WSClient>());
        }
    }

    public static WSClient GetClient()
    {
        // Clients are ranked by negated RemainingMessageCount, so a larger key means fewer pending
        // messages.
        var client = ClientPool.MaxValue(p => -p.RemainingMessageCount);

        // && binds tighter than ||: a client is created when none was found, or when the chosen
        // one still has messages and the pool holds fewer than ten. With ten busy clients, the
        // least busy one is returned.
        if (client == null
            || client.RemainingMessageCount > 0 && PoolThreshold > ClientPool.Count)
        {
            client = new WSClient();
            ClientPool.Add(client);
        }

        return client;
    }

    public static void Send(
        WSClient client,
        Action<WSCallback> callback,
        byte[] header, params
            byte[][] messages)
    {
        // When not initialized, the callback runs synchronously on the caller's thread with
        // ServerError and null args.
        if (Initialized)
            client.Enqueue(callback, header, messages);
        else
            callback(new WSCallback(WSResponseCodeEnum.ServerError, null));
    }

    public static void Send(
        Action<WSCallback> callback,
        byte[] header, params
            byte[][] messages)
    {
        if (Initialized)
            GetClient().Enqueue(callback, header, messages);
        else
            callback(new WSCallback(WSResponseCodeEnum.ServerError, null));
    }

    public static void SendClassBackup(
        Action<WSCallback> callback,
        string userID,
        byte serializationType,
        string className,
        byte[] classData,
        string time)
    {
        // After header byte 1, the parts are sent in this order: UTF-8 user id, one
        // serialization-type byte, cached class-name bytes, raw class data, and the UTF-8 time.
        Send(
            callback,
            ClassBackupHeader,
            encoder.GetBytes(userID),
            new byte[] { serializationType },
            GetClassNameAsByteArray(className),
            classData,
            encoder.GetBytes(time));
    }

    public static void SendUserName(
        Action<WSCallback> callback,
        string username)
    {
        // This header array is built on each call, unlike the cached class-backup header.
        Send(callback, new byte[] { MethodIdSetUserName }, encoder.GetBytes(username));
    }

    /// <summary>
    /// Adapts WSCallback to NetworkResponse. OK or Multipart counts as success, only the first arg
    /// supplies Data and RawData, and a null callback is skipped. The send goes through GetClient.
    /// </summary>
    public void Send(
        Action<NetworkResponse> callback,
        byte[] header, params
            byte[][] messages)
    {
        WebSocketProxy.Send(
            (result) =>
            {
                var networkResponse = new NetworkResponse()
                {
                    Success = result.code == WSResponseCodeEnum.Multipart || result.code == WSResponseCodeEnum.OK
                };

                if (result.args != null && result.args.Count > 0)
                {
                    networkResponse.Data = result.args[0].Data;
                    networkResponse.RawData = result.args[0].RawData;
                }

                if (callback != null)
                    callback(networkResponse);
            },
            header,
            messages);
    }
}
