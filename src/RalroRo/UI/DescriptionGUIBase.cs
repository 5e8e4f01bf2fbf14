/*
 * Open parents the singleton bubble under the canvas, shows it, sets its translated text and type,
 * then places it through Move; Close only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RalroRo.UI
{
    /// <summary>
    /// A text bubble shown beside a viewport point, OffsetRadius (in viewport units) above it.
    /// </summary>
    public class DescriptionGUIBase<T> : RalroRoSingleton<T> where T : DescriptionGUIBase<T>
    {
        public static float OffsetRadius;

        public Text Label;
        public DescriptionType Type;

        public static void Open(Vector2 viewPort, DescriptionType type, LanguageKey text, Canvas canvas)
        {
            var bubble = Instance;
            bubble.cachedTransform.SetParent(canvas.transform, false);
            bubble.cachedGameObject.SetActive(true);
            // A missing Label gets a Text on the bubble itself before the text is set.
            if (!bubble.Label)
                bubble.Label = bubble.cachedGameObject.AddComponent<Text>();
            bubble.Label.text = LanguageManager.Get(text.Key);
            bubble.Type = type;
            Move(viewPort);
        }

        public static void Close()
        {
            Instance.cachedGameObject.SetActive(false);
        }

        public static void Move(Vector2 viewPort)
        {
            var rect = Instance.cachedRectTransform;
            // Both anchors take one point, so nothing stretches: viewport (0.5, 0.5) with
            // OffsetRadius 0.1 anchors at (0.5, 0.6).
            rect.anchorMin = rect.anchorMax = viewPort + new Vector2(0, OffsetRadius);
        }
    }
}
