// The console host: stands in for the engine's window. It loads the title through the start, reads
// one command a line from standard input and prints what changed on the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
Dictionary<string, string> shown = new Dictionary<string, string>();
Engine.Load(Scenes.Build, 0);
PrintChanges();

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#"))
    {
        continue;
    }
    Console.WriteLine("> " + string.Join(" ", words));
    try
    {
        Run(words);
    }
    catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("  usage: press KEY | hold KEY SECONDS | move X Y SECONDS | wait SECONDS | click NAME");
    }
    PrintChanges();
}

void Run(string[] words)
{
    switch (words[0])
    {
        case "press":
            KeyCode key = Enum.Parse<KeyCode>(words[1]);
            Engine.SetKey(key, true);
            Engine.Step();
            Engine.SetKey(key, false);
            Engine.Step();
            break;
        case "hold":
            KeyCode held = Enum.Parse<KeyCode>(words[1]);
            Engine.SetKey(held, true);
            Engine.Run(float.Parse(words[2]));
            Engine.SetKey(held, false);
            Engine.Step();
            break;
        case "move":
            Engine.SetAxis("Horizontal", float.Parse(words[1]));
            Engine.SetAxis("Vertical", float.Parse(words[2]));
            Engine.Run(float.Parse(words[3]));
            Engine.SetAxis("Horizontal", 0);
            Engine.SetAxis("Vertical", 0);
            break;
        case "wait":
            Engine.Run(float.Parse(words[1]));
            break;
        case "click":
            Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1]);
            if (button == null)
            {
                Console.WriteLine("  no button " + words[1] + " on the screen");
                return;
            }
            button.onClick.Invoke();
            Engine.Step();
            break;
        default:
            Console.WriteLine("  unknown command: " + words[0]);
            break;
    }
}

// Compares the screen with what was last printed: scene, player, texts, images and objects.
void PrintChanges()
{
    Dictionary<string, string> screen = new Dictionary<string, string>();
    screen["scene"] = Engine.SceneIndex.ToString();
    GameObject player = GameObject.FindWithTag("Player");
    screen["player"] = player != null ? player.transform.position.ToString() : "none";
    foreach (TextMeshProUGUI text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>())
    {
        screen["text " + text.gameObject.name] = "\"" + text.text + "\"";
    }
    foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
    {
        screen["image " + image.gameObject.name] = (image.sprite != null ? image.sprite.name : "no sprite") + " " + image.color;
    }
    foreach (var group in UnityEngine.Object.FindObjectsOfType<GameObject>().GroupBy(go => go.name))
    {
        screen["object " + group.Key] = group.Count() == 1 ? "" : "x" + group.Count();
    }
    foreach (var (key, value) in screen.Where(s => !shown.TryGetValue(s.Key, out string old) || old != s.Value))
    {
        Console.WriteLine(key.StartsWith("object ") ? "  + " + key.Substring(7) + " " + value : "  " + key + ": " + value);
    }
    foreach (string key in shown.Keys.Where(k => !screen.ContainsKey(k)))
    {
        Console.WriteLine(key.StartsWith("object ") ? "  - " + key.Substring(7) : "  " + key + ": gone");
    }
    shown = screen;
}
