// Does Unity's part: lays out the scenes, wires them, runs frames and turns commands into presses.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Codex.Events.Channels;
using Codex.Input;
using Codex.Variables;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The static fields are the shared assets: each Game build wires the same instances, so their
/// values carry over scene loads and from one test to the next.
/// </summary>
public static class Program
{
    public static readonly IntVariableSO lives = new();
    public static readonly BoolVariableSO isPlaying = new();
    private static readonly InputReaderSO inputReader = new();
    private static readonly VoidEventChannelSO onLostLife = new(), onRestart = new(), onGameOver = new();
    /// <summary>
    /// This is the panel of the latest Game build. It is null until then, and counts as false once
    /// a later scene load destroys it.
    /// </summary>
    public static GameObject panel;

    public static void LoadScenes()
    {
        // Scenes are listed in build order, so index 0 is Menu, which holds a lone MenuManager.
        // LoadScene(0) clears the scene list and then runs that builder.
        SceneManager.scenesInBuild = new (string, System.Action)[] { ("Menu", () => new GameObject().AddComponent<MenuManager>()), ("Game", BuildGame) };
        SceneManager.LoadScene(0);
    }

    private static void BuildGame()
    {
        var prefabs = new List<Transform>();
        // Two prefabs are made and left inactive, so Frame and FindObjectsOfType skip them and
        // Clowns never reports them.
        for (var i = 0; i < 2; i++)
        {
            var clown = new GameObject();
            clown.AddComponent<Rigidbody2D>().simulated = false;
            clown.AddComponent<Collider2D>();
            clown.SetActive(false);
            prefabs.Add(clown.transform);
        }
        // Each property name must match a private field of the target. A name with no match makes
        // GetField return null, and the call then throws.
        Wire(new GameObject().AddComponent<ClownManager>(), new { clownPrefabs = prefabs, clownContainer = new GameObject().transform, inputReader, isPlaying });
        Wire(new GameObject().AddComponent<GameManager>(), new { lives, isPlaying, onLostLife, onRestart, onGameOver });
        var killZone = new GameObject();
        // The kill zone's top is at y -6. Frame calls OnTriggerEnter2D on it when a falling body
        // crosses that height, whatever the body's x.
        killZone.transform.position = new Vector3(0, -6, 0);
        killZone.AddComponent<Collider2D>().isTrigger = true;
        Wire(killZone.AddComponent<KillCollider>(), new { onLostLife });
        panel = new GameObject();
        Wire(new GameObject().AddComponent<UiManager>(), new { gameOverPanel = panel, onRestart, onGameOver });
    }

    // Sets fields as Unity's serializer does.
    private static void Wire(object target, object values)
    {
        foreach (var value in values.GetType().GetProperties())
        {
            // With these flags, GetField finds only the private instance fields declared on the
            // target's own class, not public fields or fields from a base class.
            target.GetType().GetField(value.Name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value.GetValue(values));
        }
    }

    /// <summary>
    /// With no active MenuManager, as after the Game scene is built, this does nothing.
    /// </summary>
    public static void Go() => Object.FindObjectsOfType<MenuManager>().FirstOrDefault()?.OnGoPressed();

    public static void Press() => inputReader.OnButton1();

    public static void Restart()
    {
        if (panel && panel.activeSelf)
        {
            Object.FindObjectsOfType<UiManager>()[0].OnRestartPressed();
        }
    }

    public static void Run(float seconds)
    {
        // Run always takes at least one frame and stops once less than half a frame is left. So
        // Run(0) is one frame, and Run(0.1f) is six frames.
        do
        {
            Engine.Frame();
        }
        while ((seconds -= Time.deltaTime) > Time.deltaTime / 2);
    }

    public static Vector3[] Clowns() => Object.FindObjectsOfType<Rigidbody2D>().Select(r => r.transform.position).ToArray();

    public static void Main()
    {
        LoadScenes();
        string line;
        while ((line = System.Console.ReadLine()) != null && line != "quit")
        {
            var words = line.Split(' ');
            switch (words[0])
            {
                case "go": Go(); break;
                case "press": Press(); break;
                case "restart": Restart(); break;
            }
            // Every line, unknown words included, advances at least one frame. Only "wait" reads a
            // number of seconds.
            Run(words[0] == "wait" ? float.Parse(words[1]) : 0);
            var clowns = string.Concat(Clowns().Select(p => $" {p.x:0.0},{p.y:0.0}"));
            System.Console.WriteLine($"{SceneManager.GetActiveScene().name} lives {lives.Value} playing {isPlaying.Value} panel {panel && panel.activeSelf} clowns{clowns}");
        }
    }
}
