// Stand-in for Unity (UnityEngine.UI): the UI graphics that the game uses; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new(1, 1, 1, 1);
        internal override string Describe() => base.Describe() + (color.a != 1 ? " alpha=" + Host.Format(color.a) : "");
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
        internal override string Describe() => base.Describe() + " \"" + text + "\"";
    }
}
