// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.EventSystems): a plain stand-in, not a rebuild; only the members this project calls. Nothing is drawn: values are only kept.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    // content is the scroll view's "Viewport/Content" child unless set.
    public class ScrollRect : EventSystems.UIBehaviour
    {
        RectTransform _content;
        public RectTransform content
        {
            get { return _content ? _content : (_content = (RectTransform)transform.Find("Viewport/Content")); }
            set { _content = value; }
        }
    }

    public class LayoutGroup : EventSystems.UIBehaviour { }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 spacing { get; set; }
    }
}
