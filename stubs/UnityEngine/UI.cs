// Stand-in for the game engine's UI and event system: the widgets' state and pointer events sent
// to the handlers on an object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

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
        internal override string State()
        {
            return "sprite=" + (sprite == null ? "null" : sprite.name) + (overrideSprite == null ? "" : " overrideSprite=" + overrideSprite.name) + " color=" + color;
        }
    }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
        internal override string State() { return "text=" + text + " color=" + color; }
    }

    public struct SpriteState
    {
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
        /// <summary>
        /// Does nothing in this stub; Unity's Select makes this the event system's selected object.
        /// </summary>
        public void Select() { }
    }

    public class Button : Selectable
    {
        internal override string State()
        {
            return "interactable=" + interactable + " enabled=" + enabled
                + " pressed=" + (spriteState.pressedSprite == null ? "null" : spriteState.pressedSprite.name)
                + " disabled=" + (spriteState.disabledSprite == null ? "null" : spriteState.disabledSprite.name);
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
        }
        public List<OptionData> options = new List<OptionData>();
        public int value;
        /// <summary>
        /// Empty here, so the shown caption is not refreshed as in Unity; value is a plain field
        /// that is neither clamped nor reported as a change.
        /// </summary>
        public void RefreshShownValue() { }
        internal override string State() { return "value=" + value + " options=" + options.Count; }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain field with no clamping to a range and no change event, unlike Unity's
        /// Slider.value.
        /// </summary>
        public float value;
        internal override string State() { return "value=" + value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, e) => h.OnPointerDown((PointerEventData)e);
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, e) => h.OnPointerUp((PointerEventData)e);

        /// <summary>Calls the function on each enabled handler of that type on the object.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            if (target == null) return false;
            var handlers = target.components.OfType<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();
            foreach (T h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Engine.Error((Component)(object)h, typeof(T).Name, e); }
            }
            return handlers.Count > 0;
        }
    }
}
