/*
 * Singleton finger hint placed at a viewport point on a canvas, faded in and out by coroutines and
 * optionally paired with a centred description popup. Point positions it and starts the fade-in,
 * Move keeps it following a point while the finger is enabled, and Complete starts the fade-out.
 * The static CurrentCoroutine is stopped before each new one starts, so only one fade runs at a
 * time.
 */
using System.Collections;
using RalroRo.UI;
using UnityEngine;
using UnityEngine.UI;
using RalroRo.Attributes;



[RalroRoSingleton(LoadFromPrefab = true, PrefabName = "FingerHint")]
public class FingerHintGUI : RalroRoSingleton<FingerHintGUI>
{
    private static Coroutine CurrentCoroutine;
    public RuntimeImage Finger;
    public RuntimeImage Circle;
    public RectTransform CircleRT;
    public Color StartColor;
    public Color EndColor;
    public float StartSize;
    public float EndSize;
    /// <summary>
    /// Recorded by Point so Complete and Move know whether a description popup is open.
    /// </summary>
    private static bool hasText;

    public CanvasGroup Group;
    public Canvas DefaultCanvas;


    protected Canvas  mainCanvas;

    /// <summary>
    /// DefaultCanvas wins when set; otherwise OverlayCanvas.DefaultCanvas is fetched once and
    /// cached.
    /// </summary>
    protected Canvas MainCanvas
    {
        get
        {
            if (DefaultCanvas != null)
                return DefaultCanvas;
            if (!this.mainCanvas)
                this.mainCanvas = OverlayCanvas.DefaultCanvas;
            return mainCanvas;
        }
    }

    public static void Point(Vector2 viewPort, LanguageKey text = null)
    {
        Instance.init(viewPort);

        if (CurrentCoroutine != null) Instance.StopCoroutine(CurrentCoroutine);

        CurrentCoroutine = Instance.StartCoroutine(Instance.Show());

        hasText = text != null;

        if (hasText)
        {
            DescriptionGUIBase<DescriptionGUI>.OffsetRadius = .05f;
            DescriptionGUIBase<DescriptionGUI>.Open(viewPort, DescriptionType.Center, text, OverlayCanvas.DefaultCanvas);
        }

    }

    public static void Complete()
    {
        if (CurrentCoroutine != null) Instance.StopCoroutine(CurrentCoroutine);

        CurrentCoroutine = Instance.StartCoroutine(Instance.Hide());
        if (hasText) DescriptionGUIBase<DescriptionGUI>.Close();
    }

    public static void Move(Vector2 viewPort)
    {
        // Ignored while the finger image is disabled.
        if (!Instance.Finger.enabled) return;
        Instance.cachedRectTransform.anchorMax = viewPort;
        Instance.cachedRectTransform.anchorMin = viewPort;
        if (hasText) DescriptionGUIBase<DescriptionGUI>.Move(viewPort);
    }
    private void init(Vector2 viewPort)
    {

        if (CurrentCoroutine != null) StopCoroutine(CurrentCoroutine);

        this.cachedTransform.SetParent(MainCanvas.transform, false);
        // Equal min and max anchors with a zero offset pin the hint to that fraction of the
        // parent, e.g. (0.5, 0.5) is the centre.
        this.cachedRectTransform.anchoredPosition = Vector3.zero;
        this.cachedRectTransform.anchorMax = viewPort;
        this.cachedRectTransform.anchorMin = viewPort;

    }

    IEnumerator Show()
    {
        Group.alpha = 1;
        float t = 0;
        Color color = Finger.color;
        while (t < 1)
        {
            // Rises at 5 per second of unscaled time, so the fade takes about 0.2 s and still runs
            // when time scale is zero.
            t += Time.unscaledDeltaTime * 5;
            color.a = t;
            Finger.color = color;
            yield return null;
        }
    }

    IEnumerator Hide()
    {
        float t = 1;

        while (t > 0)
        {
            // Fades the whole group rather than the finger colour, again at 5 per second unscaled.
            t -= Time.unscaledDeltaTime * 5;
            Group.alpha = t;
            yield return null;
        }

    }
}
