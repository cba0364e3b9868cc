// Stand-in for the Unity engine: time, input, screen, prefs, audio, rendering and UI, kept in memory
// for the start to set and show.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxisRaw(string axisName)
        {
            return axes.GetValueOrDefault(axisName);
        }

        /// <summary>
        /// Holds the axis at the value, as a player's keys would.
        /// </summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }
    }

    public static class Screen
    {
        public static int width;
        public static int height;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Application
    {
        /// <summary>
        /// There is no browser here, so the last URL opened is kept to be shown.
        /// </summary>
        public static string openedURL;

        public static void OpenURL(string url)
        {
            openedURL = url;
        }

        /// <summary>
        /// Set by Quit; the start ends normally once the command's frame is done.
        /// </summary>
        public static bool quitting;

        public static void Quit()
        {
            quitting = true;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return ints.GetValueOrDefault(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public float volume = 1;
        /// <summary>
        /// The clips played, in order, for the start to show.
        /// </summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class ParticleSystem : Component
    {
        public float playbackSpeed = 1;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        internal Collision2D(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is loaded at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Frames.pendingScene = sceneName;
        }
    }
}
