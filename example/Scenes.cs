// The stand-in scenes: only the objects that each script finds by name or holds in its fields,
// with blank sprites, and the wiring of their buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Maps each scene name to the method that builds it; Engine.Load runs that builder after
    /// clearing the old scene.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["MainScene"] = Menu;
        // The loading scene is one object whose script, on its first frame, loads the build index
        // held in LoadingScene.SceneNumber.
        Engine.scenes["LoadingScene"] = () => Make("LoadingScene", 0, 0).AddComponent<LoadingScene>();
        Engine.scenes["HurdleTraining1"] = Course1;
        Engine.scenes["HurdleTraining2"] = Course2;
        Engine.scenes["HurdleTraining3"] = Course3;
        Engine.scenes["FightAndPeace"] = Fight;
        // Cleared first because Program.Start calls Register every time. The list order gives the
        // indices for SceneManager.LoadScene(int): 0 is MainScene and 1 to 3 are the courses.
        // LoadingScene and FightAndPeace load only by name.
        Engine.build.Clear();
        Engine.build.AddRange(new[] { "MainScene", "HurdleTraining1", "HurdleTraining2", "HurdleTraining3" });
    }

    /// <summary>The object that the scenes share; its first AudioSource plays the effects.</summary>
    public static void AddSoundManager()
    {
        var go = new GameObject("SoundManager");
        // Added in this order so fx is the object's first AudioSource, the one that
        // GetComponent<AudioSource> returns.
        AudioSource fx = go.AddComponent<AudioSource>(), music = go.AddComponent<AudioSource>();
        SoundManager manager = go.AddComponent<SoundManager>();
        manager.fxSounds = fx;
        manager.musicSounds = music;
        // Named clips make played sounds print as their names rather than as the SoundManager
        // object's name.
        manager.buttonClick = new AudioClip { name = "buttonClick" };
        manager.sparkle = new AudioClip { name = "sparkle" };
        manager.walking = new AudioClip { name = "walking" };
        manager.Blast = new AudioClip { name = "Blast" };
    }

    static void Menu()
    {
        // Each scene builds its own camera, and Camera.main then finds the first active one.
        Make("Main Camera", 0, 0).AddComponent<Camera>();
        MainScene menu = Make("MainScene", 0, 0).AddComponent<MainScene>();
        menu.hit = Make("hit", 0, 0);
        menu.hit.AddComponent<ParticleSystem>();
        // Five bullets, all waiting at (-7, -3) with their renderers off.
        for (int i = 0; i < 5; i++)
        {
            GameObject bullet = Make("bullet", -7, -3);
            bullet.AddComponent<SpriteRenderer>().enabled = false;
            menu.listOfBullets.Add(bullet);
        }
        Make("WelcometoArmyCommando", 0, 0).AddComponent<AudioSource>();
        Make("Hit_03", 0, 0).AddComponent<ParticleSystem>();
        // Top-level buttons, shown from the start; a click calls the matching menu method.
        Button("Play", 0, -1, null, true).onClick = menu.playButton;
        Button("rateUS", -4, -3, null, true).onClick = menu.rateButton;
        Button("MoreGames", 4, -3, null, true).onClick = menu.moreFunButton;
    }

    static void Course1()
    {
        HurdleTraining1 course = Make("HurdleTraining1", 0, 0).AddComponent<HurdleTraining1>();
        // The hero starts at x -3, Spiral marks the walk's end at x 34.69, and the walk button
        // starts hidden.
        course.hero = Walk(-3, 34.69f, "moveHeroButton", false, course.startAnimation, course.stopAnimation, course.goToNextScene);
        // Eight pieces. Outlines 0 to 3 lie in the camera view at x 1.36, 4 and 5 at 19.71, and 6
        // and 7 at 28.37. Outline 4 lands at (19.71 + 0.5 + 1.1 × 4, -4.4) = (24.61, -4.4).
        course.indicator = Pieces(course.ListOfDragables, 1.36f, 1.36f, 1.36f, 1.36f, 19.71f, 19.71f, 28.37f, 28.37f);
        Make("PressthebuttontomovetheSolider (1)", 0, 0).AddComponent<AudioSource>();
    }

    static void Course2()
    {
        HurdleTraining2 course = Make("HurdleTraining2", 0, 0).AddComponent<HurdleTraining2>();
        course.Hero = Walk(-2, 16.5f, "heroMovement", false, course.startAnimation, course.stopAnimation, course.goToNextScene);
        // 36 pieces. Outlines 0 to 18 belong to camera x 0 and 19 to 35 to x 11.06, so outline 19
        // is at (11.06 + 0.5 + 1.1 × 1, -4.4 + 1.5 × 3) = (12.66, 0.1).
        var cameras = new float[36];
        for (int k = 19; k < cameras.Length; k++)
            cameras[k] = 11.06f;
        course.indicator = Pieces(course.ListOfDragables, cameras);
        Make("PressthebuttontomovetheSolider (1)", 0, 0).AddComponent<AudioSource>();
        for (int i = 0; i < 3; i++)
        {
            // Three hidden tyres on y -3, at x 2, 6 and 10.
            GameObject tyre = Make("tyre" + i, 2 + 4 * i, -3);
            tyre.SetActive(false);
            course.ListOfTyres.Add(tyre);
        }
    }

    static void Course3()
    {
        HurdleTraining3 course = Make("HurdleTraining3", 0, 0).AddComponent<HurdleTraining3>();
        // Here the walk button is shown from the start, and this course has no pieces.
        course.Hero = Walk(-2, 9, "heroMovement", true, course.startAnimation, course.stopAnimation, course.goToNextScene);
    }

    static void Fight()
    {
        FightAndPeace fight = Make("FightAndPeace", 0, 0).AddComponent<FightAndPeace>();
        Make("Main Camera", 0, 0).AddComponent<Camera>();
        // 36 pieces, each with its camera x listed by piece index.
        fight.indicator = Pieces(fight.ListOfDragables, 0, 0, 9.38f, 9.38f, 0, 4.13f, 9.2f, 0, 0, 9.2f, 9.2f, 0, 0, 0, 0, 0, 0,
            3.74f, 3.74f, 3.74f, 3.74f, 3.74f, 3.74f, 9.38f, 9.38f, 9.38f, 9.38f, 9.38f, 9.38f, 9.38f, 9.38f, 9.38f, 9.38f, 9.38f, 9.38f);
        fight.jet1 = Jet("jet1", -6, 3.5f);
        fight.jet2 = Jet("jet2", 2, 2);
        fight.tank = Make("tank", 12, -3);
        // The tyres group sits under the tank at local (0, -0.5), which is world (12, -3.5). The
        // six wheels lie at local x -1.25 to 1.25, 0.5 apart. Their Animators have zero velocity,
        // so the frame loop never moves them on their own.
        GameObject tyres = Make("tyres", 0, -0.5f, fight.tank);
        for (int i = 0; i < 6; i++)
            Make($"tyre1 ({i})", -1.25f + 0.5f * i, 0, tyres).AddComponent<Animator>();
        // The blast waits above the view at y 10, with all three parts hidden.
        fight.blastEffect = Make("blastEffect", 0, 10);
        foreach (string part in new[] { "blast", "blast-smoke", "blast1" })
            Make(part, 0, 0, fight.blastEffect).SetActive(false);
        fight.BallonPS = Make("BallonPS", 0, 0);
        fight.BallonPS.SetActive(false);
        fight.hero = Make("hero", -3, -3.5f);
        // The march stays off until something enables it, and then it moves the hero right at 1.5
        // units a second.
        Animator march = fight.hero.AddComponent<Animator>();
        march.enabled = false;
        march.velocity = new Vector3(1.5f, 0, 0);
        foreach (string voice in new[] { "TouchTheAiroPlanestodestorythem (1)", "BusEngine", "kids cheering" })
            Make(voice, 0, 0).AddComponent<AudioSource>();
        // The Canvas is made inline, so the hidden nextButton sits under it.
        Button("nextButton", 6, -4, Make("Canvas", 0, 0), false).onClick = fight.goToNextScene;
    }

    /// <summary>A jet whose cloudMove, off until the script turns it on, flies it right at 3 units a second from -9 to 9.</summary>
    static GameObject Jet(string name, float x, float y)
    {
        GameObject jet = Make(name, x, y);
        // A 2 by 1 sprite, so at scale 1 its bounds reach 1 unit left and right and 0.5 up and
        // down from the jet.
        jet.AddComponent<SpriteRenderer>().size = new Vector3(2, 1, 1);
        cloudMove flight = jet.AddComponent<cloudMove>();
        flight.enabled = false;
        flight.speed = 0.05f;
        flight.startingPoint = -9;
        flight.endPoint = 9;
        return jet;
    }

    /// <summary>
    /// The camera, Spiral where the walk ends, the hero, whose Animator walks it right at 3 units a second once it is
    /// on, and the canvas with the walk button and the hidden nextButton. Returns the hero.
    /// </summary>
    static GameObject Walk(float heroX, float endX, string walkButton, bool walkShown, Action start, Action stop, Action next)
    {
        Make("Main Camera", 0, 0).AddComponent<Camera>();
        Make("Spiral", endX, 0).AddComponent<ParticleSystem>();
        GameObject hero = Make("Hero", heroX, -2);
        Animator walk = hero.AddComponent<Animator>();
        // Off at build, so the hero stands still until it is enabled; the button's press and
        // release call the course's start and stop methods.
        walk.enabled = false;
        walk.velocity = new Vector3(3, 0, 0);
        GameObject canvas = Make("Canvas", 0, 0);
        Clickable button = Button(walkButton, -6, -4, canvas, walkShown);
        button.onPress = start;
        button.onRelease = stop;
        Button("nextButton", 6, -4, canvas, false).onClick = next;
        return hero;
    }

    /// <summary>
    /// The voice, Hit and the pieces. Piece k waits off screen below the course, apart from the
    /// others; its half transparent outline lies in the view of the camera at x cameras[k], right
    /// of where the piece is brought in. Returns the indicator.
    /// </summary>
    static GameObject Pieces(List<GameObject> list, params float[] cameras)
    {
        Make("PlaceTheObjectsTothePointedArea (1)", 0, 0).AddComponent<AudioSource>();
        Make("Hit", 0, 0).AddComponent<ParticleSystem>();
        for (int k = 0; k < cameras.Length; k++)
        {
            // Piece k waits at (0, -20 - 2k), so piece 0 is at y -20 and piece 3 at y -26.
            GameObject piece = Make("Piece" + k, 0, -20 - 2 * k);
            piece.AddComponent<SpriteRenderer>();
            list.Add(piece);
            // Outlines form rows of six, 1.1 apart starting 0.5 right of the camera x, with rows
            // 1.5 apart from y -4.4. For example, k = 7 sits in column 1 of row 1.
            GameObject outline = Make("MainPiece" + k, cameras[k] + 0.5f + 1.1f * (k % 6), -4.4f + 1.5f * (k / 6));
            outline.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.5f);
        }
        // The indicator is made last and is the object returned, at the origin.
        return Make("indicator", 0, 0);
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var go = new GameObject(name);
        // The parent is set before the local position, so x and y are relative to the parent; a
        // null parent leaves the object at the top level.
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Clickable Button(string name, float x, float y, GameObject canvas, bool shown)
    {
        GameObject go = Make(name, x, y, canvas);
        // Hidden before the component is added. While a scene is being built, the "hidden" line
        // from SetActive is not printed.
        go.SetActive(shown);
        return go.AddComponent<Clickable>();
    }
}
