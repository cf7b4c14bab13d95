// Stand-in for Unity's assets, audio, animation, camera, screen and navigation (UnityEngine, UnityEngine.AI): a plain stand-in, not a rebuild; only the members this project calls. Nothing is rendered or heard: state is only recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    public class QualitySettings : Object
    {
        /// <summary>
        /// Empty here, so nothing changes; Unity switches the quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values; Unity reports the actual screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 320f; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }
    public class BoxCollider : Collider { }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationState
    {
        public string name { get; internal set; }
        public float length { get; internal set; } = 1f;
        public float normalizedTime { get; set; }
        public WrapMode wrapMode { get; set; }
    }

    // Playing is only recorded: a clip counts as playing for its length (1 s) of scaled time, or until Stop; a looping one until Stop.
    public class Animation : Behaviour
    {
        [System.NonSerialized] Dictionary<string, AnimationState> states;
        [System.NonSerialized] AnimationState current;
        [System.NonSerialized] double startedAt;
        /// <summary>
        /// An unknown name creates a new state here, so Play always returns true; Unity gives null
        /// for a clip the component lacks, and Play then returns false.
        /// </summary>
        public AnimationState this[string name]
        {
            get
            {
                if (states == null) states = new Dictionary<string, AnimationState>();
                AnimationState s;
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public bool Play() { return Play(current != null ? current.name : name); }
        public bool Play(string animation)
        {
            current = this[animation];
            current.normalizedTime = 0f;
            startedAt = Time.now;
            return true;
        }
        public void Stop() { current = null; }
        public void Sample() { }
        public bool isPlaying
        {
            get
            {
                return current != null && (current.wrapMode == WrapMode.Loop || Time.now - startedAt < current.length);
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot;
        public int oneShotCount;
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; oneShotCount++; }
    }

    // A fixed 1080x1920 screen; 100 pixels per world unit around the camera's position, no rotation or perspective.
    public class Camera : Behaviour
    {
        /// <summary>
        /// Also accepts objects named GameCamera or Main Camera, and falls back to the first
        /// enabled camera found; Unity takes only an enabled camera tagged MainCamera and gives
        /// null otherwise.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject g in EngineLoop.objects.ToArray())
                {
                    if (!g.activeInHierarchy) continue;
                    bool named = g.tag == "MainCamera" || g.name == "GameCamera" || g.name == "Main Camera";
                    Camera c = null;
                    foreach (Component x in g.components) if (x is Camera k && !k.destroyed && k.enabled) { c = k; break; }
                    if (named) return c ?? g.GetComponent<Camera>();
                    if (first == null) first = c;
                }
                return first;
            }
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - c.x) * 100f, Screen.height / 2f + (position.y - c.y) * 100f, position.z - c.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Always returns true with a flat 100-pixels-per-unit mapping; Unity casts a ray onto the
        /// rectangle's plane and returns false when it misses.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            Vector3 c = cam != null ? cam.transform.position : Vector3.zero;
            float k = cam != null ? 100f : 1f, x = cam != null ? Screen.width / 2f : 0f, y = cam != null ? Screen.height / 2f : 0f;
            worldPoint = new Vector3((screenPoint.x - x) / k + c.x, (screenPoint.y - y) / k + c.y, rect != null ? rect.position.z : 0f);
            return true;
        }
    }
}

namespace UnityEngine.AI
{
    // Moves its object straight toward the destination at speed (scaled time); no mesh, no obstacles.
    public class NavMeshAgent : Behaviour
    {
        bool pathSet;
        Vector3 _destination;
        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public Vector3 destination { get { return pathSet ? _destination : transform.position; } set { SetDestination(value); } }
        public bool SetDestination(Vector3 target) { _destination = target; pathSet = true; return true; }
        public float remainingDistance { get { return pathSet ? Vector3.Distance(transform.position, _destination) : 0f; } }

        internal override void Added(bool awake) { EngineLoop.agents.Add(this); }
        internal void Tick()
        {
            if (destroyed || !enabled || isStopped || !pathSet || !gameObject.activeInHierarchy) return;
            transform.position = Vector3.MoveTowards(transform.position, _destination, speed * Time.deltaTime);
        }
    }
}
