// Stand-in for Unity's UI package (UnityEngine.UI): the widgets keep what the game sets on them.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite pressedSprite;
    }

    public class Button : Component
    {
        public SpriteState spriteState;
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}
