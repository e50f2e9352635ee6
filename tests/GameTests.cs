/*
 * Drives the game through Program, as the console does, and checks lives, play state, the panel
 * and clown positions. Program's assets are static and outlive each test, so StartGame resets
 * isPlaying before reloading the menu. It then runs one frame and returns the x of the single
 * clown.
 */
using System.Linq;
using Xunit;

public class GameTests
{
    private static float StartGame()
    {
        Program.isPlaying.SetValue(false);
        Program.LoadScenes();
        Program.Go();
        Program.Run(0);
        return Program.Clowns().Single().x;
    }

    [Fact]
    public void GoOpensTheGameWhereTheHeldClownSlidesAndTurnsAtTheEdge()
    {
        Assert.Equal(0, StartGame());
        Assert.Equal(3, Program.lives.Value);
        Assert.True(Program.isPlaying.Value);
        var xs = Enumerable.Range(0, 90).Select(_ => { Program.Run(0); return Program.Clowns().Single().x; }).ToList();
        // This is one frame at 8.5 units per second.
        Assert.Equal(8.5f / 60, xs[0], 4);
        Assert.All(xs, x => Assert.InRange(x, -5, 5));
        Assert.Equal(5, xs.Max());
        Assert.True(xs[^1] < 4);
    }

    [Fact]
    public void PressDropsTheClownAndTheNextComesHeldAndFasterAfterTheWait()
    {
        StartGame();
        Program.Press();
        Program.Run(0.4f);
        Program.Press();
        Assert.True(Program.Clowns().Single().y < 4);
        Program.Run(0.2f);
        var x = Program.Clowns().Single(c => c.y == 4).x;
        Program.Run(0.1f);
        // 0.1 s is six frames, so a 0.9 shift means 9 units per second.
        Assert.Equal(0.9f, Program.Clowns().Single(c => c.y == 4).x - x, 4);
    }

    [Fact]
    public void LostClownsEndTheGameAndRestartStartsAgain()
    {
        StartGame();
        // A drop takes about a second to fall from y 4 to the kill zone at -6, so each lost life
        // shows up one 0.55 s round later.
        var lives = Enumerable.Range(0, 5).Select(_ => { Program.Press(); Program.Run(0.55f); return Program.lives.Value; }).ToArray();
        Assert.Equal(new[] { 3, 2, 1, 0, 0 }, lives);
        Assert.False(Program.isPlaying.Value);
        Assert.True(Program.panel.activeSelf);
        Assert.Equal(4, Program.Clowns().Single().y);

        Program.Restart();
        Program.Run(0);
        Assert.False(Program.panel.activeSelf);
        Program.Press();
        Program.Run(1.2f);
        Assert.Equal(2, Program.lives.Value);
    }
}
