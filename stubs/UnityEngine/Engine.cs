// Stand-in for the Unity engine: platform, input, media, files and bundles, nothing drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The folder that stands for the package's assets.</summary>
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "SaveData");
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit() { FrameLoop.Quit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed value, whereas Unity reports the actual screen or window height in
        /// pixels.
        /// </summary>
        public static int height = 1080;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>Screen points map 1:1 to world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    /// <summary>The mouse, set by the host: a touch is a press on one frame and a release on the next.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        private static bool down, up;
        private static readonly Queue<Vector3> touches = new Queue<Vector3>();

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        public static void Touch(Vector3 screenPos) { touches.Enqueue(screenPos); }

        internal static void NextFrame()
        {
            if (down) { down = false; up = true; return; }
            up = false;
            if (touches.Count > 0)
            {
                mousePosition = touches.Dequeue();
                down = true;
            }
        }
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// Nothing is heard: Play and Stop do nothing, where Unity starts and stops the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public class AsyncOperation
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation = true;
        internal Action onActivate;

        internal void Advance()
        {
            if (isDone) return;
            if (progress < 0.9f)
            {
                progress = Math.Min(0.9f, progress + 0.1f);
                return;
            }
            if (!allowSceneActivation) return;
            FrameLoop.sceneLoads.Remove(this);
            progress = 1;
            isDone = true;
            onActivate();
        }
    }

    /// <summary>Reads file:// URLs and the Android jar:file://dataPath!/assets/name form from streamingAssetsPath.</summary>
    public class WWW : IDisposable
    {
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>
        /// Unity downloads asynchronously and accepts web URLs; here only file forms are read,
        /// synchronously, so isDone is already true when the constructor returns.
        /// </summary>
        public WWW(string url)
        {
            string path = null;
            string jar = "jar:file://" + Application.dataPath + "!/assets/";
            if (url.StartsWith(jar))
                path = Path.Combine(Application.streamingAssetsPath, url.Substring(jar.Length));
            else if (url.StartsWith("file://"))
                path = url.Substring("file://".Length);
            if (path != null && File.Exists(path))
            {
                bytes = File.ReadAllBytes(path);
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            else
            {
                error = "cannot read " + url;
            }
            isDone = true;
        }

        /// <summary>Nothing native is held: the read bytes are left to the collector.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A bundle is a blank placeholder file. A prefab named N is a GameObject named N holding the
    /// component class named N; other assets are blank objects of the asked type.
    /// </summary>
    public class AssetBundle : Object
    {
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle { name = path };
        }

        public T LoadAsset<T>(string assetName) where T : Object
        {
            if (typeof(T) != typeof(GameObject))
            {
                // Unity returns null for a name the bundle lacks; here any name yields a new blank
                // object.
                T asset = (T)Activator.CreateInstance(typeof(T));
                asset.name = assetName;
                return asset;
            }
            Type component = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch { return Type.EmptyTypes; } })
                .FirstOrDefault(t => t.Name == assetName && typeof(Component).IsAssignableFrom(t));
            if (component == null)
                return null;
            GameObject prefab = new GameObject(assetName, false);
            prefab.components.Add((Component)Activator.CreateInstance(component));
            return prefab as T;
        }

        /// <summary>
        /// Unity frees the bundle here, and with true also the assets loaded from it; this stub
        /// does nothing.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        private static Scene active;

        public static Scene GetActiveScene() { return active; }

        /// <summary>Progress rises over frames to 0.9, waits for allowSceneActivation, then the scene replaces the old.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            op.onActivate = () =>
            {
                FrameLoop.UnloadScene();
                active = new Scene { name = sceneName };
                sceneLoaded?.Invoke(active, LoadSceneMode.Single);
            };
            FrameLoop.sceneLoads.Add(op);
            return op;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToList()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
        public GameObject firstSelectedGameObject;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Selectable : Behaviour
    {
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEditor
{
    /// <summary>The editor is not part of a player; this type only lets its using resolve.</summary>
    public static class EditorApplication { }
}
