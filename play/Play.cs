/*
 * Builds the game's UI tree from a table of paths and component letters, then plays it from
 * standard input as a text console. Main hands Build to SceneManager, so the tree is built inside
 * the first Frame. A background thread queues trimmed console lines. The main loop waits up to 50
 * ms for a line, applies it through Line, runs a frame, and prints the Screen dump when a line was
 * typed or the text changed. Line and Screen both start from the static canvas, so they only work
 * after Build has run.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// 启动程序：替 Unity 搭场景、跑帧，一行一个操作
/// </summary>
public static class Play
{
    /// <summary>
    /// 场景里的界面：路径与组件（B 按钮，I 图片，T 文字，F 输入框，A 动画，- 隐藏）
    /// </summary>
    static readonly string[] scene =
    {
        "Start/Introduce B", "Start/WhatDoYouDo B", "Start/Rank B", "Start/Start B",
        "Start/Other/WhatDoYouDo/AddFriend B", "Start/Other/WhatDoYouDo/CopyRight B", "Start/Other/WhatDoYouDo/OpenGame B",
        "Question/Image/TimerBG/Timer I", "Question/Image/Question T", "Question/Image/Question/Image A",
        "Question/BG/Answer1 B", "Question/BG/Answer1/Text T", "Question/BG/Answer2 B", "Question/BG/Answer2/Text T",
        "Question/BG/Answer3 B", "Question/BG/Answer3/Text T", "Question/BG/Answer4 B", "Question/BG/Answer4/Text T",
        "Question/Top/Score T",
        "End -", "End/Submit B", "End/Copy B", "End/NewGame B", "End/ReturnMain B",
        "End/Image/Scroll View/Title T", "End/Image/Scroll View/Viewport/Content/InputField F",
        "End/BG/InputField F", "End/BG/InputField/Sure B",
        "Music BI", "Tip T-", "Rank T-", "Bullet T-",
    };

    /// <summary>
    /// Root of the built UI. Each Build call sets it again, and Line and Screen search below it.
    /// </summary>
    public static GameObject canvas;

    /// <summary>
    /// 搭场景：挂着 Main 的画布，和挂着 Music 的主摄像机
    /// </summary>
    public static void Build()
    {
        // Music looks up its BG, Click and Back audio sources by child name, so those names must
        // match the ones added below.
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Music>();
        foreach (string name in new[] { "BG", "Click", "Back" })
        {
            Add(camera.transform, name).AddComponent<AudioSource>();
        }
        canvas = new GameObject("Canvas");
        canvas.AddComponent<Main>();
        // HelloBmob's Awake reads BmobUnity with GetComponent. Awake only runs in the Frame after
        // Build, so the order of these two AddComponent calls does not matter.
        canvas.AddComponent<HelloBmob>();
        canvas.AddComponent<BmobUnity>();
        foreach (string line in scene)
        {
            // The letters after the last space choose the components. For example, "Music BI"
            // gives path "Music" with a Button and an Image, and "End -" gives a bare hidden
            // object.
            string kinds = line.Substring(line.LastIndexOf(' ') + 1);
            // Add reuses existing objects and creates missing parents. "End -" makes End, and the
            // later "End/Submit B" hangs under that same End.
            GameObject go = Add(canvas.transform, line.Substring(0, line.LastIndexOf(' ')));
            foreach (char c in kinds)
            {
                // Unknown letters, '-' included, fall through to null and add nothing.
                _ = c switch
                {
                    'B' => go.AddComponent<Button>(),
                    'I' => go.AddComponent<Image>(),
                    'T' => go.AddComponent<Text>(),
                    'F' => go.AddComponent<InputField>(),
                    'A' => go.AddComponent<Animator>(),
                    _ => (Component)null
                };
            }
            // Only a '-' hides the object. activeInHierarchy checks parents, so hiding "End" also
            // hides everything under it.
            go.SetActive(!kinds.Contains('-'));
        }
    }

    /// <summary>
    /// 按路径找物体，没有就新建
    /// </summary>
    static GameObject Add(Transform parent, string path)
    {
        // Walks the path one name at a time. Find returns the first direct child with that exact
        // name, and a missing child is created and parented. The object at the last name is
        // returned.
        foreach (string name in path.Split('/'))
        {
            Transform child = parent.Find(name);
            if (child == null)
            {
                child = new GameObject(name).transform;
                child.SetParent(parent);
            }
            parent = child;
        }
        return parent.gameObject;
    }

    /// <summary>
    /// 一行操作：K 按下 K 键；路径=文字 输入；路径 点击屏幕上的按钮
    /// </summary>
    public static void Line(string line)
    {
        // Only the exact line "K" is a key press. Every other line is taken as a path.
        if (line == "K")
        {
            Input.Press(KeyCode.K);
            return;
        }
        // The text after the first '=' is assigned, so it may contain '=' or be empty; for
        // example, "End/BG/InputField=" clears the field.
        int eq = line.IndexOf('=');
        // Find also matches hidden objects, which is why visibility is checked below.
        Transform t = canvas.transform.Find(eq < 0 ? line : line.Substring(0, eq));
        InputField field = t?.GetComponent<InputField>();
        Button button = t?.GetComponent<Button>();
        // A click needs a Button and an assignment needs an InputField. An object that is hidden,
        // or sits under a hidden parent, counts as not on screen, and nothing changes.
        if (t == null || !t.gameObject.activeInHierarchy || (eq < 0 ? button == null : field == null))
        {
            Console.WriteLine("[屏幕上没有] " + line);
        }
        else if (eq < 0)
        {
            // Listeners run right away, so the click takes effect before the next Frame.
            button.onClick.Invoke();
        }
        else
        {
            field.text = line.Substring(eq + 1);
        }
    }

    /// <summary>
    /// 屏幕上的文字、输入框与按钮，和声音图标
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder("----\n");
        Show(canvas.transform, "", sb);
        // The Music object must exist with an Image. A null sprite prints as "Music: " with
        // nothing after it.
        sb.Append("Music: " + canvas.transform.Find("Music").GetComponent<Image>().sprite?.name);
        return sb.ToString();
    }

    /// <summary>
    /// Walks depth-first in child order and skips inactive subtrees entirely. An object with Text
    /// or InputField prints "path: text", with Text winning when it has both. An object with a
    /// Button prints "[path]".
    /// </summary>
    static void Show(Transform parent, string path, StringBuilder sb)
    {
        foreach (Transform t in parent)
        {
            if (t.gameObject.activeInHierarchy)
            {
                Text text = t.GetComponent<Text>();
                InputField field = t.GetComponent<InputField>();
                if (text != null || field != null)
                {
                    sb.Append(path + t.gameObject.name + ": " + (text != null ? text.text : field.text) + "\n");
                }
                if (t.GetComponent<Button>() != null)
                {
                    sb.Append("[" + path + t.gameObject.name + "]\n");
                }
                Show(t, path + t.gameObject.name + "/", sb);
            }
        }
    }

    static void Main()
    {
        // Lets the Chinese UI text print correctly.
        Console.OutputEncoding = Encoding.UTF8;
        // build must be set before the first Frame. LoadScene only sets a flag, and that Frame
        // then builds the scene and runs Awake, Start and Update.
        SceneManager.build = Build;
        SceneManager.LoadScene(1);
        SceneManager.Frame();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        // The reader thread is a background thread, so it does not keep the process alive.
        new Thread(() =>
        {
            for (string l; (l = Console.ReadLine()) != null;)
            {
                lines.Add(l.Trim());
            }
            // After end of input, IsCompleted turns true once the queue is drained, which ends the
            // main loop.
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        string shown = Screen();
        Console.WriteLine(shown);
        while (!lines.IsCompleted)
        {
            //大约一秒二十帧
            bool typed = lines.TryTake(out string line, 50);
            // An empty line still counts as typed, so it runs a frame and reprints the screen.
            if (typed && line != "")
            {
                Line(line);
            }
            SceneManager.Frame();
            string screen = Screen();
            // The dump is printed after every typed line even if nothing changed. Otherwise it is
            // printed only on a change.
            if (typed || screen != shown)
            {
                Console.WriteLine(shown = screen);
            }
        }
    }
}
