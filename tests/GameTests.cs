/*
 * Plays scenes by their typed commands through Program.Start and Program.Run, and checks the text
 * the engine prints and where objects stand. The constructor routes Engine.Output into this
 * instance's writer before any scene starts, so everything printed lands there. Run clears that
 * writer per call, so each result holds only the lines from its own batch of commands. Place and
 * Fight build on Run to finish a scene's puzzle before later steps are checked. Engine state is
 * static, so the tests depend on the assembly setting that runs them one at a time.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes of the example as a player would, with its typed commands, and reads what a
/// player would see and hear.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets a fresh writer, while the
    /// static Engine.Output is re-pointed at it.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // This must happen before Program.Start, or start-up output would go to the previous
        // test's writer.
        Engine.Output = output;
    }

    /// <summary>What the commands print.</summary>
    string Run(params string[] commands)
    {
        // Clearing the builder, instead of making a new writer, keeps Engine.Output pointing at
        // this same object and drops anything printed earlier, such as by Program.Start.
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
            Program.Run(command);
        return output.ToString();
    }

    /// <summary>Drags each piece onto its outline once it is brought in; what that prints.</summary>
    string Place(int from, int to)
    {
        string seen = "";
        // Drags Piece from through Piece to-1, waiting 3.2 before each so the piece has been
        // brought in; Place(1, 8) drags Piece1 to Piece7, and from == to drags nothing and only
        // runs the final wait.
        for (int k = from; k < to; k++)
            seen += Run("wait 3.2", $"drag Piece{k} MainPiece{k}");
        // The last 4.2 wait lets the steps after the final piece print, such as hiding the
        // indicator and showing the move button.
        return seen + Run("wait 4.2");
    }

    static string Where(string name)
    {
        // Positions are compared as the text Engine.At gives, two decimals for x and y, for
        // example "-0.48 -0.09".
        return Engine.At(GameObject.Find(name).transform.position);
    }

    [Fact]
    public void MainMenuShowsTheBannerWelcomesAndFires()
    {
        Program.Start("MainScene");
        string seen = Run("wait 2.1");
        Assert.StartsWith("banner top\nsound WelcometoArmyCommando\n", seen);
        Assert.Contains("particles hit(Clone) 4.71 -0.70\n", seen);
    }

    [Fact]
    public void PlayLeadsThroughTheLoadingSceneToBuildIndexOne()
    {
        Program.Start("MainScene");
        Run("wait 0.1");
        // The click gives its sound and particles at once, while the scene change only prints
        // after the further 0.2 wait below.
        Assert.Equal("sound buttonClick\nparticles Hit_03 0.00 -1.00\n", Run("click Play", "wait 0.8"));
        Assert.Equal("scene LoadingScene\nscene HurdleTraining1\n", Run("wait 0.2"));
    }

    [Theory]
    [InlineData("rateUS", "-4.00 -3.00", "https://play.google.com/store/apps/details?id=com.meltetix.army.commando.training.base")]
    [InlineData("MoreGames", "4.00 -3.00", "https://play.google.com/store/apps/developer?id=brisalio")]
    public void RateUsAndMoreGamesOpenTheirPage(string button, string at, string page)
    {
        Program.Start("MainScene");
        Run("wait 0.1");
        Assert.Equal($"sound buttonClick\nparticles Hit_03 {at}\n", Run("click " + button, "wait 0.8"));
        Assert.Equal($"open {page}\n", Run("wait 0.2"));
    }

    [Fact]
    public void CoursePiecesArePlacedOnTheirOutlineOrGoBack()
    {
        Program.Start("HurdleTraining1");
        Assert.Equal("sound PlaceTheObjectsTothePointedArea (1)\n", Run("wait 2.2"));
        Assert.Equal("-0.48 -0.09", Where("Piece0"));
        Assert.Equal("2.06 -3.40", Where("indicator"));
        // Dropping a piece on the indicator, not on its outline, prints only the click and leaves
        // the piece where it was.
        Assert.Equal("sound buttonClick\n", Run("drag Piece0 indicator"));
        Assert.Equal("-0.48 -0.09", Where("Piece0"));
        // The pattern accepts any coordinates for the Hit particles, so only the order of sound,
        // particles and sparkle is fixed.
        Assert.Matches("^sound buttonClick\nparticles Hit [-0-9. ]+\nsound sparkle\n$", Run("drag Piece0 MainPiece0"));
        Assert.Equal(1, GameObject.Find("MainPiece0").GetComponent<SpriteRenderer>().color.a);
        Assert.Null(GameObject.Find("Piece0"));
        // Waiting 1.1 brings in the next piece, which then sits at -0.98 0.00.
        Run("wait 1.1");
        Assert.Equal("-0.98 0.00", Where("Piece1"));
        Assert.EndsWith("sound sparkle\nhidden indicator\nshown moveHeroButton\nsound PressthebuttontomovetheSolider (1)\n", Place(1, 8));
        Assert.Equal("0.00 0.00", Where("Main Camera"));
    }

    [Fact]
    public void TheHeroWalksTheFirstCourseWithTheCameraAndGoesOn()
    {
        Program.Start("HurdleTraining1");
        Place(0, 8);
        // Holding the button for 2 seconds moves the hero to x 3.05 and the camera follows to
        // 3.20; the wait below shows the hero stays put once released.
        Assert.Equal("sound walking\nsound stopped walking\n", Run("press moveHeroButton", "wait 2", "release moveHeroButton"));
        Assert.Equal("3.05 -2.00", Where("Hero"));
        Assert.Equal("3.20 0.00", Where("Main Camera"));
        Run("wait 1");
        Assert.Equal("3.05 -2.00", Where("Hero"));
        Assert.Equal("sound walking\nhidden moveHeroButton\nshown nextButton\nparticles Spiral 34.69 0.00\nsound stopped walking\n",
            Run("press moveHeroButton", "wait 11"));
        Assert.Equal("28.00 0.00", Where("Main Camera"));
        // After the walk ends the button is hidden, so pressing it only reports that it is not
        // shown.
        Assert.Equal("moveHeroButton is not shown\n", Run("press moveHeroButton"));
        Assert.StartsWith("sound buttonClick\nscene LoadingScene\nscene HurdleTraining2\n", Run("click nextButton", "wait 0.1"));
    }

    [Fact]
    public void TheSecondCourseIsBuiltThenWalked()
    {
        Program.Start("HurdleTraining2");
        Assert.Equal("banner hidden\nsound PlaceTheObjectsTothePointedArea (1)\n", Run("wait 0.1"));
        Place(0, 19);
        Assert.Equal("11.06 0.00", Where("Main Camera"));
        // Placing pieces 19 to 35 finishes the course, which shows the tyres and the movement
        // button instead of a nextButton.
        Assert.EndsWith("hidden indicator\nshown tyre0\nshown tyre1\nshown tyre2\nshown heroMovement\nsound PressthebuttontomovetheSolider (1)\n", Place(19, 36));
        Assert.Equal("sound walking\n", Run("press heroMovement", "wait 0.6"));
        Assert.Equal("0.26 0.00", Where("Main Camera"));
        Assert.Equal("shown nextButton\nhidden heroMovement\nparticles Spiral 16.50 0.00\nsound stopped walking\n", Run("wait 6.1"));
        Assert.Equal("10.51 0.00", Where("Main Camera"));
        Assert.StartsWith("sound buttonClick\nscene LoadingScene\nscene HurdleTraining3\n", Run("click nextButton", "wait 0.1"));
    }

    [Fact]
    public void TheThirdCourseIsWalkedAndLeadsOutOfTheBuild()
    {
        Program.Start("HurdleTraining3");
        Assert.Equal("banner bottom\n", Run("wait 0.1"));
        Assert.Equal("sound walking\n", Run("press heroMovement", "wait 3"));
        Assert.Equal("7.00 0.00", Where("Main Camera"));
        Assert.Equal("shown nextButton\nhidden heroMovement\nparticles Spiral 9.00 0.00\nsound sparkle\nsound stopped walking\n", Run("wait 2"));
        Assert.Equal("8.95 0.00", Where("Main Camera"));
        // Build index 4 is missing, so the loading scene reports it instead of opening a scene.
        Assert.Equal("sound buttonClick\nscene LoadingScene\nscene 4 is not in the build\n", Run("click nextButton", "wait 0.1"));
    }

    [Fact]
    public void FightPiecesArePlacedOnTheirOutlineOrGoBack()
    {
        Program.Start("FightAndPeace");
        Assert.Equal("banner hidden\nsound PlaceTheObjectsTothePointedArea (1)\n", Run("wait 1.1"));
        Assert.Equal("-4.13 -1.75", Where("Piece0"));
        Assert.Equal("0.70 -3.90", Where("indicator"));
        Assert.Equal("sound buttonClick\n", Run("drag Piece0 indicator"));
        Assert.Equal("-4.13 -1.75", Where("Piece0"));
        // Place(0, 2) drags Piece0 and Piece1; afterwards Piece1 is gone and Piece2 has been
        // brought in at 5.87 -1.75.
        Assert.Matches("^sound buttonClick\nparticles Hit [-0-9. ]+\nsound sparkle\n", Place(0, 2));
        Assert.Equal("9.38 0.00", Where("Main Camera"));
        Assert.Equal("5.87 -1.75", Where("Piece2"));
        Assert.Null(GameObject.Find("Piece1"));
    }

    /// <summary>Opens FightAndPeace and places every piece; the jets fly.</summary>
    string Fight()
    {
        Program.Start("FightAndPeace");
        // Thirty-five pieces are placed, then 2 more seconds let the jets arrive.
        return Place(0, 35) + Run("wait 2");
    }

    [Fact]
    public void TheJetsComeAfterTheLastPieceAndAreShotDownOneAtATime()
    {
        Assert.EndsWith("sound sparkle\nhidden indicator\nsound TouchTheAiroPlanestodestorythem (1)\nsound BusEngine\n", Fight());
        Assert.Equal("-2.94 -3.00", Where("tank"));
        for (int i = 0; i < 6; i++)
            Assert.False(GameObject.Find($"tyre1 ({i})").GetComponent<Animator>().enabled);
        string jet = Where("jet1");
        // A tap destroys jet1 and moves it, so its position differs from the one read just before.
        Assert.Equal("sound Blast\nJet 1 clicked\n", Run("wait 0.1", "tap jet1"));
        Assert.NotEqual(jet, Where("jet1"));
        jet = Where("jet1");
        // A second jet tapped 0.3 seconds into the first blast prints nothing, while the blast
        // sequence is still running.
        Assert.Equal("", Run("wait 0.3", "tap jet2"));
        Assert.Equal("shown blast\nshown blast-smoke\nhidden blast\nshown blast1\nhidden blast-smoke\nhidden jet1\nhidden blast1\n", Run("wait 1"));
        Assert.Equal(jet, Where("blastEffect"));
        // Tapping something that is not a jet prints nothing.
        Assert.Equal("", Run("tap Main Camera"));
        Assert.Equal("sound Blast\nJet 2 clicked\n", Run("tap jet2"));
    }

    [Fact]
    public void BothJetsDownCloseTheSceneWithEveryTyreTurningThenNextLeavesTheBuild()
    {
        Fight();
        // The 1.1 second wait lets jet1's blast finish so that the tap on jet2 counts.
        Run("tap jet1", "wait 1.1", "tap jet2");
        Assert.EndsWith("hidden jet2\nhidden blast1\nsound stopped BusEngine\nGame Ended\nsound walking\n", Run("wait 1.1"));
        Run("wait 1");
        for (int i = 0; i < 6; i++)
            Assert.InRange(GameObject.Find($"tyre1 ({i})").transform.eulerAngles.z, 90, 270);
        Run("wait 1.1");
        Assert.Equal("-8.61 -3.00", Where("tank"));
        for (int i = 0; i < 6; i++)
            Assert.Equal(359, GameObject.Find($"tyre1 ({i})").transform.eulerAngles.z);
        Assert.Equal("-3.00 -3.50", Where("hero"));
        // The hero and its clone stand at different places.
        Assert.NotEqual(Where("hero"), Where("hero(Clone)"));
        Assert.Equal("sound stopped walking\nsound kids cheering\nshown BallonPS\nshown nextButton\n", Run("wait 7"));
        Assert.Equal("sound stopped walking\nsound buttonClick\nscene LoadingScene\nscene 11 is not in the build\n", Run("click nextButton", "wait 0.1"));
        // Leaving the scene also clears the SoundManager instance.
        Assert.True(SoundManager.instance == null);
    }
}
