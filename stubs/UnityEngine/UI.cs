// A stand-in for the Unity engine's UI, not the engine: it keeps the values and draws nothing.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        public float maxValue = 1;
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite overrideSprite;
    }
}
