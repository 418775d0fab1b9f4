// The host example: does the Unity player's part and no more. It starts the first scene (a
// GameObject holding GameStartManager), ticks frames at about 30 a second and, between frames,
// applies typed lines: click/type/slide <Panel>.<field> [value], touch <x> <y>, show, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: UnityPlayer <save folder>");
            return 2;
        }
        // Unlike Unity, where Application.persistentDataPath is read-only and chosen by the
        // player, this host sets it from its first argument and creates that folder.
        Application.persistentDataPath = Path.GetFullPath(args[0]);
        Directory.CreateDirectory(Application.persistentDataPath);
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // Unity loads the first scene from a scene file; this host builds its one start-up object
        // in code instead.
        new UnityEngine.GameObject("GameStart").AddComponent<GameStartManager>();

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
        });
        reader.IsBackground = true;
        reader.Start();

        const float frame = 1f / 30;
        Stopwatch clock = Stopwatch.StartNew();
        double last = 0;
        while (!FrameLoop.quitRequested)
        {
            string line;
            while (lines.TryDequeue(out line))
                Apply(line.Trim());
            double now = clock.Elapsed.TotalSeconds;
            FrameLoop.Tick((float)(now - last));
            last = now;
            double wait = frame - (clock.Elapsed.TotalSeconds - now);
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        }
        return 0;
    }

    private static void Apply(string line)
    {
        string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        try
        {
            switch (parts[0])
            {
                case "click": Field<Button>(parts[1]).onClick.Invoke(); break;
                case "type": Field<InputField>(parts[1]).text = parts.Length > 2 ? parts[2] : ""; break;
                case "slide": Field<Slider>(parts[1]).value = float.Parse(parts[2], CultureInfo.InvariantCulture); break;
                case "touch":
                    string[] xy = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Input.Touch(new Vector3(float.Parse(xy[1], CultureInfo.InvariantCulture), float.Parse(xy[2], CultureInfo.InvariantCulture), 0));
                    break;
                case "show": Show(); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("cannot apply '" + line + "': " + e.Message);
        }
    }

    /// <summary>
    /// The open panels: live, active components whose class name ends in Panel. Those of the open
    /// windows hang under the window root; while no window is open, the scene's own (hot update).
    /// </summary>
    private static MonoBehaviour[] OpenPanels()
    {
        MonoBehaviour[] panels = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
            .Where(c => c.GetType().Name.EndsWith("Panel") && c.gameObject.activeInHierarchy).ToArray();
        MonoBehaviour[] windows = panels.Where(c => c.transform.parent != null).ToArray();
        return windows.Length > 0 ? windows : panels;
    }

    private static T Field<T>(string panelDotField) where T : class
    {
        string[] pf = panelDotField.Split('.');
        MonoBehaviour panel = OpenPanels().LastOrDefault(p => p.GetType().Name == pf[0]);
        if (panel == null) throw new InvalidOperationException("no open panel " + pf[0]);
        FieldInfo f = panel.GetType().GetField(pf[1]);
        if (f == null || !(f.GetValue(panel) is T value)) throw new InvalidOperationException("no " + typeof(T).Name + " " + panelDotField);
        return value;
    }

    private static void Show()
    {
        foreach (MonoBehaviour panel in OpenPanels())
        {
            Console.WriteLine("== " + panel.GetType().Name);
            foreach (FieldInfo f in panel.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object v = f.GetValue(panel);
                if (v is Text t) Console.WriteLine("  " + f.Name + ": \"" + t.text + "\"");
                else if (v is InputField i) Console.WriteLine("  " + f.Name + ": [" + i.text + "]");
                else if (v is Slider s) Console.WriteLine("  " + f.Name + ": " + s.value.ToString("0.##", CultureInfo.InvariantCulture));
                else if (v is UnityEngine.GameObject g) Console.WriteLine("  " + f.Name + ": " + (g.activeSelf ? "active" : "inactive"));
            }
        }
        Console.Out.Flush();
    }
}
