/*
 * Stand-in for Unity's UI package (UnityEngine.UI): the Graphic, Text, Image, Button and Slider
 * components as far as the scripts use them. They hold what the scripts set; nothing is drawn.
 * CrossFadeAlpha sets the end alpha at once.
 */
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        CanvasRenderer renderer;

        public CanvasRenderer canvasRenderer
        {
            get { return renderer ?? (renderer = gameObject.GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>()); }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour { }

    public class Slider : Behaviour
    {
        public float value;
    }
}
