using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game's scenes, built by example/'s scene code, through the stand-in's frames.</summary>
public static class Game
{
    public static GameObject Player => Scenes.player;
    public static HP PlayerHP => Scenes.player.GetComponent<HP>();

    public static void Load(string scene = "GameTest")
    {
        Scenes.Register();
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        AK.Wwise.Event.posted.Clear();
        SceneManager.LoadScene(scene);
    }

    public static void Run(float seconds, float frame = Scenes.Frame) => RunUntil(() => false, seconds, frame);

    /// <summary>Runs frames until the condition holds, for at most that long; tells whether it held.</summary>
    public static bool RunUntil(Func<bool> condition, float seconds, float frame = Scenes.Frame)
    {
        for (int i = (int)MathF.Round(seconds / frame); i > 0 && !condition(); i--) Engine.Step(frame);
        return condition();
    }

    /// <summary>Spawns the enemy prefab of that name, as the spawner does.</summary>
    public static GameObject Spawn(string prefab, float x, float y) =>
        UnityEngine.Object.Instantiate(Scenes.enemyPrefabs.First(p => p.name == prefab), new Vector3(x, y, 0), Quaternion.identity);

    public static GameObject[] Enemies(string prefab) => GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name == prefab + "(Clone)").ToArray();

    /// <summary>Points the mouse at a world position (the camera at the screen's centre) and clicks.</summary>
    public static void Click(Vector3 world)
    {
        Vector3 offset = world - Camera.main.transform.position;
        Input.mousePosition = new Vector3(400 + 60 * offset.x, 300 + 60 * offset.y, 0);
        Input.PressMouseButton(0);
    }

    /// <summary>Fires the player's possess shot at the unit until it is possessed.</summary>
    public static void Possess(GameObject unit)
    {
        Click(unit.transform.position);
        Assert.True(RunUntil(() => unit.tag == "Possessed", 1));
    }

    /// <summary>An HP object off to the side, on the given layer.</summary>
    public static GameObject Target(int layer, float x)
    {
        var target = new GameObject("Target") { layer = layer };
        target.transform.position = new Vector3(x, 40, 0);
        Scenes.Add<Collider2D>(target, ("radius", 0.4f));
        Scenes.Add<HP>(target, ("hp", 10f), ("maxhp", 10f));
        return target;
    }
}
