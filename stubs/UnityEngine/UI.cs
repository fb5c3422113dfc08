// Stand-in for the Unity engine (UnityEngine.UI): Button, Image, Slider, Text as plain data.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override void AfterClone() { var e = new ButtonClickedEvent(); onClick.CopyTo(e); onClick = e; }
    }

    public class Slider : Selectable
    {
        float min, max = 1, val;

        public float maxValue { get { return max; } set { max = value; this.value = val; } }
        public float value
        {
            get { return val; }
            set
            {
                // Setting the value fires no change event here, unlike Unity's Slider, which
                // invokes onValueChanged.
                val = Mathf.Clamp(value, min, max);
            }
        }
    }
}
