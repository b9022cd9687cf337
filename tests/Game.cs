using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game's scenes, built by example/'s scene code, through the stand-in's frames.</summary>
public static class Game
{
    public static void Load(string scene = "GameTest")
    {
        Scenes.Register();
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        SceneManager.LoadScene(scene);
    }

    public static void Run(float seconds)
    {
        for (int i = (int)System.MathF.Round(seconds / Scenes.Frame); i > 0; i--) Engine.Step(Scenes.Frame);
    }
}

public class PlayerTests
{
    [Fact]
    public void AxesWalkThePlayerAndFlipItsSprite()
    {
        Game.Load();
        Input.SetAxis("Horizontal", -1);
        Game.Run(0.5f);
        Assert.True(Scenes.player.transform.position.x < -2);
        Assert.True(Scenes.player.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(-1, Scenes.player.GetComponent<Animator>().floats["Horizontal"]);
    }
}
