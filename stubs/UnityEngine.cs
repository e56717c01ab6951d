// Unity 引擎的替身（stand-in）：只有本项目和启动程序用到的成员，外加跑帧的 SceneManager
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public class GameObject : Object
    {
        public Transform transform;
        bool active = true;
        internal List<Component> components = new List<Component>();

        /// <summary>
        /// Unlike Unity, where a new GameObject gets a plain Transform, every object here gets a
        /// RectTransform.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            //界面上的物体都用 RectTransform
            transform = AddComponent<RectTransform>();
            SceneManager.objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// 调用 Awake、Start、Update 这类无参的消息，没有就跳过
        /// </summary>
        internal void Call(string message)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent { get; private set; }
        List<Transform> children = new List<Transform>();

        /// <summary>
        /// Unlike Unity, a null parent throws here because p.children is read.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p.children.Add(this);
        }

        /// <summary>
        /// 按 a/b/c 的路径找子物体，隐藏的也算
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string n in path.Split('/'))
            {
                t = t?.children.FirstOrDefault(c => c.gameObject.name == n);
            }
            return t;
        }

        public void SetAsFirstSibling()
        {
            parent.children.Remove(this);
            parent.children.Insert(0, this);
        }

        public void SetAsLastSibling()
        {
            parent.children.Remove(this);
            parent.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public static Vector2 zero => new Vector2();
    }

    public class Camera : Component
    {
        /// <summary>
        /// Unity looks for an enabled camera tagged MainCamera. This returns the first object with
        /// a Camera, whatever its tag or active state.
        /// </summary>
        public static Camera main => SceneManager.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Component
    {
        public bool mute;

        /// <summary>
        /// This prints a line instead of playing audio, and prints nothing while muted.
        /// </summary>
        public void Play()
        {
            if (!mute)
            {
                System.Console.WriteLine("[sound] " + gameObject.name);
            }
        }
    }

    public class Animator : Component
    {
        /// <summary>
        /// 替身不画动画
        /// </summary>
        public void Play(string state)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// 找程序旁边 Resources/ 下同名的文件，扩展名不限：.txt 是 TextAsset，图片是 Sprite
        /// </summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(System.AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            if (Path.GetExtension(file) == ".txt")
            {
                return new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            return new Sprite { name = name };
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    /// <summary>
    /// 只存在内存里，本次运行有效
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static string GetString(string key)
        {
            return prefs.GetValueOrDefault(key) as string ?? "";
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static int GetInt(string key)
        {
            return prefs.GetValueOrDefault(key) as int? ?? 0;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }
    }

    public enum KeyCode
    {
        K
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// 启动程序按下一个键，只算这一帧
        /// </summary>
        public static void Press(KeyCode key)
        {
            down.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }
    }

    public static class Time
    {
        static Stopwatch clock = Stopwatch.StartNew();
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        WindowsPlayer,
        OSXPlayer,
        LinuxPlayer
    }

    public static class Application
    {
        /// <summary>
        /// Never gives WindowsEditor, unlike Unity running inside the editor.
        /// </summary>
        public static RuntimePlatform platform => System.OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : System.OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url)
        {
            // Prints the link instead of opening it.
            System.Console.WriteLine("[url] " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public class TextEditor
    {
        public string text;
        string selected;

        public void SelectAll()
        {
            selected = text;
        }

        public void Copy()
        {
            // Prints the text instead of writing it to the system clipboard as Unity does.
            System.Console.WriteLine("[clipboard] " + selected);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount;
    }

    public class Text : Component
    {
        public string text;
    }

    public class InputField : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// 启动程序的场景搭建
        /// </summary>
        public static System.Action build;
        internal static List<GameObject> objects = new List<GameObject>();
        static bool load;

        /// <summary>
        /// 下一帧才换场景
        /// </summary>
        public static void LoadScene(int index)
        {
            // The scene index is ignored; every load runs the same build delegate.
            load = true;
        }

        /// <summary>
        /// 跑一帧：新的组件 Awake，第一次 Update 之前 Start，然后 Update；只算激活的物体
        /// </summary>
        public static void Frame()
        {
            if (load)
            {
                load = false;
                objects.Clear();
                build();
            }
            // live is taken once, so a behaviour hidden during this frame's Awake or Start still
            // gets its Update this frame, unlike in Unity. Unity also calls Awake as soon as a
            // component is added, but here Awake waits for the next Frame.
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.awoken))
            {
                b.awoken = true;
                b.Call("Awake");
            }
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (MonoBehaviour b in live)
            {
                b.Call("Update");
            }
            Input.down.Clear();
        }
    }
}

namespace DG.Tweening
{
    //DOTween 的替身：Main 只引用了命名空间，空的命名空间编译不出来，所以放一个空类
    static class DOTween
    {
    }
}
