// The host: it does the engine's part. It builds the scene, runs about 30 frames a second in real
// time and reads commands from standard input, one a line: click NAME, touch X Y, wait SECONDS,
// screen, quit. The first argument is the data folder, the second the backend's URL.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const string BackendUrl = "http://127.0.0.1:5080/prod/";

    public static void Main(string[] args)
    {
        var data = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ballshooter");
        SceneBuilder.Build(data, args.Length > 1 ? args[1] : BackendUrl);
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        var clock = Stopwatch.StartNew();
        double last = 0, waitUntil = 0;
        while (!Engine.quit)
        {
            var now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)(now - last));
            last = now;
            if (now >= waitUntil && lines.TryTake(out var command))
                waitUntil = now + Execute(command.Trim());
            Thread.Sleep(33);
        }
    }

    /// <summary>Runs one command; returns the seconds to let run before the next.</summary>
    static double Execute(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return 0;
        switch (words[0])
        {
            case "click":
                if (words.Length < 2 || !Click(words[1])) Console.WriteLine("no active, interactable button named " + string.Join(" ", words.Skip(1)));
                return 0;
            case "touch":
                if (words.Length < 3 || !float.TryParse(words[1], out var x) || !float.TryParse(words[2], out var y))
                    Console.WriteLine("touch takes X Y");
                else Input.Tap(x, y);
                return 0;
            case "wait":
                return words.Length > 1 && double.TryParse(words[1], out var s) ? s : 0;
            case "screen":
                Console.Write(Screen());
                return 0;
            case "quit":
                Application.Quit();
                return 0;
        }
        Console.WriteLine("commands: click NAME, touch X Y, wait SECONDS, screen, quit");
        return 0;
    }

    /// <summary>Clicks the active button of that name if it is interactable.</summary>
    public static bool Click(string name)
    {
        var button = Engine.objects.Where(go => go.activeInHierarchy && go.name == name).Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null || !button.interactable) return false;
        button.onClick.Invoke();
        return true;
    }

    /// <summary>The current page, then each active label, image fill, slider and button.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder("page: " + UIAssistant.main.GetCurrentPage() + "\n");
        foreach (var go in Engine.objects.Where(go => go.activeInHierarchy && go.transform is RectTransform))
        {
            var name = (go.transform.parent != null ? go.transform.parent.name + "/" : "") + go.name;
            var text = go.GetComponent<TextMeshProUGUI>();
            if (text != null) sb.AppendLine("  " + name + ": \"" + text.text + "\"");
            var slider = go.GetComponent<Slider>();
            if (slider != null) sb.AppendLine("  " + name + ": slider " + slider.value.ToString("0.00"));
            var button = go.GetComponent<Button>();
            if (button != null) sb.AppendLine("  " + name + ": button" + (button.interactable ? "" : " (locked)"));
            else if (go.GetComponent<Image>() != null) sb.AppendLine("  " + name + ": image fill " + go.GetComponent<Image>().fillAmount.ToString("0.00"));
            var anim = go.GetComponent<Animation>();
            if (anim != null && anim.clip != null) sb.AppendLine("  " + name + ": clip " + anim.clip);
        }
        return sb.ToString();
    }

    /// <summary>Runs frames of dt seconds for that long, without waiting.</summary>
    public static void Run(float seconds, float dt = 1 / 30f)
    {
        for (float t = 0; t < seconds && !Engine.quit; t += dt) Engine.Frame(dt);
    }
}
