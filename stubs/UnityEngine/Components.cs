// Stand-in for the Unity engine (not Unity, not a rebuild): the built-in components the game's
// scripts use. They keep state only: nothing is drawn, simulated or heard. Animation plays its
// clips in scaled time and sends their events with SendMessage when reached.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object { public string text; }
    public class AnimationCurve { }

    public class TextMesh : Component { public string text; }

    public class Renderer : Component { public bool enabled = true; }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class AudioSource : Component
    {
        public bool mute;
        public float pitch = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>Host side: the clips played with PlayOneShot, for the tests to read.</summary>
        public List<AudioClip> oneShots = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true here until Stop is called, even with no clip set, because no audio
        /// runs; Unity's AudioSource turns it back to false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); Host.Print("[audio] " + clip.name); }
    }

    public enum RigidbodyConstraints2D { FreezeRotation = 4 }
    public enum CollisionDetectionMode2D { Continuous = 1 }
    public enum RigidbodyInterpolation2D { None = 0 }

    public class Rigidbody2D : Component
    {
        public RigidbodyConstraints2D constraints;
        public CollisionDetectionMode2D collisionDetectionMode;
        public RigidbodyInterpolation2D interpolation;
        public float gravityScale = 1f;
        public float drag;
    }

    public class Collider2D : Component { }

    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class Animation : Component
    {
        public AnimationClip clip;
        public bool playAutomatically;
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        float playTime;

        public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
        public bool Play() { return Begin(clip); }
        public bool Play(string animation) { return Begin(clips.TryGetValue(animation, out AnimationClip c) ? c : null); }
        public void Stop() { playing = null; }

        bool Begin(AnimationClip c)
        {
            playing = c;
            playTime = 0;
            return c != null;
        }

        void OnEnable() { if (playAutomatically) Play(); }
        void OnDisable() { Stop(); }

        void Update()
        {
            AnimationClip current = playing;
            if (current == null) return;
            float from = playTime;
            playTime += Time.deltaTime;
            bool ended = playTime >= current.length;
            if (ended) playing = null;
            foreach (AnimationEvent e in current.events.ToArray())
                if (e.time >= from && (e.time < playTime || ended))
                    gameObject.SendMessage(e.functionName);
        }
    }

    public class Animator : Component
    {
        /// <summary>The state last asked for.</summary>
        public string state;
        /// <summary>
        /// Only records the name in this stub; no state machine runs, so none of the state's
        /// transitions, behaviours or animation events happen as they would in Unity.
        /// </summary>
        public void Play(string stateName) { state = stateName; }
    }

    public static class Resources
    {
        /// <summary>A prefab the host registered, else a file shipped under src/Resources: text as
        /// a TextAsset, an image as a blank Sprite.</summary>
        public static Object Load(string path)
        {
            if (Host.prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
            string dir = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
            if (!System.IO.Directory.Exists(dir)) return null;
            foreach (string file in System.IO.Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*"))
                return file.EndsWith(".png")
                    ? new Sprite { name = path }
                    : (Object)new TextAsset { name = path, text = System.IO.File.ReadAllText(file) };
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        /// <summary>
        /// Does nothing in this stub and returns no AsyncOperation, unlike Unity, which unloads the
        /// assets nothing references any more.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }
    public struct Scene { public string name; }

    public static class SceneManager
    {
        public static UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        /// <summary>The scene is built at the end of the frame, from what the host registered.</summary>
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) { calls += call; }
        public void Invoke() { Host.Guard(() => calls?.Invoke()); }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) { calls += call; }
        public void Invoke(T0 arg0) { Host.Guard(() => calls?.Invoke(arg0)); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component { public string text = ""; }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        float fill = 1f;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp(value, 0f, 1f); } }
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }

    public class Slider : Component
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get { return current; }
            // A value below 0 or above 1 is stored and sent as given in this stub, unlike Unity's
            // Slider, which clamps it to minValue..maxValue (0 and 1 by default) before notifying
            // listeners.
            set { if (current != value) { current = value; onValueChanged.Invoke(value); } }
        }
    }

    public class Toggle : Component
    {
        bool on;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get { return on; }
            set { if (on != value) { on = value; onValueChanged.Invoke(value); } }
        }
    }

    public class ScrollRect : Component
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
    }
}
