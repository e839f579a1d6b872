// Stand-in for Unity's UI (UnityEngine.UI): Graphic, Image, Text, Button, Outline. Nothing is drawn;
// the components keep what src/ sets. Written from src/'s calls; not Unity.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Outline : Behaviour
    {
    }
}
