// The stand-in scenes: only the objects that each script finds by name or holds in its fields,
// with blank sprites, and the wiring of their buttons.
using System;
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.scenes["MainScene"] = Menu;
        Engine.scenes["LoadingScene"] = () => Make("LoadingScene", 0, 0).AddComponent<LoadingScene>();
        Engine.build.Clear();
        Engine.build.Add("MainScene");
    }

    /// <summary>The object that the scenes share; its first AudioSource plays the effects.</summary>
    public static void AddSoundManager()
    {
        var go = new GameObject("SoundManager");
        AudioSource fx = go.AddComponent<AudioSource>(), music = go.AddComponent<AudioSource>();
        SoundManager manager = go.AddComponent<SoundManager>();
        manager.fxSounds = fx;
        manager.musicSounds = music;
        manager.buttonClick = new AudioClip { name = "buttonClick" };
        manager.sparkle = new AudioClip { name = "sparkle" };
        manager.walking = new AudioClip { name = "walking" };
        manager.Blast = new AudioClip { name = "Blast" };
    }

    static void Menu()
    {
        Make("Main Camera", 0, 0).AddComponent<Camera>();
        MainScene menu = Make("MainScene", 0, 0).AddComponent<MainScene>();
        menu.hit = Make("hit", 0, 0);
        menu.hit.AddComponent<ParticleSystem>();
        for (int i = 0; i < 5; i++)
        {
            GameObject bullet = Make("bullet", -7, -3);
            bullet.AddComponent<SpriteRenderer>().enabled = false;
            menu.listOfBullets.Add(bullet);
        }
        Make("WelcometoArmyCommando", 0, 0).AddComponent<AudioSource>();
        Make("Hit_03", 0, 0).AddComponent<ParticleSystem>();
        Button("Play", 0, -1, null, true).onClick = menu.playButton;
        Button("rateUS", -4, -3, null, true).onClick = menu.rateButton;
        Button("MoreGames", 4, -3, null, true).onClick = menu.moreFunButton;
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Clickable Button(string name, float x, float y, GameObject canvas, bool shown)
    {
        GameObject go = Make(name, x, y, canvas);
        go.SetActive(shown);
        return go.AddComponent<Clickable>();
    }
}
