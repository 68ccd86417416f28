// Stand-in for the Unity engine, which does not run here: its UI components, events, drag interfaces
// and the scene-management namespace that the scripts name.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToList())
                listener();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.black;

        public bool IsActive() => isActiveAndEnabled;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    /// <summary>The host clicks it through onClick.</summary>
    public class Button : MonoBehaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are built by the host; the scripts only name this namespace.</summary>
    public static class SceneManager { }
}
