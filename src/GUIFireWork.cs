/*
 * Singleton that plays firework particle effects at random points in the upper part of the screen,
 * with a pool that grows on demand. Pop switches on the camera and canvas if they started
 * inactive, reuses the first idle particle system or instantiates Prefab, places it and plays a
 * sound. Delayed pops go through CallbackManager.DelayedCallback, with the count stored in
 * delayedCount and read back in OnCallback.
 */
using System.Collections.Generic;
using System.Linq;
using CallbackManagement;
using RalroRo.Attributes;
using UnityEngine;

[RalroRoSingleton(LoadFromPrefab = true, PrefabName = "GUI/FireWork")]
public class GUIFireWork : RalroRoSingleton<GUIFireWork>, ICallbackReceiver
{
    public const int MID_POP = 0;

    public ParticleSystem Prefab;
    public Canvas worldCanvas;
    public GameObject worldCamera;

    private bool IsEnabled;
    public List<ParticleSystem> PSPool = new List<ParticleSystem>();
    public List<RectTransform> RTPool = new List<RectTransform>();



    public override void EditorSetup()
    {
        base.EditorSetup();
        worldCanvas = this.GetComponentInChildren<Canvas>();
        worldCamera = this.GetComponentInChildren<Camera>().gameObject;

        // Pools collect children whose name contains "firework"; PSPool and RTPool must stay
        // index-aligned.
        PSPool = gameObject.GetComponentsInChildren<ParticleSystem>(true).ToList().FindAll(p => p.name.Contains("firework"));
        RTPool = PSPool.Select(p => p.GetComponent<RectTransform>()).ToList();

    }

    void Awake()
    {
        IsEnabled = worldCamera.activeInHierarchy;
    }

    public void Pop(int count)
    {
        if (!IsEnabled)
            Activate();
        for (int i = 0; i < count; i++)
        {
            // Viewport fractions: x between 0.1 and 0.9, y between 0.7 and 0.95, so bursts appear
            // near the top.
            Vector2 rand = new Vector2(Random.Range(0.1f, 0.9f), Random.Range(0.7f, 0.95f));

            int index = PSPool.FindIndex(f => !f.isPlaying);

            // No idle system, so a new one is made and appended to both pools at the same index.
            if (index == -1)
            {
                ParticleSystem p = Instantiate(Prefab);
                // Parented beside Prefab so the copy shares its canvas.
                p.transform.SetParent(Prefab.transform.parent, false);
                PSPool.Add(p);
                RTPool.Add(p.GetComponent<RectTransform>());
                index = PSPool.Count - 1;
            }
            RTPool[index].anchoredPosition = Vector3.zero;
            RTPool[index].anchorMax = rand;
            RTPool[index].anchorMin = rand;
            PSPool[index].Play();
            AudioManagerGenerated.Assets_Resources_BundleResources_Internal_Audio_Fireworks_Explode_wav.Play();
        }
    }

    private void Activate()
    {
        worldCamera.SetActive(true);
        worldCanvas.gameObject.SetActive(true);
    }

    [CBMethod]
    public void Pop()
    {
        Pop(2);
    }

    private void PopWithDelay(int count, float delay)
    {
        // The delayed callback pops the count that was passed.
        delayedCount = count;
        // A second call before this fires overwrites delayedCount and PopToken.
        PopToken = CallbackManager.DelayedCallback(this, MID_POP, delay, true);
    }
    public static void PopRandom(int count)
    {
        Instance.Pop(count);
    }

    public static void PopRandom(int count, float delay)
    {
        Instance.PopWithDelay(count, delay);
    }

    /// <summary>
    /// methodID is not checked; every callback pops delayedCount.
    /// </summary>
    public void OnCallback(int methodID, float time)
    {
        this.Pop(delayedCount);
    }

    public void FreeTokens()
    {
        PopToken.Cancel();
    }

    public void OnDisable()
    {
        PopToken.Cancel();
    }

    public JobCancellationToken PopToken;
    private int delayedCount;
}
