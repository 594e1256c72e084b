// Stand-in for the Unity engine's UI parts (UnityEngine.UI, UnityEngine.Events, CanvasGroup):
// they keep what the scripts set on them and draw nothing. Not the real engine.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // A list of calls run by Invoke in the order they were added.
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        // Listeners added or removed by a call take effect from the next Invoke.
        public void Invoke()
        {
            UnityAction[] now = calls.ToArray();
            for (int i = 0; i < now.Length; i++)
            {
                now[i]();
            }
        }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        private float groupAlpha = 1f;

        // Kept in [0, 1].
        public float alpha
        {
            get { return groupAlpha; }
            set { groupAlpha = Mathf.Clamp01(value); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private Color tint = Color.white;

        public Color color
        {
            get { return tint; }
            set { tint = value; }
        }

        // The material set on it; null means the default one.
        public Material material { get; set; }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        // Kept in [0, 1].
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        public bool preserveAspect { get; set; }
    }

    public class Text : MaskableGraphic
    {
        private string content = "";

        public string text
        {
            get { return content; }
            set { content = value; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        private bool isInteractable = true;

        public bool interactable
        {
            get { return isInteractable; }
            set { isInteractable = value; }
        }

        // The Image on the same object.
        public Image image
        {
            get
            {
                return GetComponent<Image>();
            }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return clicked; }
        }
    }
}
