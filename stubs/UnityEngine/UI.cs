// Stand-in for part of the Unity engine: the two UI components that src/ calls. Nothing is drawn.
namespace UnityEngine.UI
{
    public sealed class Slider : Behaviour
    {
        public float value;
    }

    public sealed class Text : Behaviour
    {
        public string text;
    }
}
