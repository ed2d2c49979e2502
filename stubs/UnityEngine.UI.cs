// Stand-in for Unity's UI, events and pointer input (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems): the components the game's panels hold, with the state they show.
using UnityEngine.Events;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
    }

    public class Canvas : Component
    {
        public RenderMode renderMode;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new Vector2(screenPoint.x - rect.position.x, screenPoint.y - rect.position.y);
            return true;
        }
    }
}

namespace UnityEngine.Events
{
    /// <summary>
    /// One listener kept as the editor keeps it, a target and a method name, so that a clone's
    /// event calls the clone.
    /// </summary>
    public class UnityEvent
    {
        public Object target;
        public string methodName;

        public void Invoke()
        {
            PlayerLoop.Call(target, methodName);
        }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : Component
    {
        public float matchWidthOrHeight;
    }

    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Image : Component
    {
        public Color color = Color.white;
    }

    public class Button : Component
    {
        /// <summary>
        /// What a click runs.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Component
    {
        float sliderValue;
        public UnityEvent onValueChanged = new UnityEvent();

        /// <summary>
        /// Kept within 0..1; a new value calls onValueChanged.
        /// </summary>
        public float value
        {
            get => sliderValue;
            set
            {
                float newValue = Mathf.Clamp(value, 0, 1);
                if (newValue != sliderValue)
                {
                    sliderValue = newValue;
                    onValueChanged.Invoke();
                }
            }
        }
    }

    public class ScrollRect : Component
    {
        public RectTransform content;
    }

    public class GridLayoutGroup : Component
    {
        public Vector2 cellSize;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Only so that MazeGameGroup's using compiles; nothing calls it.
    /// </summary>
    public class NavMeshAgent : Component
    {
    }
}
