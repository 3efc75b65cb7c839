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
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Engine.Output = output;
    }

    /// <summary>What the commands print.</summary>
    string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
            Program.Run(command);
        return output.ToString();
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
        Assert.Equal("sound buttonClick\nparticles Hit_03 0.00 -1.00\n", Run("click Play", "wait 0.8"));
        Assert.Equal("scene LoadingScene\nscene 1 is not in the build\n", Run("wait 0.2"));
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
}
