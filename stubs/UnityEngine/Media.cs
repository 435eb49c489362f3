// Stand-in for the Unity engine's drawing, sound and animation: components that hold what would be drawn,
// heard or animated, with art and sound as named placeholders. Nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Color color = Color.white;

        public Material(string name) { this.name = name; }

        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0f; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        internal double playsAt = -1;
        internal string lastOneShot;

        public bool isPlaying { get { return playsAt >= 0 && Time.timeValue >= playsAt && (loop || clip == null || Time.timeValue < playsAt + clip.length); } }

        public void Play() { playsAt = Time.timeValue; }
        public void PlayDelayed(float delay) { playsAt = Time.timeValue + delay; }
        public void Stop() { playsAt = -1; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { lastOneShot = c == null ? null : c.name; }
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1f;
        public Color startColor = Color.white;
        public float startSize = 1f;
        internal bool playing;
        internal int plays;

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; plays++; }
        public void Stop() { playing = false; }
        /// <summary>
        /// The body is empty because no particles exist in this stub; in Unity, Clear removes all
        /// live particles.
        /// </summary>
        public void Clear() { }

        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float remainingLifetime;
            public float startLifetime;
            public Color32 startColor;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        /// <summary>
        /// This always maps as an orthographic camera, ignoring the orthographic flag, whereas
        /// Unity uses a perspective projection when that flag is false; the example below assumes
        /// Screen is 800 by 600 pixels. With orthographicSize 5, the top-right corner (800, 600)
        /// gives local (6.67, 5), since x is divided by the half-height, not the half-width.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = Screen.height / 2f, w = Screen.width / 2f;
            Vector3 local = new Vector3((p.x - w) / h * orthographicSize, (p.y - h) / h * orthographicSize, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = Screen.height / 2f, w = Screen.width / 2f;
            return new Vector3(local.x / orthographicSize * h + w, local.y / orthographicSize * h + h, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.forward); }
    }

    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController(string name) { this.name = name; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;

        public bool IsName(string name) { return state != null && (state == name || ("Base Layer." + state) == name); }
        /// <summary>
        /// This is always 0 here; in Unity it reports how far the current state has played, with
        /// the integer part counting completed loops.
        /// </summary>
        public float normalizedTime { get { return 0f; } }
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal readonly List<string> triggers = new List<string>();
        internal string state = "";
        RuntimeAnimatorController controller;

        public float speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; state = ""; }
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        // The state the controller would enter; the host sets it for the `play` command.
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            state = stateName;
            triggers.Clear();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

        // An animator starts again from its entry state when its object is activated anew.
        internal override void OnEngineDisable()
        {
            parameters.Clear();
            triggers.Clear();
            state = "";
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        public static AudioMixerSnapshot current { get; private set; }

        public AudioMixerSnapshot(string name) { this.name = name; }

        /// <summary>
        /// The snapshot becomes current at once and timeToReach is ignored, whereas Unity blends
        /// the mixer towards the snapshot over that many seconds.
        /// </summary>
        public void TransitionTo(float timeToReach) { current = this; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public struct PersistentCall
    {
        public Object target;
        public string methodName;
    }

    public abstract class UnityEventBase
    {
        internal List<PersistentCall> persistent = new List<PersistentCall>();
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        // A call set in the inspector: a public method of a component, called by name.
        public void AddPersistentListener(Component target, string methodName) { persistent.Add(new PersistentCall { target = target, methodName = methodName }); }

        public void Invoke()
        {
            foreach (PersistentCall p in persistent.ToList())
                if (p.target != null) Engine.Invoke((Component)p.target, p.methodName, null, false);
            foreach (UnityAction a in listeners.ToList())
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Vector2 pressPosition;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float fill = 1f;

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : Behaviour
    {
        Image targetImage;

        public bool interactable = true;

        public Image image { get { return targetImage ?? GetComponent<Image>(); } set { targetImage = value; } }
        public Animator animator { get { return GetComponent<Animator>(); } }
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : Events.UnityEvent { }
    }
}
