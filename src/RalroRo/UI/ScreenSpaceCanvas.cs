/*
 * Get caches one canvas a layer, made on first use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalroRo.UI
{
    /// <summary>
    /// One shared screen-space canvas a layer, drawn in the layer's order.
    /// </summary>
    public static class ScreenSpaceCanvas
    {
        private static readonly Dictionary<int, Canvas> Canvases = new Dictionary<int, Canvas>();

        public static Canvas Get(int layer, bool heightMatch)
        {
            Canvas canvas;
            // A destroyed canvas tests false and is replaced; heightMatch only names the new
            // canvas, so the cached one serves either flag.
            if (!Canvases.TryGetValue(layer, out canvas) || !canvas)
            {
                canvas = new GameObject("Canvas " + layer + (heightMatch ? " (height match)" : "")).AddComponent<Canvas>();
                canvas.sortingOrder = layer;
                Canvases[layer] = canvas;
            }
            return canvas;
        }
    }
}
