using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Loads build scene 0, then runs frames from commands read
/// one a line, printing the screen as text after each.
/// </summary>
public static class Program
{
    public static void Main() => Run(Console.In, Console.Out);

    public static void Run(TextReader input, TextWriter output)
    {
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Engine.Frames(2);
        output.Write(Screen());
        string line;
        while ((line = input.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") return;
            string error = Command(words);
            if (error != null) output.WriteLine(error);
            else output.Write(Screen());
        }
    }

    static string Command(string[] words)
    {
        int Number(int i) => words.Length > i && int.TryParse(words[i], out var n) ? n : 1;
        KeyCode key = default;
        bool keyCommand = words[0] == "hold" || words[0] == "tap";
        if (keyCommand && (words.Length < 2 || !Enum.TryParse(words[1], true, out key))) return $"unknown key: {string.Join(' ', words.Skip(1))}";
        switch (words[0])
        {
            case "click":
                string name = string.Join(' ', words.Skip(1));
                var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(e => e.name == name && e.GetComponentInParent<Panel>().isOpen);
                if (button == null) return $"no button {name} in an open panel";
                button.Click();
                Engine.Frames(2);
                break;
            case "hold":
            case "tap":
                Input.SetKey(key, true);
                Engine.Frames(words[0] == "tap" ? 1 : Number(2));
                Input.SetKey(key, false);
                break;
            case "look":
                Input.SetAxis("Mouse X", Number(1));
                Input.SetAxis("Mouse Y", Number(2));
                Engine.Frame();
                break;
            case "scroll":
                Input.mouseScrollDelta = new Vector2(0, Number(1));
                Engine.Frame();
                break;
            case "wait":
                Engine.Frames(Number(1));
                break;
            default:
                return $"unknown command: {words[0]}";
        }
        return null;
    }

    /// <summary>
    /// The loaded scenes (* marks the active one), the open panels, and in a level the player,
    /// bubbles, sounds and the door, light and fan.
    /// </summary>
    public static string Screen()
    {
        var text = new StringWriter();
        var active = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        text.WriteLine("== " + string.Join(", ", Engine.loadedScenes.Select(e => (e == active ? "*" : "") + e.name)));
        foreach (var panel in UnityEngine.Object.FindObjectsOfType<Panel>().Where(e => e.isOpen))
        {
            var labels = panel.GetComponentsInChildren<TMP_Text>().Select(e => $"{e.name} \"{e.text}\"");
            var icons = panel.GetComponentsInChildren<Image>().Select(e => $"icon {e.name}");
            var buttons = panel.GetComponentsInChildren<Button>().Select(e => $"[{e.name}]");
            text.WriteLine($"{panel.name}: " + string.Join("  ", labels.Concat(icons).Concat(buttons)));
        }
        var level = GameManager.instance?.level;
        if (level != null && level.gameObject.scene.isLoaded)
        {
            text.WriteLine($"player {level.player.transform.position} gun {level.player.currentGun.name}{(Time.timeScale == 0 ? " (paused)" : "")}");
            foreach (var bubble in UnityEngine.Object.FindObjectsOfType<Bubble>()) text.WriteLine($"bubble {bubble.name} {bubble.transform.position}");
            text.WriteLine("sounds: " + string.Join(" ", GameManager.instance.audioSource.played.Select(e => e.name)));
            foreach (var door in UnityEngine.Object.FindObjectsOfType<Door>()) text.WriteLine($"door {(door.animator.GetBool("Open") ? "open" : "closed")}");
            foreach (var light in UnityEngine.Object.FindObjectsOfType<Light>()) text.WriteLine($"light {(light.on.activeSelf ? "on" : "off")}");
            foreach (var fan in UnityEngine.Object.FindObjectsOfType<Fan>()) text.WriteLine($"fan {(fan.wind.activeSelf ? "on" : "off")}");
        }
        return text.ToString();
    }
}
