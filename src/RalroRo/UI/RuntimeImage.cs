using UnityEngine.UI;

namespace RalroRo.UI
{
    /// <summary>
    /// An Image whose sprite and color the game sets while it runs.
    /// </summary>
    public class RuntimeImage : Image
    {
    }
}
