// Plain stand-in for Unity's UI and event packages: Image, Text and UnityEvent, holding state for
// the stand-in renderer.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        internal override string Describe()
        {
            return "Image(" + (sprite == null ? "no sprite" : sprite.name) + ", fill " + fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")";
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";

        internal override string Describe()
        {
            return "Text(\"" + text + "\")";
        }
    }
}

namespace UnityEngine.Events
{
    /// <summary>
    /// Only the type CustomToggle's Inspector event derives from; nothing here invokes it.
    /// </summary>
    public class UnityEvent
    {
    }
}
