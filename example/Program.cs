// The console host: stands in for the engine's window. It loads the title through the start, reads
// one command a line from standard input and prints what changed on the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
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
        Console.WriteLine("  usage: press KEY | hold KEY SECONDS | move X Y SECONDS [KEY] | wait SECONDS | click NAME");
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
            KeyCode? moveKey = words.Length > 4 ? Enum.Parse<KeyCode>(words[4]) : null;
            Engine.SetAxis("Horizontal", float.Parse(words[1]));
            Engine.SetAxis("Vertical", float.Parse(words[2]));
            if (moveKey != null)
            {
                Engine.SetKey(moveKey.Value, true);
            }
            Engine.Run(float.Parse(words[3]));
            Engine.SetAxis("Horizontal", 0);
            Engine.SetAxis("Vertical", 0);
            if (moveKey != null)
            {
                Engine.SetKey(moveKey.Value, false);
                Engine.Step();
            }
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

// Compares the screen with what was last printed: scene, player, texts, images, objects (with
// where each thing in the world stands and its sprite's colour), tiles and music.
void PrintChanges()
{
    Dictionary<string, string> screen = new Dictionary<string, string>();
    screen["scene"] = Engine.SceneIndex.ToString();
    GameObject player = GameObject.FindWithTag("Player");
    screen["player"] = player != null ? Place(player) : "none";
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
        string[] places = group.Where(go => go != player && InWorld(go)).Select(Place).ToArray();
        screen["object " + group.Key] = ((group.Count() == 1 ? "" : "x" + group.Count() + " ")
            + (places.Length > 0 ? "at " + string.Join("; ", places) : "")).TrimEnd();
    }
    foreach (Tilemap map in UnityEngine.Object.FindObjectsOfType<Tilemap>())
    {
        foreach (Vector3Int cell in map.cellBounds.allPositionsWithin)
        {
            screen[$"tile ({cell.x}, {cell.y})"] = map.GetTile(cell)?.name ?? "none";
        }
    }
    foreach (AudioSource audio in UnityEngine.Object.FindObjectsOfType<AudioSource>())
    {
        Animator fader = audio.GetComponent<Animator>();
        screen["sound " + audio.gameObject.name] = (audio.clip != null ? audio.clip.name : "no clip")
            + (audio.isPlaying ? ", playing" : ", stopped")
            + (fader != null ? ", Animator \"playing\" " + fader.GetBool("playing").ToString().ToLower() : "");
    }
    // An object seen before prints what changed of it: its count (x1 when it drops to one), its places.
    foreach (var (key, value) in screen)
    {
        if (shown.TryGetValue(key, out string before) && before == value)
        {
            continue;
        }
        Console.WriteLine(!key.StartsWith("object ") ? "  " + key + ": " + value
            : before == null ? ("  + " + key.Substring(7) + " " + value).TrimEnd()
            : ("  " + key.Substring(7) + ": " + (before.StartsWith("x") && !value.StartsWith("x") ? "x1 " : "") + value).TrimEnd());
    }
    foreach (string key in shown.Keys.Where(k => !screen.ContainsKey(k)))
    {
        Console.WriteLine(key.StartsWith("object ") ? "  - " + key.Substring(7) : "  " + key + ": gone");
    }
    shown = screen;
}

// A thing in the world: anything with a sprite or a collider, except walls (a solid box alone).
bool InWorld(GameObject go)
{
    Collider2D box = go.GetComponent<Collider2D>();
    return go.GetComponent<SpriteRenderer>() != null || box != null
        && (box.isTrigger || go.GetComponent<Rigidbody2D>() != null || go.GetComponent<MonoBehaviour>() != null);
}

// Where a thing stands, how far it is turned where it is, and its sprite's colour where that shows
// other than plain white (a component of 1 or more shows in full).
string Place(GameObject go)
{
    Vector3 at = go.transform.position;
    float turned = go.transform.rotation.eulerAngles.z;
    SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
    bool tinted = sprite != null && Math.Min(Math.Min(sprite.color.r, sprite.color.g), Math.Min(sprite.color.b, sprite.color.a)) < 1;
    return $"({at.x:0.00}, {at.y:0.00})" + (turned != 0 ? $" turned {turned:0}°" : "") + (tinted ? " " + sprite.color : "");
}
