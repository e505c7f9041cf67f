// Stand-in for the Unity engine's UI, event and scene namespaces: only what the game's scripts,
// the start and the tests call. A touch reaches an EventTrigger through OnPointerDown and
// OnPointerUp, called by the host as the touch screen would.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
    }

    public class Image : Graphic
    {
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = System.Math.Clamp(value, 0, 1);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }

    public enum EventTriggerType
    {
        PointerDown,
        PointerUp
    }

    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers;

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback;
        }

        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public void OnPointerDown(BaseEventData eventData)
        {
            Invoke(EventTriggerType.PointerDown, eventData);
        }

        public void OnPointerUp(BaseEventData eventData)
        {
            Invoke(EventTriggerType.PointerUp, eventData);
        }

        void Invoke(EventTriggerType id, BaseEventData eventData)
        {
            foreach (Entry entry in triggers)
            {
                if (entry.eventID == id)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            calls.ForEach(call => call(arg0));
        }
    }
}

// The scripts' usings of these two name them; nothing in them is called.
namespace UnityEngine.SceneManagement
{
    class Unused
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    class Unused
    {
    }
}
