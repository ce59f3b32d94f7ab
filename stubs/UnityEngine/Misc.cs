// Stand-in for the Unity engine: application, time, input, logging, resources, camera, renderers,
// particles, animation and the UI. Plain: they keep what is set; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; set; }
        public static string dataPath { get; set; }
        public static string version { get; set; } = "1.0";
        public static int loadedLevel => Engine.loadedLevel;
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.scenes.Length) Debug.Log("Scene with build index " + index + " couldn't be loaded");
            else Engine.pendingLoad = index;
        }
        public static void LoadLevel(string name) => LoadLevel(Array.IndexOf(Engine.scenes, name));
        public static void Quit() => Engine.quit = true;
        /// <summary>
        /// Only writes the address to the console; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        /// <summary>The renderer's stand-in: writes a blank PNG.</summary>
        public static void CaptureScreenshot(string path) =>
            File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; internal set; }
        public static float time => (float)now;
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { A, D, O, P, T, W, Escape }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool buttonDown, buttonUp;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Always 0 here; Unity reports the touches on the screen.
        /// </summary>
        public static int touchCount => 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports the other buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;

        /// <summary>
        /// A key sent this way counts as pressed and released in one frame. GetKeyDown and GetKeyUp
        /// are both true until EndFrame, which then also drops the key from held.
        /// </summary>
        internal static void Key(KeyCode key) { held.Add(key); down.Add(key); up.Add(key); }
        internal static void Button(bool pressed) { if (pressed) buttonDown = true; else buttonUp = true; }
        internal static void EndFrame()
        {
            held.ExceptWith(up);
            down.Clear(); up.Clear();
            buttonDown = buttonUp = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Does nothing here; Unity pauses the editor.
        /// </summary>
        public static void Break() { }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static int NameToLayer(string name) => Array.IndexOf(Engine.layers, name);
        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names) if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    public static class Resources
    {
        /// <summary>A Texture2D from dataPath/Resources/path.png, its size read from the PNG header; null when there is none.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path + ".png");
            if (!File.Exists(file)) return null;
            byte[] png = File.ReadAllBytes(file);
            int At(int i) => png[i] << 24 | png[i + 1] << 16 | png[i + 2] << 8 | png[i + 3];
            return new Texture2D { name = Path.GetFileName(path), width = At(16), height = At(20) };
        }
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class WWW
    {
        public string url;
        public WWW(string url) { this.url = url; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main =>
            Engine.SceneObjects().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        /// <summary>Input positions are world units already.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class AudioListener : Behaviour { }

    public class Material : Object
    {
        public Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Vector2 mainTextureScale = new Vector2(1, 1);
        public void SetColor(string name, Color color) => colors[name] = color;
    }

    public class Renderer : Behaviour
    {
        Material own;
        public Material material => own ?? (own = new Material());
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startLifetime = 5, emissionRate = 10;
        public int particleCount;
        /// <summary>
        /// Only raises the count: nothing is spawned and the count never falls. Unity's
        /// particleCount drops as particles die.
        /// </summary>
        public void Emit(int count) => particleCount += count;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class RectTransform : Component { public Rect rect = new Rect(0, 0, 100, 100); }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public int buildIndex; }
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.loadedLevel };
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : Behaviour
    {
        float fill = 1;
        public Color color = Color.white;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Button : Behaviour
    {
        public static Button selected;
        public bool interactable = true;
        public void Select() => selected = this;
    }

    public class Slider : Behaviour { public float value; }
}

namespace UnityEngine.EventSystems { public class EventSystem : Behaviour { } }
namespace UnityEngine.Rendering { public enum ShadowCastingMode { Off, On } }
