// Stand-in for the engine: UI images and buttons, drag events, and the namespaces the scripts import.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic
    {
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public Vector2 delta;
    }
}

namespace UnityEngine.AI
{
    /// <summary>Only imported by the scripts.</summary>
    public class NavMeshAgent : Behaviour { }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Only imported by the scripts.</summary>
    public static class CrossPlatformInputManager { }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>An image effect of the engine's standard assets, a renderer part: it does nothing here.</summary>
    public class ColorCorrectionCurves : UnityEngine.MonoBehaviour { }
}
