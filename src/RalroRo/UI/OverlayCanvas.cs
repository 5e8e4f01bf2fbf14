using UnityEngine;

namespace RalroRo.UI
{
    /// <summary>
    /// The canvas drawn over all others, for hints and bubbles.
    /// </summary>
    public static class OverlayCanvas
    {
        private static Canvas s_DefaultCanvas;

        public static Canvas DefaultCanvas
        {
            get
            {
                if (!s_DefaultCanvas)
                {
                    s_DefaultCanvas = new GameObject("OverlayCanvas").AddComponent<Canvas>();
                    s_DefaultCanvas.sortingOrder = short.MaxValue;
                }
                return s_DefaultCanvas;
            }
        }
    }
}
