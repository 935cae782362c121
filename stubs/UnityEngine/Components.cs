// Stand-in for the Unity engine's plain components, time, input, device and console.
// They keep the state the scripts set and read; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    public class Gyroscope
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void Pause()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    // Plays when its object first wakes and stops by itself after its duration.
    public class ParticleSystem : Component
    {
        public float duration = 1;
        private bool playing;
        private double stopAt;

        public bool isStopped => !playing || Time.now >= stopAt;

        public void Play()
        {
            playing = true;
            stopAt = Time.now + duration;
        }

        public void Stop()
        {
            playing = false;
        }

        internal override void OnWake()
        {
            Play();
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Component
    {
        public float time = 5;
        public Color startColor = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        private Vector2? moveTo;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector2 target)
        {
            moveTo = target;
        }

        internal void Move(float dt)
        {
            position = moveTo ?? position + velocity * dt;
            moveTo = null;
            if (angularVelocity != 0)
            {
                transform.rotation = Quaternion.Euler(0, 0, transform.rotation.eulerAngles.z + angularVelocity * dt);
            }
        }
    }

    // A circle: radius times the object's localScale.x.
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;

        internal bool Overlaps(Collider2D other)
        {
            float reach = radius * Mathf.Abs(transform.localScale.x) + other.radius * Mathf.Abs(other.transform.localScale.x);
            return Vector2.Distance(transform.position, other.transform.position) < reach;
        }
    }

    public static class Time
    {
        // A frame is 1/60 s of scaled time.
        public static float timeScale = 1;
        internal static double now;

        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum RuntimePlatform
    {
        Android
    }

    public static class Input
    {
        private static Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();    // the frame each went down

        // The phone lying flat, screen up.
        public static Vector3 acceleration { get; set; } = new Vector3(0, 0, -1);

        public static bool GetKey(KeyCode key)
        {
            return held.ContainsKey(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held.TryGetValue(key, out int frame) && frame == Engine.Frame;
        }

        // A key put down between frames is first seen by the next frame.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                held.TryAdd(key, Engine.Frame + 1);
            }
            else
            {
                held.Remove(key);
            }
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Out.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Engine.Out.WriteLine("Error: " + message);
        }
    }

    public static class Social
    {
        public static ISocialPlatform Active;
        public static ILocalUser localUser => Active.localUser;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public float alphaHitTestMinimumThreshold;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
    }

    public class Slider : Selectable
    {
        private float current;

        public float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, 0, 1); }
        }
    }

    public class Scrollbar : Slider
    {
    }

    // Its text is shown in its textComponent, as the engine draws it.
    public class InputField : Selectable
    {
        public Text textComponent;
        private string current = "";

        public string text
        {
            get { return current; }
            set
            {
                current = value;
                if (textComponent != null)
                {
                    textComponent.text = value;
                }
            }
        }
    }
}
