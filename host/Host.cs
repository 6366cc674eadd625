// The start: what Unity's player does for a built game. It builds scene 0, reads input lines from
// standard input, runs frames of 1/60 s through the engine stand-in and prints one status line a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    const float FrameTime = 1f / 60f;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0 && !line.TrimStart().StartsWith("#"))
            {
                Console.WriteLine(Play(line));
            }
        }
    }

    public static void Start()
    {
        Engine.quit = false;
        Engine.buildScene = Scenes.Build;
        Input.Hold(new string[0], new Dictionary<string, float>());
        Engine.LoadScene(0);
    }

    // Plays one line: "N input..." runs N frames holding those inputs, "click Type.Method" calls that
    // method as a UI button does, "slide V" moves the options volume slider. Returns the status line.
    public static string Play(string line)
    {
        int loads = Engine.loads;
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words[0] == "click")
        {
            string[] call = words[1].Split('.');
            var target = Find<MonoBehaviour>().FirstOrDefault(b => b.GetType().Name == call[0]);
            if (target == null)
            {
                Console.Error.WriteLine("no " + call[0] + " in this scene");
            }
            else
            {
                Engine.Send(target, call[1]);
            }
            Engine.Step(FrameTime);
        }
        else if (words[0] == "slide")
        {
            Find<Slider>().First().value = float.Parse(words[1], CultureInfo.InvariantCulture);
            Engine.Send(Find<Options>().First(), "ChangeVolume");
        }
        else
        {
            var inputs = words.Skip(1).ToList();
            var axes = inputs.Where(w => w.Contains('=')).Select(w => w.Split('='));
            Input.Hold(inputs.Where(w => !w.Contains('=')), axes.ToDictionary(a => a[0].Replace('_', ' '), a => float.Parse(a[1], CultureInfo.InvariantCulture)));
            for (int i = int.Parse(words[0]); i > 0 && !Engine.quit; i--)
            {
                Engine.Step(FrameTime);
            }
        }
        // A scene that the line loaded runs its first frame, in which it starts, before it is shown;
        // the line's inputs are let go by then.
        if (Engine.loads != loads)
        {
            Input.Hold(new string[0], new Dictionary<string, float>());
            Engine.Step(FrameTime);
        }
        return Status();
    }

    public static IEnumerable<T> Find<T>() => Engine.objects.SelectMany(o => o.components).OfType<T>();

    static string Status()
    {
        if (Engine.scene == 0)
        {
            var manager = Find<GameManager>().First();
            var shown = new[] { manager.MainMenuPanel, manager.MissionsMenuPanel, manager.OptionsMenuPanel }.Where(p => p.activeSelf).Select(p => p.name);
            return string.Create(CultureInfo.InvariantCulture, $"scene 0 | panel {string.Join(",", shown)} | volume {AudioListener.volume} slider {Find<Slider>().First().value}");
        }
        var move = Find<CharacterMovementScript>().First();
        var health = move.GetComponent<Health>();
        var camera = Find<PlayerCamera>().First();
        var ui = Find<UserInterface>().First();
        var mission = Find<missionONE>().First();
        var enemy = GameObject.FindWithTag("Enemy");
        var flags = new[] { ("moving", move.isMoving), ("sprinting", move.isSprinting), ("crouching", move.isCrouching), ("crawling", move.isCrawling), ("carrying", move.carryingBody) };
        return string.Create(CultureInfo.InvariantCulture,
            $"scene {Engine.scene} | t {Time.time:F2} | player {move.transform.position} {string.Join(",", flags.Where(f => f.Item2).Select(f => f.Item1))}" +
            $" | health {health.currentHealth}{(health.deathPanel.activeSelf ? " dead" : "")} | fov {camera.GetComponent<Camera>().fieldOfView}" +
            $" | ammo {camera.bulletCounter.text} weapon {camera.currentWeaponIndex} | crosshair {(ui.C_Dot.GetComponent<Image>().color.Equals((Color)ui.hit) ? "hit" : "noHit")}" +
            $" | alert {move.BaseAlerted} | detection {ui.GM.lowestDetection:F2} meter {(ui.detectionMeter.activeSelf ? "on" : "off")}" +
            $" | enemies {ui.GM.EnemyCount} {(enemy ? enemy.transform.position.ToString() : "")} | corpses {GameObject.FindGameObjectsWithTag("Corpse").Length}" +
            $" | hostage {GameObject.FindWithTag("Hostage").transform.position} | key {mission.hasKey} | gate {Find<Gate>().First().transform.GetChild(0).position}" +
            $" | block {(mission.block.GetComponent<Collider>().isTrigger ? "open" : "solid")} | cursor {Cursor.lockState}");
    }
}
