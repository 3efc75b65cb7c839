// The host: loads the first scene, runs 60 frames for each second of game time and takes the
// player's input as typed commands, one a line (see README.md).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // With no argument the menu scene opens; any other name must be one that Scenes.Register
        // maps, or Load prints that it is not in the build.
        Start(args.Length > 0 ? args[0] : "MainScene");
        string line;
        // Reading stops at end of input, and each line runs to completion, frames included, before
        // the next is read.
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Opens the scene as the editor would, with a SoundManager when none is alive.</summary>
    public static void Start(string scene)
    {
        // Reset comes first so a repeated Start begins with no objects, pending load or queued
        // work; Register must precede Load, which looks the scene up by name.
        Engine.Reset();
        Scenes.Register();
        if (SoundManager.instance == null)
            Scenes.AddSoundManager();
        Engine.Load(scene);
    }

    public static void Run(string line)
    {
        // At most two parts, the command and the rest of the line, so a name with spaces such as
        // "PressthebuttontomovetheSolider (1)" stays whole.
        string[] words = line.Trim().Split(' ', 2);
        string name = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "":
                break;
            case "wait":
                // Seconds become whole frames at 60 a second, rounded: "wait 0.5" runs 30 frames
                // and "wait 0.01" runs 1. Zero or a negative time runs none, and a missing or
                // non-numeric value makes float.Parse throw.
                for (int i = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) * 60); i > 0; i--)
                    Engine.Frame();
                break;
            case "click":
            case "press":
            case "release":
                // GameObject.Find skips inactive objects, so a hidden button counts as not shown,
                // and so does a shown object without a Clickable.
                Clickable button = GameObject.Find(name)?.GetComponent<Clickable>();
                if (button == null)
                {
                    Engine.Print(name + " is not shown");
                    break;
                }
                (words[0] == "click" ? button.onClick : words[0] == "press" ? button.onPress : button.onRelease)?.Invoke();
                // The frame after the action lets the scripts' Update, coroutines and any
                // requested scene load react to it.
                Engine.Frame();
                break;
            case "drag":
                // Only the first and last words serve as the two ends.
                string[] ends = name.Split(' ');
                if (Shown(ends[0]) && Shown(ends[ends.Length - 1]))
                {
                    Vector3 from = Screen(ends[0]), to = Screen(ends[ends.Length - 1]);
                    // Eleven pressed steps, a tenth of the way each, with a frame per step. The
                    // first step raises the button-down. From (100, 300) to (300, 300), step 5
                    // sits at (200, 300).
                    for (int i = 0; i <= 10; i++)
                    {
                        Engine.SetPointer(from + (to - from) * (i / 10f), true);
                        Engine.Frame();
                    }
                    // The release at the end raises the button-up on the next frame.
                    Engine.SetPointer(to, false);
                    Engine.Frame();
                }
                break;
            case "tap":
                if (Shown(name))
                {
                    Engine.SetPointer(Screen(name), true);
                    Engine.Frame();
                    // Released in place one frame after the press.
                    Engine.SetPointer(Input.mousePosition, false);
                    Engine.Frame();
                }
                break;
            case "where":
                if (Shown(name))
                    Engine.Print(name + " " + Engine.At(GameObject.Find(name).transform.position));
                break;
            default:
                Engine.Print("commands: wait SECONDS, click NAME, press NAME, release NAME, drag FROM TO, tap NAME, where NAME");
                break;
        }
    }

    static bool Shown(string name)
    {
        if (GameObject.Find(name) != null)
            return true;
        Engine.Print(name + " is not shown");
        return false;
    }

    static Vector3 Screen(string name)
    {
        return Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
    }
}

/// <summary>The scene's wiring of a UI button to the script methods it calls.</summary>
public class Clickable : Component
{
    /// <summary>
    /// Scenes wires these actions, and any of them may be null, which the click, press and release
    /// commands then skip.
    /// </summary>
    public Action onClick, onPress, onRelease;
}
