/*
 * Closes DescriptionGUIBase over itself, so its statics share one singleton bubble.
 */
namespace RalroRo.UI
{
    public class DescriptionGUI : DescriptionGUIBase<DescriptionGUI>
    {
    }
}
