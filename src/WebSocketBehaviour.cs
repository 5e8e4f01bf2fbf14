using System.Collections;
using UnityEngine;

/// <summary>
/// Runs WebSocketProxy's main-thread queue as its coroutine.
/// </summary>
public class WebSocketBehaviour : MonoBehaviour
{
    public IEnumerator AsyncToSyncEnumerator;

    private void Start()
    {
        this.StartCoroutine(this.AsyncToSyncEnumerator);
    }
}
