// Stand-in for the Unity engine's UI components (UnityEngine.UI): the values that the scripts set and read.
// Nothing is drawn; a cross-fade is applied at once.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool preserveAspect;

        /// <summary>The sprite's texture, or a white one when there is none, as in the engine.</summary>
        public Texture mainTexture { get { return sprite == null ? Texture2D.whiteTexture : sprite.texture; } }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a);
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            color = new Color(color.r, color.g, color.b, alpha);
        }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
