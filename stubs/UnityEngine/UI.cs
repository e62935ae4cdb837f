// Stand-in for Unity's UI and event system: Graphic, Image, Text, Selectable, Button, CanvasScaler,
// EventSystem with selection and its select/deselect handlers.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system argument is ignored here, so handlers can't reach it through the event
        /// data as they can with Unity's BaseEventData.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        private GameObject selected;

        public GameObject currentSelectedGameObject
        {
            get { return selected; }
        }

        // The old selection's deselect handlers run before the new one's select handlers.
        public void SetSelectedGameObject(GameObject selection)
        {
            if (selection == selected) return;
            if (selected != null)
                foreach (Component c in selected.components.ToArray())
                    if (c is IDeselectHandler h && ((Behaviour)c).isActiveAndEnabled) h.OnDeselect(new BaseEventData(this));
            selected = selection;
            if (selected != null)
                foreach (Component c in selected.components.ToArray())
                    if (c is ISelectHandler h && ((Behaviour)c).isActiveAndEnabled) h.OnSelect(new BaseEventData(this));
        }

        private void OnEnable()
        {
            current = this;
        }

        private void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}
