using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game as the host does: loads a scene through the start, then keys, axes and time.
/// </summary>
static class Play
{
    public static void Load(int scene)
    {
        Random.InitState(1);
        Engine.Load(Scenes.Build, scene);
        Engine.Step();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static void Press(KeyCode key)
    {
        Engine.SetKey(key, true);
        Engine.Step();
        Engine.SetKey(key, false);
        Engine.Step();
    }

    public static void Hold(KeyCode key, float seconds)
    {
        Engine.SetKey(key, true);
        Engine.Run(seconds);
        Engine.SetKey(key, false);
        Engine.Step();
    }

    public static void Move(float x, float y, float seconds)
    {
        Engine.SetAxis("Horizontal", x);
        Engine.SetAxis("Vertical", y);
        Engine.Run(seconds);
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 0);
        Engine.Step();
    }

    public static void Click(string name)
    {
        Object.FindObjectsOfType<UnityEngine.UI.Button>().Single(b => b.gameObject.name == name).onClick.Invoke();
        Engine.Step();
    }

    /// <summary>
    /// A boss fight has started: its text shows, its song plays and its block closes the way out.
    /// </summary>
    public static void AssertFightStarted(string text, AudioSource audio, string song, GameObject block)
    {
        BossTextManager texts = TitanManager.instance.textManager;
        Assert.True(texts.textBox.activeSelf);
        Assert.Equal(text, texts.mesh.text);
        Assert.Equal(song, audio.clip.name);
        Assert.True(audio.isPlaying && block.activeSelf);
    }

    /// <summary>
    /// Puts the player's object on a spot, as walking there would.
    /// </summary>
    public static void Teleport(Vector3 position)
    {
        GameObject.FindWithTag("Player").transform.position = position;
        Engine.Step(2);
    }
}
