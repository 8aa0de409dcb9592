// Stand-in for the Unity engine (not the engine): time, keyboard, layers, logging, gizmos, application
// settings, scenes and the UI text and image components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => Engine.Now;
        public static float deltaTime => Engine.InFixedStep ? Engine.FixedDeltaTime : Engine.DeltaTime;
        public static float fixedDeltaTime => Engine.FixedDeltaTime;
    }

    public enum KeyCode
    {
        B,
        P,
        T,
        V,
        X,
        UpArrow,
        Escape,
        F1,
        F2
    }

    public static class Input
    {
        internal static readonly HashSet<string> Held = new HashSet<string>();
        internal static readonly HashSet<string> Down = new HashSet<string>();

        /// <summary>
        /// An unknown key name just gives false in this stub, while Unity throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKey(string name) => Held.Contains(name.ToLowerInvariant());
        public static bool GetKeyDown(string name) => Down.Contains(name.ToLowerInvariant());
        public static bool GetKey(KeyCode key) => GetKey(Name(key));
        public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));

        // Unity's name of a key: "up" for UpArrow, "f1" for F1, "x" for X.
        internal static string Name(KeyCode key)
        {
            return key.ToString().Replace("Arrow", "").ToLowerInvariant();
        }

        internal static void EndFrame()
        {
            Down.Clear();
        }
    }

    [Serializable]
    public struct LayerMask
    {
        internal static readonly Dictionary<string, int> Layers = new Dictionary<string, int>();
        [SerializeField] private int mask;

        public int value
        {
            get => mask;
            set => mask = value;
        }

        public static implicit operator int(LayerMask layerMask) => layerMask.mask;
        public static implicit operator LayerMask(int value) => new LayerMask { mask = value };

        public static int NameToLayer(string layerName)
        {
            return Layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing in this stub, where Unity draws the ray in the Scene view. The Gizmos
        /// calls below are empty in the same way.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;

        public static void Quit()
        {
            Engine.QuitCalled = true;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 whatever the window is, unlike Unity, which reports the current
        /// screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.SceneToLoad = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = Engine.ActiveScene };
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] private string textValue;

        public string text
        {
            get => textValue;
            set => textValue = value;
        }
    }

    public class Image : MonoBehaviour
    {
        [SerializeField] private float fillAmountValue = 1f;
        [SerializeField] private Color colorValue = Color.white;

        public float fillAmount
        {
            get => fillAmountValue;
            set => fillAmountValue = Mathf.Clamp01(value);
        }

        public Color color
        {
            get => colorValue;
            set => colorValue = value;
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField] private string textValue;

        public string text
        {
            get => textValue;
            set => textValue = value;
        }
    }
}
