// Shared by the tests: the game's scenes and levels as example/ builds them, run one test at a time
// since the engine stand-in's state is global.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Game
{
    // A fresh engine with the example's scenes; the levels hold the given plants and pigs.
    public static void Start(string[] plants = null, string[] pigs = null)
    {
        Host.Reset();
        Scenes.Register(plants, pigs);
    }

    // Scene 3 with Map1_levelL1 built and started.
    public static GameManager Level(string[] plants = null, string[] pigs = null)
    {
        Start(plants, pigs);
        PlayerPrefs.SetString("nowMap", "Map1");
        PlayerPrefs.SetString("nowLevel", "levelL1");
        SceneManager.LoadScene(3);
        Host.Frame();
        Host.Frame();
        return GameManager.instance;
    }
}
