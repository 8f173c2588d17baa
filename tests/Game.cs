// Shared by the tests: the game's scenes and levels as example/ builds them, run one test at a time
// since the engine stand-in's state is global.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    // A fresh engine with the example's scenes; the levels hold the given plants and pigs.
    public static void Start(string[] plants = null, string[] pigs = null, int seed = 0)
    {
        Host.Reset();
        UnityEngine.Random.InitState(seed);
        Scenes.Register(plants, pigs);
    }

    // Scene 3 with Map1_levelL1 built and started.
    public static GameManager Level(string[] plants = null, string[] pigs = null, int seed = 0)
    {
        Start(plants, pigs, seed);
        PlayerPrefs.SetString("nowMap", "Map1");
        PlayerPrefs.SetString("nowLevel", "levelL1");
        SceneManager.LoadScene(3);
        Host.Frame();
        Host.Frame();
        return GameManager.instance;
    }

    // The plant of a level with it alone, launched with a full pull and flying for 0.2 s.
    public static Plant Flying(string type, string[] pigs = null, int seed = 0)
    {
        var plant = Level(new[] { type }, pigs, seed).birds[0];
        Play.Launch(plant, plant.middlePos.position + new Vector3(-2, -1));
        Host.Run(0.2f);
        return plant;
    }

    // The plant's DPG hit object, shown as the attack animation shows it.
    public static GameObject DPGHit(Plant plant)
    {
        plant.DPGHitObj.SetActive(true);
        return plant.DPGHitObj;
    }

    // A click of button 0 over the world point, and the frame that reads it.
    public static void Click(Vector3 world)
    {
        Host.MouseDown(Play.Screen(world));
        Host.Frame();
    }

    // An object that the host puts in the scene with only a tag, as a contact of the game's objects.
    public static GameObject Tagged(string tag, Vector3 at = default)
    {
        var go = new GameObject(tag) { tag = tag };
        go.transform.position = at;
        return go;
    }

    public static GameObject[] Named(string name) => Host.Objects.Where(o => o.name == name).ToArray();

    // What the game writes while the action runs.
    public static string Output(Action action)
    {
        var console = Console.Out;
        var written = new StringWriter();
        Console.SetOut(written);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return written.ToString();
    }

    public static int Count(this string output, string line) => output.Split('\n').Count(l => l.Trim() == line);
}
