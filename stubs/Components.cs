// A plain stand-in for the Unity engine and its packages, which these machines lack: the built-in
// components (2D physics, audio, animator, renderers, UI, TextMesh Pro) and the Input System's
// callback, with only what the game's scripts and the host call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>Moves its object by its velocity each frame.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct ContactFilter2D
    {
        public LayerMask layerMask;
        public bool useLayerMask;
    }

    public static class Physics2D
    {
        /// <summary>Lists the enabled colliders whose box holds the point.</summary>
        public static int OverlapPoint(Vector2 point, ContactFilter2D contactFilter, List<Collider2D> results)
        {
            results.Clear();
            results.AddRange(Host.Live<BoxCollider2D>().Where(box =>
                (!contactFilter.useLayerMask || (contactFilter.layerMask & 1 << box.gameObject.layer) != 0)
                && Host.Overlaps(box, point, new Vector2(0, 0))));
            return results.Count;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool playOnAwake;
        /// <summary>Seconds after which a played clip ends by itself; music plays on.</summary>
        public float clipLength = float.PositiveInfinity;
        float played;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            played = 0;
        }

        public void Stop() => isPlaying = false;

        internal override void OnFirstFrame()
        {
            if (playOnAwake)
                Play();
        }

        internal void Advance(float seconds)
        {
            if (isPlaying && (played += seconds) >= clipLength)
                Stop();
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Image : Graphic { }

    public class RawImage : Graphic { }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        /// <summary>Carries the value the host hands to the action's listener.</summary>
        public struct CallbackContext
        {
            readonly object value;

            public CallbackContext(object value) => this.value = value;

            public TValue ReadValue<TValue>() where TValue : struct => (TValue)value;
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Character imports this namespace and calls nothing in it.</summary>
    public class EventSystem : Behaviour { }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;
        public float fontSize = 36;
    }

    public class TextMeshProUGUI : TMP_Text { }
}
